/*
 * Shows an FCG waveform report in a form and prints it. The constructor hands the report data to
 * the base form and keeps a short-array copy of the waves. On load, the report properties are
 * copied into an FcgReportInfo, checked through ReportDraw_FCG.SetReportInfo, shown in the
 * property grid and rendered into the picture box. Printing renders page images from that same
 * FcgReportInfo, so the load step must have run first. If loading fails, the form shows an error
 * and closes itself.
 */
using System;
using System.ComponentModel;
using System.Reflection;
using System.Windows.Forms;
using Fennemex.DAL;
using Fennemex.Common;
using Workstation.Base;
using Fennemex.Component;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Collections.Generic;
using Fennemex.Component.Controls;
using Fennemex.Utilities;

namespace Ecg.Report
{
    /// <summary>
    /// 报告-FCG预览
    /// </summary>
    public class browse_fcg : BaseReportBrowse_Advance
    {
        /// <summary>
        /// 波形数据
        /// </summary>
        private Dictionary<int, short[]> _waveData;

        /// <summary>
        /// 报告中的履历数据（年龄，患者编号，版本号等等）
        /// </summary>
        private PropertyReportInfo _propertyReportInfo;

        /// <summary>
        /// FCG报告中需要用到的属性列表
        /// </summary>
        private FcgReportInfo _fcgReportInfo;


        /// <summary>
        /// 报告的属性
        /// </summary>
        private ReportContent exportInfo;
        /// <summary>
        /// Load copies this value once into ReportContent, so it must be set before the form loads
        /// to take effect there; createReportImages reads it again for each page.
        /// </summary>
        public ReportContent ExportInfo
        {
            get { return exportInfo; }
            set { exportInfo = value; }
        }

        private IContainer components;
        private RoundButton btnPrint;

        /// <summary>
        /// The point waves go to the base unchanged; a separate short-array copy is made from the
        /// same dictionary.
        /// </summary>
        public browse_fcg(PropertyReportInfo propertyReportInfo, string diagnosticResult, Dictionary<int, PointD[]> waveData, SampleSettings SampleSettingInfo)
            : base(propertyReportInfo, diagnosticResult, waveData, SampleSettingInfo)
        {
            InitializeComponent();

            this.Text = CommonValues.Langs["来自校验工具-波形预览报告"];
            _propertyReportInfo = propertyReportInfo;

            _waveData = TORTEFENParseUtils.ConvertEcgDataToShort(waveData, false);
        }


        /// <summary>
        /// 界面加载函数
        /// </summary>
        private void browse_fcg_Load(object sender, EventArgs e)
        {
            // A non-empty value marks failure; the finally block reads it, so both the early
            // return and a caught exception end in one error prompt and the form closing.
            string spFlag = string.Empty; //标记存储过程是否需要执行

            try
            {
                picBoard.Paint += picBoard_Paint;

                _fcgReportInfo = new FcgReportInfo();

                // Copied first so that the fixed lead values set below take precedence over any
                // copied ones.
                PubFuns.CopyPropertyValues(_propertyReportInfo, _fcgReportInfo);   //属性赋值 

                _fcgReportInfo.LeadNum = "MD012SR-BC";

                _fcgReportInfo.LeadSystem = _langs["三角导联"];

                string strFilePath = _propertyReportInfo.FilePath;
                // Any result other than 1 counts as failure; the grid, curReportInfo and the
                // picture are then left unset and the form closes.
                if (ReportDraw_FCG.SetReportInfo(_fcgReportInfo, strFilePath) != 1)
                {
                    spFlag = _langs["写数据"];
                    return;
                }

                propertyGrid.SelectedObject = _fcgReportInfo.SyncLangs();     //对属性赋值

                // Set only after the check above succeeded, so the base form never receives a
                // report that failed SetReportInfo.
                curReportInfo = _fcgReportInfo;

                picBoard.Image = generateReportImage(_fcgReportInfo);

                this.ReportContent = ExportInfo; //将报告内容赋值
            }
            catch (Exception ex)
            {
                spFlag = _langs["写数据"];
                // The false argument is passed as-is; the user prompt comes from the finally
                // block, not from here.
                Logger.CreateLog(ex, MethodInfo.GetCurrentMethod().Name, false);
            }
            finally
            {
                if (!string.IsNullOrEmpty(spFlag))
                {
                    CommonFuns.PromptError(spFlag, "", true);   //提示存储过程错误的底层原因
                    this.Close();
                }
            }
        }

        /// <summary>
        /// 打印
        /// </summary>
        private void btnPrint_Click(object sender, EventArgs e)
        {

            List<Image> images = new List<Image>();

            try
            {
                string pid = _patientInfo.pid;

                // The preview path always renders images before the dialog and passes an exporter
                // that uses the form's font.
                if (CommonValues.IsPreviewBeforePrint)
                {
                    //打印预览
                    images = createReportImages();

                    FileExport fileExport = new FileExport(_sampleSettings, _waveSettings);
                    fileExport.FontName = this.Font.Name;

                    PrintPreview preview = new PrintPreview(images, pid, true) { FileExporting = fileExport };
                    preview.ReportInfo = _propertyReportInfo;
                    preview.ExportInfo = this.ReportContent;
                    preview.ShowDialogEx(this, false, false);
                }
                else
                {
                    //执行打印操作
                    var print = ReportHandler.GetPrintHandler(this, pid, images, null, true, true);
                    // Images are rendered only when a handler came back and the list it was given
                    // is still empty.
                    if (print != null)
                    {
                        if (images == null || images.Count == 0)
                        {
                            images = createReportImages();
                        }

                        print.ImageList = images;
                        print.Print(this);
                    }
                }
            }
            catch (Exception ex)
            {
                Logger.CreateLog(ex, MethodInfo.GetCurrentMethod().Name, false);
                CommonFuns.PromptError(this, ex.Message, "", false);
            }
            finally
            {
                // Runs on every path, including after an error or a null handler, so the page
                // images live only for this click.
                ToolExtensions.Dispose(images);
            }
        }


        private void picBoard_Paint(object sender, PaintEventArgs e)
        {
        }
        /// <summary>
        /// 生成FCG报告图片
        /// </summary>
        /// <param name="fcgInfo"></param>
        /// <returns></returns>
        private Image generateReportImage(FcgReportInfo fcgInfo)
        {
            // Declared outside try so that finally can dispose the Graphics; the bitmap itself is
            // returned and belongs to the caller.
            Bitmap reportImage = null;
            Graphics g = null;
            try
            {
                //生成报告图片
                reportImage = new Bitmap(picBoard.Width - 3, picBoard.Height - 3);
                g = Graphics.FromImage(reportImage);
                g.SmoothingMode = SmoothingMode.HighQuality;
                g.PixelOffsetMode = PixelOffsetMode.HighQuality;
                g.Clear(Color.White);

                ReportDraw reportHelper = new ReportDraw();
                // The drawing area equals the bitmap, which is 3 pixels smaller than picBoard in
                // each direction; with the designer size 879 x 734 that gives 876 x 731.
                reportHelper.GraphicsRect = new Rectangle(0, 0, reportImage.Width, reportImage.Height);
                // The grid is drawn only when the setting is exactly 1; any other value hides it.
                reportHelper.IsShowGrid = CommonValues.EcgSettings.ShowGrid == 1;
                reportHelper.DrawFcgImage(g, this.Font.Name, null, fcgInfo);
            }
            finally
            {
                if (g != null)
                {
                    g.Dispose();
                }
            }
            return reportImage;
        }


        /// <summary>
        /// 生成报告图片
        /// </summary>
        /// <returns></returns>
        private List<Image> createReportImages()
        {
            List<Image> images = new List<Image>();

            // The second size swaps width and height, so with EXPORT_SIZE W x H the two pages are
            // W x H and H x W.
            Size[] pageSizes = new Size[]{new Size(SysConstants.EXPORT_SIZE.Width, 
                SysConstants.EXPORT_SIZE.Height), 
                new Size(SysConstants.EXPORT_SIZE.Height, SysConstants.EXPORT_SIZE.Width) };

            // pageNo indexes pageSizes, so the bound 2 must match that array's length.
            for (int pageNo = 0; pageNo < 2; pageNo++)
            {
                // The null is cast so that the constructor overload taking a point dictionary is
                // chosen; each page is drawn from _fcgReportInfo, which load must already have
                // filled.
                var image = new ReportDraw(pageSizes[pageNo],
             CommonValues.Langs["波形报告"], 4, (Dictionary<int, PointD[]>)null, this.Font.Name, 1f, false)
             {
                 IsShowGrid = CommonValues.EcgSettings.ShowGrid == 1,
                 ExportInfo = ExportInfo,
                 ReportInfo = _fcgReportInfo,
                 SampleSets = _sampleSettings,
                 WaveSets = _waveSettings
             }.CreateReportImage();

                images.Add(image);
            }
            return images;
        }

        /// <summary>
        /// 释放资源
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            // components is created in InitializeComponent and is released only on an explicit
            // dispose; the base cleanup follows in every case.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// 界面初始化
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new Container();
            this.btnPrint = new RoundButton(this.components);
            ((ISupportInitialize)(this.picBoard)).BeginInit();
            this.pnlToolbar.SuspendLayout();
            this.SuspendLayout();
            // 
            // picBoard
            // 
            this.picBoard.Size = new Size(879, 734);
            // 
            // pnlToolbar
            // 
            this.pnlToolbar.Controls.Add(this.btnPrint);
            this.pnlToolbar.Location = new Point(0, 734);
            this.pnlToolbar.Size = new Size(879, 42);
            // 
            // btnPrint
            // 
            this.btnPrint.BackColor = Color.FromArgb(11, 113, 191);
            this.btnPrint.BaseColor = Color.FromArgb(30, 60, 90);
            this.btnPrint.DataFlag = null;
            this.btnPrint.ForeColor = Color.White;
            this.btnPrint.ImeMode = ImeMode.NoControl;
            this.btnPrint.IsHighlight = true;
            this.btnPrint.Location = new Point(22, 6);
            this.btnPrint.Margin = new Padding(3, 3, 10, 3);
            this.btnPrint.Name = "btnPrint";
            this.btnPrint.RoundStyle = RoundStyle.All;
            this.btnPrint.Size = new Size(87, 30);
            this.btnPrint.TabIndex = 52;
            this.btnPrint.Text = "Print";
            this.btnPrint.UseVisualStyleBackColor = false;
            this.btnPrint.Click += new EventHandler(this.btnPrint_Click);
            // 
            // browse_fcg
            // 
            this.AutoScaleDimensions = new SizeF(10F, 21F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.ClientSize = new Size(1231, 778);
            this.Location = new Point(0, 0);
            this.Name = "browse_fcg";
            this.Text = "browse_fcg";
            this.WindowState = FormWindowState.Maximized;
            this.Load += new EventHandler(this.browse_fcg_Load);
            ((ISupportInitialize)(this.picBoard)).EndInit();
            this.pnlToolbar.ResumeLayout(false);
            this.ResumeLayout(false);
        }
    }
}
