/*
 * Scans for devices and lets the user pick one. Load creates a Broadcast, hooks its reply callback
 * and sends a scan, and each valid reply becomes an ImacDevice added to the BindingList that the
 * grid shows. OK or a double-click passes the selected row's serial and address to SetupCallback
 * and closes with OK; a rescan clears the list first, and closing disposes the Broadcast.
 */
using System;
using System.ComponentModel;
using System.Linq;
using System.Windows.Forms;
using Workstation.Base;

namespace SystemSettings
{
    /// <summary>
    /// iMac设备扫描窗口：广播扫描请求，列出应答的设备，选定后把序列号和地址交回
    /// </summary>
    public class FormImac : BaseDialogForm
    {
        /// <summary>
        /// 选定设备后回调：序列号，地址
        /// </summary>
        public Action<string, string> SetupCallback;

        private Broadcast _broadcast;
        private BindingList<ImacDevice> _devices = new BindingList<ImacDevice>();

        private DataGridView dgvDevices;
        private TableLayoutPanel tlpButtons;
        private Button btnScan;
        private Button btnOK;
        private Button btnCancel;

        public FormImac()
        {
            InitializeComponent();
        }

        private void FormImac_Load(object sender, EventArgs e)
        {
            _broadcast = new Broadcast();
            _broadcast.MessageReceived = onMessageReceived;
            _broadcast.Scan();
        }

        private void FormImac_FormClosed(object sender, FormClosedEventArgs e)
        {
            // _broadcast is assigned only in Load, hence the null check.
            _broadcast?.Dispose();
        }

        private void btnScan_Click(object sender, EventArgs e)
        {
            _devices.Clear();
            _broadcast.Scan();
        }

        private void btnOK_Click(object sender, EventArgs e)
        {
            var device = dgvDevices.CurrentRow?.DataBoundItem as ImacDevice;
            // With no row selected the dialog stays open and SetupCallback is not called.
            if (device == null)
            {
                return;
            }
            SetupCallback?.Invoke(device.sn, device.ipAddress);
            this.DialogResult = DialogResult.OK;
            this.Close();
        }

        private void btnCancel_Click(object sender, EventArgs e)
        {
            this.Close();
        }

        /// <summary>
        /// 设备应答：&lt;,100,devType,sn,institutionName,softwareVersion,ipAddress,wifiIpAddress,usageStatus,&gt;
        /// </summary>
        private void onMessageReceived(string msg, string address)
        {
            var fields = msg.Split(new string[] { Broadcast.MsgSeparator }, StringSplitOptions.None);
            // A reply needs the head, command 100, seven data fields and the end marker, so at
            // least 10 fields; extra middle fields are ignored because only indexes 2 to 8 are
            // read.
            if (fields.Length < 10 || fields[0] != Broadcast.MsgHead || fields[1] != "100" || fields[fields.Length - 1] != Broadcast.MsgEnd)
            {
                return;
            }
            var device = new ImacDevice
            {
                devType = fields[2],
                sn = fields[3],
                institutionName = fields[4],
                softwareVersion = fields[5],
                // 应答里没有地址时用发送方的地址
                ipAddress = fields[6].Length > 0 ? fields[6] : address,
                wifiIpAddress = fields[7],
                usageStatus = fields[8]
            };
            // 收到应答的是后台线程，列表在界面线程里更新；同一台设备只列一次
            this.BeginInvoke(new Action(() =>
            {
                // Because this check runs on the UI thread, two quick replies with the same serial
                // cannot both pass it.
                if (_devices.Any(d => d.sn == device.sn))
                {
                    return;
                }
                // The index is 1-based in arrival order and restarts at 1 after a rescan clears
                // the list.
                device.displayIndex = _devices.Count + 1;
                _devices.Add(device);
            }));
        }

        private void InitializeComponent()
        {
            this.dgvDevices = new DataGridView();
            this.tlpButtons = new TableLayoutPanel();
            this.btnScan = new Button();
            this.btnOK = new Button();
            this.btnCancel = new Button();
            this.SuspendLayout();
            //
            // dgvDevices
            //
            this.dgvDevices.Dock = DockStyle.Fill;
            this.dgvDevices.Name = "dgvDevices";
            this.dgvDevices.ReadOnly = true;
            this.dgvDevices.AllowUserToAddRows = false;
            this.dgvDevices.AllowUserToDeleteRows = false;
            this.dgvDevices.SelectionMode = DataGridViewSelectionMode.FullRowSelect;
            this.dgvDevices.MultiSelect = false;
            this.dgvDevices.DataSource = this._devices;
            this.dgvDevices.CellDoubleClick += new DataGridViewCellEventHandler((s, e) => this.btnOK_Click(s, e));
            //
            // tlpButtons
            //
            this.tlpButtons.ColumnCount = 3;
            this.tlpButtons.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 33.3F));
            this.tlpButtons.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 33.3F));
            this.tlpButtons.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 33.3F));
            this.tlpButtons.Controls.Add(this.btnScan, 0, 0);
            this.tlpButtons.Controls.Add(this.btnOK, 1, 0);
            this.tlpButtons.Controls.Add(this.btnCancel, 2, 0);
            this.tlpButtons.Dock = DockStyle.Bottom;
            this.tlpButtons.Height = 40;
            this.tlpButtons.Name = "tlpButtons";
            this.tlpButtons.RowCount = 1;
            //
            // btnScan
            //
            this.btnScan.Anchor = AnchorStyles.None;
            this.btnScan.Name = "btnScan";
            this.btnScan.Size = new System.Drawing.Size(90, 28);
            this.btnScan.Text = "扫描";
            this.btnScan.Click += new EventHandler(this.btnScan_Click);
            //
            // btnOK
            //
            this.btnOK.Anchor = AnchorStyles.None;
            this.btnOK.Name = "btnOK";
            this.btnOK.Size = new System.Drawing.Size(90, 28);
            this.btnOK.Text = "确定";
            this.btnOK.Click += new EventHandler(this.btnOK_Click);
            //
            // btnCancel
            //
            this.btnCancel.Anchor = AnchorStyles.None;
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new System.Drawing.Size(90, 28);
            this.btnCancel.Text = "取消";
            this.btnCancel.Click += new EventHandler(this.btnCancel_Click);
            //
            // FormImac
            //
            this.ClientSize = new System.Drawing.Size(640, 320);
            this.Controls.Add(this.dgvDevices);
            this.Controls.Add(this.tlpButtons);
            this.Name = "FormImac";
            this.StartPosition = FormStartPosition.CenterParent;
            this.Text = "iMac";
            this.Load += new EventHandler(this.FormImac_Load);
            this.FormClosed += new FormClosedEventHandler(this.FormImac_FormClosed);
            this.ResumeLayout(false);
        }
    }
}
