using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using Workstation.Base;
using Workstation.Base.ecg_algorithm;
using Fennemex.Common;
using Fennemex.Component.Controls;
using Fennemex.DAL;

namespace Ecg.Report
{
    public partial class AverageTemplate : BaseDialogForm
    {
        /// <summary>
        /// 平均模板：显示报告的各导联平均心搏，可拖动 P/QRS/T 的起止点并保存为新的诊断记录
        /// </summary>
        /// <param name="reportInfo">报告信息</param>
        /// <param name="diagnoseResult">诊断结论</param>
        /// <param name="waveData">各导联波形（short）</param>
        public AverageTemplate(PropertyReportInfo reportInfo, string diagnoseResult, Dictionary<int, short[]> waveData)
        {
            InitializeComponent();
            _reportInfo = reportInfo;
            _diagnoseResult = diagnoseResult;
            _waveData = waveData;
            _templateInfo = new PropertyAverageTemplate
            {
                HR = reportInfo.HR,
                P = reportInfo.P,
                PR = reportInfo.PR,
                QRS = reportInfo.QRS,
                QtqtcRatio = reportInfo.QtqtcRatio,
                PqrstRatio = reportInfo.PqrstRatio,
                Rv5sv1Ratio = reportInfo.Rv5sv1Ratio,
                Rv5sv1Plus = reportInfo.Rv5sv1Plus
            };
            // 平均模板按 50 mm/s、20 mm/mV 放大显示
            speed = 50f;
            gain = 20f;
            pixScale = SysConstants.PIX_SCALE;
            rectWidh = 10;
            rectSize = new Size(rectWidh, picboxAll.Height);
            dicBeginEnd = new Dictionary<string, Tuple<float, float>>();
            dicWaveData = new Dictionary<int, List<PointF>>();
            dicAvgBeatData = new Dictionary<ECG_diagnose.TorteFenLeadType, List<short>>();
        }

        private void InitializeComponent()
        {
            components = new System.ComponentModel.Container();
            tableLayoutPanel1 = new TableLayoutPanel();
            tableLayoutPanel2 = new TableLayoutPanel();
            tableLayoutPanel3 = new TableLayoutPanel();
            tabControl = new TabControl();
            tabAll = new TabPage();
            picboxAll = new PictureBox();
            labelECGInfo = new Label();
            propertyGrid = new PropertyGrid();
            labResult = new Label();
            txtResult = new TextBoxEx();
            btnSave = new RoundButton(components);
            btnExit = new RoundButton(components);
            SuspendLayout();
            // 左：各导联页；右：参数、诊断结论和按钮
            tableLayoutPanel1.ColumnCount = 2;
            tableLayoutPanel1.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 75F));
            tableLayoutPanel1.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 25F));
            tableLayoutPanel1.RowCount = 1;
            tableLayoutPanel1.RowStyles.Add(new RowStyle(SizeType.Percent, 100F));
            tableLayoutPanel1.Dock = DockStyle.Fill;
            tableLayoutPanel1.Controls.Add(tabControl, 0, 0);
            tableLayoutPanel1.Controls.Add(tableLayoutPanel2, 1, 0);

            tabControl.Dock = DockStyle.Fill;
            tabControl.TabPages.Add(tabAll);
            tabControl.SelectedIndexChanged += tabControl_SelectedIndexChanged;
            tabControl.MouseMove += tabControl_MouseMove;
            tabAll.Name = nameof(tabAll);
            tabAll.BackColor = Color.White;
            tabAll.Controls.Add(picboxAll);
            picboxAll.Dock = DockStyle.Fill;
            picboxAll.Size = new Size(900, 640);

            tableLayoutPanel2.ColumnCount = 1;
            tableLayoutPanel2.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 100F));
            tableLayoutPanel2.RowCount = 5;
            tableLayoutPanel2.RowStyles.Add(new RowStyle(SizeType.Absolute, 25F));
            tableLayoutPanel2.RowStyles.Add(new RowStyle(SizeType.Percent, 70F));
            tableLayoutPanel2.RowStyles.Add(new RowStyle(SizeType.Absolute, 25F));
            tableLayoutPanel2.RowStyles.Add(new RowStyle(SizeType.Percent, 30F));
            tableLayoutPanel2.RowStyles.Add(new RowStyle(SizeType.Absolute, 40F));
            tableLayoutPanel2.Dock = DockStyle.Fill;
            tableLayoutPanel2.Controls.Add(labelECGInfo, 0, 0);
            tableLayoutPanel2.Controls.Add(propertyGrid, 0, 1);
            tableLayoutPanel2.Controls.Add(labResult, 0, 2);
            tableLayoutPanel2.Controls.Add(txtResult, 0, 3);
            tableLayoutPanel2.Controls.Add(tableLayoutPanel3, 0, 4);
            labelECGInfo.Dock = DockStyle.Fill;
            labelECGInfo.Text = CommonValues.Langs["ECGInfo"];
            propertyGrid.Dock = DockStyle.Fill;
            propertyGrid.ToolbarVisible = false;
            labResult.Dock = DockStyle.Fill;
            labResult.Text = CommonValues.Langs["DiagnosticResult"];
            txtResult.Dock = DockStyle.Fill;
            txtResult.Multiline = true;
            txtResult.ReadOnly = true;

            tableLayoutPanel3.ColumnCount = 2;
            tableLayoutPanel3.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 50F));
            tableLayoutPanel3.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 50F));
            tableLayoutPanel3.RowCount = 1;
            tableLayoutPanel3.RowStyles.Add(new RowStyle(SizeType.Percent, 100F));
            tableLayoutPanel3.Dock = DockStyle.Fill;
            tableLayoutPanel3.Controls.Add(btnSave, 0, 0);
            tableLayoutPanel3.Controls.Add(btnExit, 1, 0);
            btnSave.Dock = DockStyle.Fill;
            btnSave.Text = CommonValues.Langs["Save"];
            btnSave.Click += btnSave_Click;
            btnExit.Dock = DockStyle.Fill;
            btnExit.Text = CommonValues.Langs["Exit"];
            btnExit.Click += btnExit_Click;

            ClientSize = new Size(1200, 700);
            Controls.Add(tableLayoutPanel1);
            Name = nameof(AverageTemplate);
            Text = CommonValues.Langs[nameof(AverageTemplate)];
            Load += AverageTemplate_Load;
            FormClosing += AverageTemplate_FormClosing;
            ResumeLayout(false);
        }

        #region 编号查找的代理

        // 错误提示
        private static void PromptError(IWin32Window owner, string msgText, string caption, bool isWarning)
        {
            CommonFuns.PromptError(owner, msgText, caption, isWarning);
        }

        // 关闭窗体
        private static void CloseForm(Form form)
        {
            form.Close();
        }

        // 平均心搏的画线颜色
        private static Color GetWaveColor()
        {
            return CommonValues.ReportWaveColor;
        }

        // 报告的心电文件信息
        private static EcgFileInfo GetEcgFileInfo(PropertyReportInfo reportInfo)
        {
            return reportInfo.EcgFileInfo;
        }

        // 采样率
        private static int GetSamplingRate(EcgFileInfo ecgFileInfo)
        {
            return ecgFileInfo.SamplingRate;
        }

        // 起搏标志
        private static int GetPaceOn(SampleSettings sampleSettings)
        {
            return sampleSettings.PaceOn;
        }

        // 写日志
        private static void CreateLog(Exception ex, string module, bool checkInnerException)
        {
            Logger.CreateLog(ex, module, checkInnerException);
        }

        // 设置背景色
        private static void SetBackColor(Control control, Color color)
        {
            control.BackColor = color;
        }

        // 输入框背景色
        private static Color GetInputBackColor()
        {
            return Color.White;
        }

        // 窗体的控件集合
        private static Control.ControlCollection GetControls(Control control)
        {
            return control.Controls;
        }

        // 调整控件的层次
        private static void SetChildIndex(Control.ControlCollection controls, Control child, int index)
        {
            controls.SetChildIndex(child, index);
        }

        /// <summary>
        /// Stand-in: the numbered string table is not part of the source. Every lookup returns an
        /// empty string.
        /// </summary>
        private static string GQwyFghpxEkZkSgR39(int id)
        {
            return string.Empty;
        }

        #endregion
    }

    /// <summary>
    /// Stand-in: the numbered string table is not part of the source. Every lookup returns an
    /// empty string.
    /// </summary>
    internal static class dg3ypDAonQcOidMs0w
    {
        internal static class WP6RZJql8gZrNhVA9v
        {
            internal static string L3hoFlcqP6(int id)
            {
                return string.Empty;
            }
        }
    }
}
