/*
 * Shows a dialog with the averaged beat template of an ECG record and lets the user drag the P,
 * QRS and T onset and end markers on the drawn wave. On load it reads the averaged beats and takes
 * the six feature points from a verified diagnosis row when all six are stored, or else from the
 * second averaged beat. It then draws the waves and fills the PR, QRS, QT, QTc and RR boxes from
 * the report text. A mouse press grabs the nearest marker whose hit rectangle holds the cursor.
 * Closing disposes the picture boxes' images and makes the edit items read-only again.
 */
namespace Ecg.Report
{
    using System;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Drawing;
    using System.Drawing.Drawing2D;
    using System.Linq;
    using System.Windows.Forms;
    using Workstation.Base;
    using Workstation.Base.ecg_algorithm;
    using Fennemex.Common;
    using Fennemex.Component.Controls;
    using Fennemex.DAL;

    public partial class AverageTemplate : BaseDialogForm
    {
        private Fennemex.Common.SampleSettings _sampleSettings;
        private int _waveOffset;
        private PropertyReportInfo _reportInfo;
        private PropertyAverageTemplate _templateInfo;
        private string _diagnoseResult;
        private Dictionary<int, short[]> _waveData;
        private float gain;                     // 增益
        private float speed;                    // 走速
        private float pixScale;                 // 像素比例
        /// <summary>
        /// Pixel x positions of the six markers. picbox_MouseDown compares the cursor x with these
        /// and overwrites the grabbed one with it.
        /// </summary>
        private int p1X;                        // P波开始点
        private int p2X;                        // P波结束点
        private int qX;                         // QRS波开始点
        private int sX;                         // QRS波结束点
        private int t1X;                        // T波开始点
        private int t2X;                        // T波结束点
        // 原始数据画图时要用
        private int preP1X;                        // P波开始点
        private int preP2X;                        // P波结束点
        private int preQX;                         // QRS波开始点
        private int preSX;                         // QRS波结束点
        private int preT1X;                        // T波开始点
        private int preT2X;                        // T波结束点
        private int lineTopY;                   // 直线上点
        private int lineBottomY;                // 直线下点
        /// <summary>
        /// Hit rectangles for the markers. A press can only grab a marker when its rectangle
        /// contains the cursor.
        /// </summary>
        private Rectangle rectP1;               // P波开始结束范围
        private Rectangle rectP2;
        private Rectangle rectQ;                // QRS波开始范围
        private Rectangle rectS;                //  QRS波结束范围
        private Rectangle rectT1;               // T波开始结束范围
        private Rectangle rectT2;
        /// <summary>
        /// Largest x distance in pixels at which a press can grab a marker. It is the starting gap
        /// in picbox_MouseDown.
        /// </summary>
        private int rectWidh;  // 半径
        private Size rectSize;
        /// <summary>
        /// Stays true after a press only when a marker was grabbed; picbox_MouseDown sets it back
        /// to false otherwise.
        /// </summary>
        private bool mouseDown = false;    // 鼠标是否是按下状态
        // 编辑框
        private Fennemex.Component.Controls.TextBoxEx tbxPr;
        private TextBoxEx tbxQrs;
        private TextBoxEx tbxQt;
        private TextBoxEx tbxQtc;
        /// <summary>
        /// At most one of these flags is true, because picbox_MouseDown clears all of them before
        /// it sets the one for the grabbed marker.
        /// </summary>
        private bool isMovep1 = false;        // p1是否移动中
        private bool isMovep2 = false;
        private bool isMoveq = false;
        private bool isMoves = false;
        private bool isMovet1 = false;
        private bool isMovet2 = false;
        private Dictionary<string, Tuple<float, float>> dicBeginEnd;
        private Dictionary<int, List<PointF>> dicWaveData;
        /// <summary>
        /// Sample indexes of the six feature points, set on load from the verified diagnosis or
        /// from avgBeats[1].
        /// </summary>
        private int p1Index;                        // P波开始点
        private int p2Index;                        // P波结束点
        private int qIndex;                         // QRS波开始点
        private int sIndex;                         // QRS波结束点
        private int t1Index;                        // T波开始点
        private int t2Index;                        // T波结束点
        /// <summary>
        /// RR interval parsed from the report text. It stays 0 when that text does not parse as a
        /// whole number.
        /// </summary>
        private int rr;                         // RR间期
        public Action<PropertyReportInfo, ecgdiagnosis> OnMeasurementModified;
        private Workstation.Base.ecg_algorithm.ECG_diagnose.ZQAvgBeat[] avgBeats;
        private Dictionary<Workstation.Base.ecg_algorithm.ECG_diagnose.TorteFenLeadType, List<short>> dicAvgBeatData;      // 导联索引，由大到小
        private TextBox _PropertyGridTextBox;
        private Dictionary<string, PropertyEditorInfo> _editableParas;
        private IContainer components;
        private TableLayoutPanel tableLayoutPanel1;
        private TableLayoutPanel tableLayoutPanel2;
        private Label labelECGInfo;
        private PropertyGrid propertyGrid;
        private Label labResult;
        protected TextBoxEx txtResult;

        private TableLayoutPanel tableLayoutPanel3;
        private RoundButton btnSave;
        private RoundButton btnExit;
        private TabControl tabControl;
        private TabPage tabAll;
        private PictureBox picboxAll;

        /// <summary>
        /// 灵敏度
        /// </summary>
        public SampleSettings SampleSettings
        {
            get
            {
                return _sampleSettings;
            }
            set
            {
                _sampleSettings = value;
            }
        }

        /// <summary>
        /// 波形偏移
        /// </summary>
        public int WaveOffset
        {
            get
            {
                return _waveOffset;
            }
            set
            {
                _waveOffset = value;
            }
        }

        private void AverageTemplate_Load(object sender, EventArgs e)
        {
            // On failure the form closes, and the return keeps the rest of the setup from running
            // without beat data.
            if (!GetAvgBeatData())
            {
                CommonFuns.PromptError(this, "加载平均模板波形失败！", "出错", true);
                base.Close();
                return;
            }
            // Unlocked here and locked again in AverageTemplate_FormClosing, so the two calls pair
            // up over the form's life.
            setEditItemReadOnly(false);
            propertyGrid.SelectedGridItemChanged += new SelectedGridItemChangedEventHandler(propertyGrid_SelectedGridItemChanged);
            propertyGrid.SelectedObject = _templateInfo.SyncLangs();
            txtResult.Text = _diagnoseResult;
            init();
            if (avgBeats != null && avgBeats.Length != 0)
            {
                // Only rows for this report with verify equal to 1 count. When several match, the
                // first one returned is used.
                ecgdiagnosis ecgdiagnosis = (from x in _MyEntities.EcgDiagnosis
                                             where x.recordId == _reportInfo.Id && x.verify == new int?(1)
                                             select x).FirstOrDefault<ecgdiagnosis>();
                // All six saved points must be present. If any one is missing, every point comes
                // from the averaged beat instead, so saved and computed points are never mixed.
                if (ecgdiagnosis != null
                    && ecgdiagnosis.pBegin.HasValue
                    && ecgdiagnosis.pEnd.HasValue
                    && ecgdiagnosis.qBegin.HasValue
                    && ecgdiagnosis.sEnd.HasValue
                    && ecgdiagnosis.tBegin.HasValue
                    && ecgdiagnosis.tEnd.HasValue)
                {
                    p1Index = ecgdiagnosis.pBegin.Value;
                    p2Index = ecgdiagnosis.pEnd.Value;
                    qIndex = ecgdiagnosis.qBegin.Value;
                    sIndex = ecgdiagnosis.sEnd.Value;
                    t1Index = ecgdiagnosis.tBegin.Value;
                    t2Index = ecgdiagnosis.tEnd.Value;
                }
                else
                {
                    // The fallback reads avgBeats[1], so at least two beats are needed. With only
                    // one, the form reports the failure and closes.
                    if (avgBeats.Length < 2)
                    {
                        CommonFuns.PromptError(this, "加载平均模板波形失败！", "出错", true);
                        base.Close();
                        return;
                    }
                    var zqavgBeat = avgBeats[1];
                    p1Index = zqavgBeat.p.onset;
                    p2Index = zqavgBeat.p.termination;
                    qIndex = zqavgBeat.qrs.onset;
                    sIndex = zqavgBeat.qrs.termination;
                    t1Index = zqavgBeat.t.onset;
                    t2Index = zqavgBeat.t.termination;
                }
                // Points must run p1 ≤ p2 ≤ q ≤ s ≤ t1 ≤ t2, and equal values pass. For example,
                // q=120 with p2=130 fails. The error is only shown, and drawing still goes ahead
                // with these points.
                if (t2Index < t1Index || t1Index < sIndex || sIndex < qIndex || qIndex < p2Index || p2Index < p1Index)
                {
                    CommonFuns.PromptError(this, "INVALID_FEATURE_POINTS", "出错", true);
                }
                DrawAllWave();
            }
            AddParaInfoLabels();
            tbxPr.Text = StripUnit(_reportInfo.PR);
            tbxQrs.Text = StripUnit(_reportInfo.QRS);
            int separatorIndex = 0;
            // A leading "/" is skipped so the split finds the separator between QT and QTc. For
            // "380/410ms" separatorIndex is 3, QT is "380" and QTc is "410" once the unit is
            // stripped. If there is no later "/", separatorIndex is -1 and Substring throws.
            if (_reportInfo.QtqtcRatio.StartsWith("/"))
            {
                separatorIndex = _reportInfo.QtqtcRatio.IndexOf("/", 1);
            }
            else
            {
                separatorIndex = _reportInfo.QtqtcRatio.IndexOf("/");
            }
            // Only the text after the separator goes through StripUnit; the QT part is used as
            // cut.
            tbxQt.Text = _reportInfo.QtqtcRatio.Substring(0, separatorIndex);
            tbxQtc.Text = StripUnit(_reportInfo.QtqtcRatio.Substring(separatorIndex + 1));
            int parsedRr;
            // TryParse sets parsedRr to 0 when the text does not parse, so rr is 0 in that case.
            int.TryParse(StripUnit(_reportInfo.RR), out parsedRr);
            rr = parsedRr;
        }

        // 去掉测量值中的单位
        private string StripUnit(string value)
        {
            // A null measurement is returned unchanged. The prefixed unit is removed before the
            // bare one; in the other order, the bare unit would be cut out of the prefixed form
            // and leave the prefix behind.
            if (value == null)
            {
                return value;
            }
            string[] units = new string[] { "UNIT_PREFIX" + _langs["UNIT_KEY"], _langs["UNIT_KEY"] };
            foreach (string unit in units)
            {
                // string.Replace throws on an empty search string, so an empty unit text is
                // skipped.
                if (!string.IsNullOrEmpty(unit))
                {
                    value = value.Replace(unit, "");
                }
            }
            return value;
        }

        /// <summary>
        /// Disposes each tab's background and foreground images when the dialog closes. Tabs whose
        /// first control is not a PictureBox are skipped.
        /// </summary>
        private void AverageTemplate_FormClosing(object sender, FormClosingEventArgs e)
        {
            // 将图片Image关闭
            for (int i = 0; i < tabControl.TabCount; i++)
            {
                PictureBox pict = tabControl.TabPages[i].Controls[0] as PictureBox;
                if (null == pict)
                {
                    continue;
                }
                if (null != pict.BackgroundImage)
                {
                    pict.BackgroundImage.Dispose();
                }
                if (null == pict.Image)
                {
                    continue;
                }
                pict.Image.Dispose();
            }
            setEditItemReadOnly(true);
        }

        // 判断是描记区域鼠标按下
        private void picbox_MouseDown(object sender, MouseEventArgs e)
        {
            // Each press starts with no marker moving, so a drag flag from an earlier press cannot
            // carry over.
            mouseDown = true;
            isMovet2 = isMovet1 = isMoves = isMoveq = isMovep2 = isMovep1 = false;
            #region 波形移动
            // gap starts at rectWidh and shrinks with each closer match, so the nearest marker
            // within rectWidh wins. A tie keeps the earlier marker in the order p1, p2, q, s, t1,
            // t2. For example, with rectWidh 10, a press at x=105 with p2X=100 and qX=108 gives
            // gap 5 for p2, then 3 for q, so q is chosen.
            var gap = rectWidh;
            var orient = "";
            if (rectP1.Contains(e.Location) && Math.Abs(e.X - p1X) < gap)
            {
                gap = Math.Abs(e.X - p1X);
                orient = "p1";
            }
            if (rectP2.Contains(e.Location) && Math.Abs(e.X - p2X) < gap)
            {
                gap = Math.Abs(e.X - p2X);
                orient = "p2";
            }
            if (rectQ.Contains(e.Location) && Math.Abs(e.X - qX) < gap)
            {
                gap = Math.Abs(e.X - qX);
                orient = "q";
            }
            if (rectS.Contains(e.Location) && Math.Abs(e.X - sX) < gap)
            {
                gap = Math.Abs(e.X - sX);
                orient = "s";
            }
            if (rectT1.Contains(e.Location) && Math.Abs(e.X - t1X) < gap)
            {
                gap = Math.Abs(e.X - t1X);
                orient = "t1";
            }
            if (rectT2.Contains(e.Location) && Math.Abs(e.X - t2X) < gap)
            {
                gap = Math.Abs(e.X - t2X);
                orient = "t2";
            }

            // The grabbed marker snaps to the cursor x at once, and its flag marks it as the one
            // being moved.
            if (orient == "p1")
            {
                p1X = e.X;
                isMovep1 = true;
                return;
            }
            if (orient == "p2")
            {
                p2X = e.X;
                isMovep2 = true;
                return;
            }
            if (orient == "q")
            {
                qX = e.X;
                isMoveq = true;
                return;
            }
            if (orient == "s")
            {
                sX = e.X;
                isMoves = true;
                return;
            }
            if (orient == "t1")
            {
                t1X = e.X;
                isMovet1 = true;
                return;
            }
            if (orient == "t2")
            {
                t2X = e.X;
                isMovet2 = true;
                return;
            }
            #endregion
            // Reached only when no marker was grabbed, so the press is not kept as a marker drag.
            mouseDown = false;
        }
    }
}
