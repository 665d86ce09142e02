/*
 * Bundles ECG configuration as plain properties: connection details for iMac, serial and Bluetooth
 * devices, signal coefficients, display and paper parameters, export paths, file naming and
 * per-lead-mode layouts. Defaults come only from field initializers, since the constructor body is
 * empty. Each setter just stores the value, so no setting is validated and no change is announced.
 * Some reference fields start null while others start with concrete values, so check which before
 * dereferencing.
 */
using Fennemex.Utilities;

namespace Fennemex.Common
{
    /// <summary>
    /// 心电相关配置类
    /// </summary>
    public class EcgSettings
    {
        /// <summary>
        /// 心电图设备类型
        /// </summary>
        public EcgDeviceType DeviceType
        {
            get
            {
                return deviceType;
            }
            set
            {
                if (deviceType != value)
                {
                    deviceType = value;
                }
            }
        }
        /// <summary>
        /// No initializer, so the device type starts as the enum's zero value.
        /// </summary>
        private EcgDeviceType deviceType;
        /// <summary>
        /// 心电图设备IP地址
        /// </summary>
        public string ImacIPAddress
        {
            get
            {
                return ipAddress;
            }
            set
            {
                if (ipAddress != value)
                {
                    ipAddress = value;
                }
            }
        }
        /// <summary>
        /// Starts null; nothing here checks that the text is a valid IP address.
        /// </summary>
        private string ipAddress;

        /// <summary>
        /// Imac端口号
        /// </summary>
	    public int? ImacPort
        {
            get { return imacPort; }
            set { imacPort = value; }
        }
        /// <summary>
        /// Nullable with a default of 9998; a caller can set it to null, so readers must handle a
        /// missing port.
        /// </summary>
        private int? imacPort = 9998;

        /// <summary>
        /// 扫描iMac设备时请求发往的地址，缺省本机；局域网扫描设为255.255.255.255
        /// </summary>
        public string ImacScanAddress
        {
            get { return imacScanAddress; }
            set { imacScanAddress = value; }
        }
        /// <summary>
        /// Defaults to the IPv4 loopback address, so a scan stays on this machine until the
        /// broadcast address is assigned.
        /// </summary>
        private string imacScanAddress = "127.0.0.1";
        /// <summary>
        /// Imac序列号
        /// </summary>
        public string ImacSN
        {
            get
            {
                return imacsn;
            }
            set
            {
                if (imacsn != value)
                {
                    imacsn = value;
                }
            }
        }
        /// <summary>
        /// Starts null, as do commPort and bluetoothsn below, so any reader must handle null before
        /// using them.
        /// </summary>
        private string imacsn;

        /// <summary>
        /// 串口通讯端口
        /// </summary>
        public string CommPort
        {
            get
            {
                return commPort;
            }
            set
            {
                if (commPort != value)
                {
                    commPort = value;
                }
            }
        }
        private string commPort;

        /// <summary>
        /// 蓝牙序列号
        /// </summary>
        public string BluetoothSN
        {
            get
            {
                return bluetoothsn;
            }
            set
            {
                if (bluetoothsn != value)
                {
                    bluetoothsn = value;
                }
            }
        }
        private string bluetoothsn;

        /// <summary>
        /// 心电图频率，缺省50Hz
        /// </summary>
        public int EcgFrequency
        {
            get
            {
                return ecgFrequency;
            }
            set
            {
                if (ecgFrequency != value)
                {
                    ecgFrequency = value;
                }
            }
        }
        /// <summary>
        /// Defaults to 50; the setter accepts any int, including zero or negative values.
        /// </summary>
        private int ecgFrequency = 50;

        /// <summary>
        /// 基线漂移系数，缺省0.3
        /// </summary>
        public float EcgBaselineDrift
        {
            get
            {
                return ecgBaselineDrift;
            }
            set
            {
                if (ecgBaselineDrift != value)
                {
                    ecgBaselineDrift = value;
                }
            }
        }
        /// <summary>
        /// The setter's != test is an exact float comparison, so a value differing only in its last
        /// bit still replaces the stored one.
        /// </summary>
        private float ecgBaselineDrift = 0.3f;

        /// <summary>
        /// 肌电干扰系数，缺省35
        /// </summary>
        public int EcgEMG
        {
            get
            {
                return ecgEmg;
            }
            set
            {
                if (ecgEmg != value)
                {
                    ecgEmg = value;
                }
            }
        }
        private int ecgEmg = 35;

        /// <summary>
        /// 本地化时自动获取公司或者医院名称,缺省为空
        /// </summary>
        public string Organization
        {
            get
            {
                return org;
            }
            set
            {
                if (org != value)
                {
                    org = value;
                }
            }
        }
        /// <summary>
        /// The field has no initializer, so Organization reads as null rather than an empty string
        /// until it is assigned.
        /// </summary>
        private string org;

        /// <summary>
        /// 当前ECG文件导出路径,缺省Export
        /// </summary>
        public string ExportPath
        {
            get { return exportpath; }
            set
            {
                if (exportpath != value)
                {
                    exportpath = value;
                }
            }
        }

        /// <summary>
        /// Field initializers run on every construction, so PubFuns.GetAbsolutePath is called with
        /// "Export" each time an EcgSettings is created, before the constructor body runs.
        /// </summary>
        private string exportpath = PubFuns.GetAbsolutePath("Export", true, true);

        /// <summary>
        /// 历史ECG文件导出路径,缺省log
        /// </summary>
        public string HisExportPath
        {
            get { return hisexportpath; }
            set
            {
                if (hisexportpath != value)
                {
                    hisexportpath = value;
                }
            }
        }

        /// <summary>
        /// Same per-instance call as exportpath, this time with the relative name "log".
        /// </summary>
        private string hisexportpath = PubFuns.GetAbsolutePath("log", true, true);

        /// <summary>
        /// ECG类型
        /// </summary>
        public int EcgType
        {
            get
            {
                return ecgType;
            }
            set
            {
                if (ecgType != value)
                {
                    ecgType = value;
                }
            }
        }
        private int ecgType;

        /// <summary>
        /// 导联模式，0-导联一，1-三导联，2-导联12
        /// </summary>
        public int LeadMode
        {
            get
            {
                return leadMode;
            }
            set
            {
                if (leadMode != value)
                {
                    leadMode = value;
                }
            }
        }
        /// <summary>
        /// Default 1 selects three-lead mode under this property's summary. This single int is
        /// separate from the LeadMode values inside LeadModesInfo, whose summary lists a different
        /// numbering.
        /// </summary>
        private int leadMode = 1;

        /// <summary>
        /// 波形模式，0-实时模式，1-固定模式
        /// </summary>
        public int DisplayMode
        {
            get
            {
                return displayMode;
            }
            set
            {
                if (displayMode != value)
                {
                    displayMode = value;
                }
            }
        }
        /// <summary>
        /// Default 0 is the real-time mode in the summary's mapping.
        /// </summary>
        private int displayMode;

        /// <summary>
        /// 图纸存档文件格式
        /// </summary>
        public EcgFormat[] FileFormats
        {
            get
            {
                return fileFormats;
            }
            set
            {
                if (fileFormats != value)
                {
                    fileFormats = value;
                }
            }
        }
        /// <summary>
        /// Starts as an empty array rather than null, so loops over FileFormats run zero times when
        /// no format is chosen.
        /// </summary>
        private EcgFormat[] fileFormats = new EcgFormat[0];

        /// <summary>
        /// 导入导出文件名规则
        /// </summary>
        public int FileNameType
        {
            get
            {
                return fileNameType;
            }

            set
            {
                if (fileNameType != value)
                {
                    fileNameType = value;
                }
            }
        }
        private int fileNameType;

        /// <summary>
        /// 导入导出文件名格式
        /// </summary>
        public string FileNameFormat
        {
            get
            {
                return fileNameFormat;
            }

            set
            {
                if (fileNameFormat != value)
                {
                    fileNameFormat = value;
                }
            }
        }
        /// <summary>
        /// Read as a .NET custom date and time pattern, this default yields fourteen digits: four
        /// for the year, then two each for month, day, hour, minute and second.
        /// </summary>
        private string fileNameFormat = "yyyyMMddHHmmss";

        /// <summary>
        /// 导出文件命名规则（逗号分隔：patient_number、patient_name、measure_time、report_time）
        /// </summary>
        public string ExportNamingRule { get; set; } = "patient_number,measure_time";

        /// <summary>
        /// 方向，0-向右，1-向左
        /// </summary>
        public int Direction
        {
            get
            {
                return direction;
            }
            set
            {
                if (direction != value)
                {
                    direction = value;
                }
            }
        }
        /// <summary>
        /// Default 0 means rightward under the summary's mapping.
        /// </summary>
        private int direction;

        /// <summary>
        /// 增益
        /// </summary>
        public int? Scale
        {
            get { return scale; }
            set { scale = value; }
        }
        /// <summary>
        /// Like ImacPort, this is nullable with a default of 100, so readers must handle null. The
        /// setter assigns without an inequality check, which has the same effect as the guarded
        /// setters.
        /// </summary>
        private int? scale = 100;

        /// <summary>
        /// 走纸速度
        /// </summary>
        public float PaperSpeed
        {
            get
            {
                return paperSpeed;
            }
            set
            {
                if (paperSpeed != value)
                {
                    paperSpeed = value;
                }
            }
        }
        /// <summary>
        /// Defaults to 25 and is stored as a float, so fractional speeds are accepted.
        /// </summary>
        private float paperSpeed = 25;

        /// <summary>
        /// 幅值
        /// </summary>
        public float Gain
        {
            get
            {
                return gain;
            }
            set
            {
                if (gain != value)
                {
                    gain = value;
                }
            }
        }
        /// <summary>
        /// Defaults to 10; it is stored independently of Scale, and nothing here relates the two.
        /// </summary>
        private float gain = 10;

        /// <summary>
        /// 显示栅格
        /// </summary>
        public int ShowGrid
        {
            get
            {
                return showGrid;
            }
            set
            {
                if (showGrid != value)
                {
                    showGrid = value;
                }
            }
        }
        /// <summary>
        /// Stored as an int with default 1; the class does not restrict it to 0 or 1.
        /// </summary>
        private int showGrid = 1;

        /// <summary>
        /// 导联模式设置
        /// </summary>
        public LeadModeInfo[] LeadModesInfo
        {
            get
            {
                return leadModesInfo;
            }
            set
            {
                if (leadModesInfo != value)
                {
                    leadModesInfo = value;
                }
            }
        }
        /// <summary>
        /// No initializer, so unlike FileFormats this array starts null, and callers must check for
        /// null before indexing or iterating.
        /// </summary>
        private LeadModeInfo[] leadModesInfo;



        /// <summary>
        /// 构造函数\n
        /// 初始化心电图相关设置
        /// </summary>
        public EcgSettings()
        {
        }
    }
}
