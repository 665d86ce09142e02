/*
 * Holds the layout and drawing state for an ECG report image: a rectangle for each content area,
 * display settings, wave data keyed by int, and font and size scales. The parameterless
 * constructor leaves image size, font and data unset and applies the A4 size scale. The second
 * constructor takes image size, title, ECG type, wave data and font, then lays out the content
 * rectangles. Assigning ReportInfo or RptTitle later recalculates those rectangles, so the layout
 * follows the latest report info and title.
 */
using System.Collections.Generic;
using System.Drawing;
using Newtonsoft.Json;
using Workstation.Base;
using Fennemex.Common;
using Fennemex.Component;
using Fennemex.DAL;
using Size = System.Drawing.Size;

namespace Ecg.Report
{
    public partial class ReportDraw
    {
        private string _rptTitle;
        /// <summary>
        /// Reads through the report info, so it throws NullReferenceException until ReportInfo has
        /// been assigned.
        /// </summary>
        private int SamplingRate => _rptInfo.EcgFileInfo.SamplingRate;
        // Graph coordinates

        public Rectangle TitleRect { get; private set; }
        public Rectangle ParaRect { get; set; }
        public Rectangle PatientRect { get; set; }
        public Rectangle MeasureRect { get; set; }
        public Rectangle DiagRect { get; set; }
        public Rectangle SignRect { get; set; }
        public Rectangle GraphicsRect { get; set; }
        public Rectangle WaveOnlyRect { get; set; }
        public ReportContent ExportInfo { get; set; }

        private BasicReportInfo _rptInfo;
        public BasicReportInfo ReportInfo
        {
            get { return _rptInfo; }
            set
            {
                // The field is stored before setContentRectangles runs, so the recalculation sees
                // the new report info.
                _rptInfo = value; setContentRectangles();
            }
        }

        private ecgdiagnosis _diagInfo;
        private string _infoFontName;
        private Font _infoFont; // 语言设置页面选择的字体;

        public string RptTitle
        {
            get { return _rptTitle; }
            set
            {
                // The stored title gets the organization prefix: organization "A" and value "Rest"
                // give "A - Rest". The getter returns this prefixed text, so assigning it back
                // adds the prefix a second time.
                _rptTitle = CommonValues.EcgSettings.Organization + " - " + value;
                setContentRectangles(); // update the title rect;
            }
        }

        private string _signatureFile = null;
        public string SignatureFile
        {
            get { return _signatureFile; }
            set { _signatureFile = value; }
        }

        public bool IsPrint { get; set; }
        public bool IsExportAsPDF { get; set; }
        public bool IsShowGrid { get; set; }

        public SampleSettings SampleSets { get; set; }
        public WaveSettings WaveSets { get; set; }
        public EcgPager Pager { get; set; }
        public int StartPosition { get; set; }

        // Private Data!;
        private int _ecgType;
        /// <summary>
        /// Set only by the second constructor; it stays null when the parameterless constructor is
        /// used.
        /// </summary>
        private Dictionary<int, PointD[]> _ecgData;
        private Size _imgSize;

        private float _lineHeight;
        private float _fontScale; // parameter for words;
        private float _sizeScale; // parameter for content rects size;
        private bool _verticalBasicInfo;
        private int _marginLeft, _marginTop;
        private int _eSignatureHeight = 0;

        private readonly PersistDictionary<string> _langs;
        public Dictionary<int, List<PointF>> WaveDataAdv { get; set; }

        public Lead SingleLead { get; set; }
        public ReportDraw()
        {
            _sizeScale = 1.0f;
            _langs = CommonValues.Langs;

            IsPrint = false;
            IsShowGrid = true;

            Pager = new EcgPager();

            // _fontScale has not been assigned at this point, so it is still 0 and the A4 size
            // scale always replaces the 1.0 set above.
            if (_fontScale == 0) _sizeScale = ReportHandler.GetSizeScaleForA4();

        }
        public ReportDraw(Size imgSize, string title, int ecgType, 
            Dictionary<int, PointD[]> waveData, string fontName, float fontScale = 1.0f, bool vertical = false)
        {
            _sizeScale = 1.0f;
            _langs = CommonValues.Langs;

            // Unlike the parameterless constructor, this one marks the report for printing.
            IsPrint = true;
            IsShowGrid = true;

            _imgSize = imgSize;
            // Builds the same prefixed title as the RptTitle setter but writes the field directly,
            // so layout runs only once, at the end.
            _rptTitle = CommonValues.EcgSettings.Organization + " - " + title;

            // 增加字体的处理;
            _fontScale = fontScale*CommonValues.LangsSettings[CommonValues.LanguageID].AdjustFontScale;
            _infoFontName = fontName;
            // The content font size is ContentFontSize times the combined scale: with fontScale
            // 1.0 and a language adjustment of 1.2, it is 1.2 times ContentFontSize.
            _infoFont = new Font(_infoFontName, SysConstants.ContentFontSize*_fontScale, FontStyle.Regular);

            _ecgType = ecgType;
            _ecgData = waveData;
            _verticalBasicInfo = vertical;

            // 用于4合1出打印方式;
            if(_fontScale == 0)
                _sizeScale = ReportHandler.GetSizeScaleForA4();

            Pager = new EcgPager();

            // Runs after every field above is assigned, so any of them it reads already hold this
            // constructor's values.
            setContentRectangles();
        }
    }

}
