/*
 * Runs the borderless login dialog: the user picks the UI language, the local database opens on a
 * background worker, a verification step runs (the USB dog check or the registry install entry),
 * and the user signs in. Load fills the language list, applies localized resources and starts
 * prepareDBContext, which sets _DBInitialized. btnLogin_Click waits on that flag before calling
 * user.Login. The sign value of the user who logs in chooses the next window. Ordinary users get
 * the main form. The two admin kinds get user management or software settings, which hide this
 * form and show it again when they close.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Drawing;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using System.Threading.Tasks;
using Microsoft.Win32;
using Fennemex.Utilities;
using Fennemex.Common;
using Fennemex.DAL;
using Fennemex.Component;
using Fennemex.Component.Controls;
using Workstation.Core.FuncForm;
using Workstation.Base;
using Workstation.Base.softdog;

namespace Workstation.Core
{
    public class LoginForm : BaseDialogForm
    {
        /// <summary>
        /// Declaration order fixes the values the login sign is cast to: SuperAdmin is 0, Admin is
        /// 1 and User is 2.
        /// </summary>
        private enum UserType
        {
            SuperAdmin,
            Admin,
            User
        }

        /// <summary>
        /// Written by prepareDBContext on a worker thread and polled by btnLogin_Click; it stays
        /// false if opening or querying the database throws.
        /// </summary>
        private bool _DBInitialized;

        private System.ComponentModel.IContainer components = null;
        private RoundButton btnLogin;
        private TableLayoutPanel tableLayoutPanel1;
        private PictureBox picLogo;
        private Label labSoftName;
        private TableLayoutPanel tableLayoutPanel2;
        private Label labUserName;
        private RoundButton btnCancel;
        private Label labPassword;
        private Label labLanguage;
        private FennemexComboBox cbxLanguage;
        private Label labRight;
        private Label label6;
        private PictureBox picCurtain;
        private TableLayoutPanel tableLayoutPanel3;
        private TextBoxEx tbxUserName;
        private TextBoxEx tbxPwd;
        private Panel panel1;

        #region ui events handling

        public LoginForm()
        {
            InitializeComponent();
            _DBInitialized = false;

            // The designer placeholder strings are used as keys into the language dictionary, so
            // the boxes show translated hints before Load runs.
            this.tbxUserName.PlaceHolderStr = CommonValues.Langs[this.tbxUserName.PlaceHolderStr];
            this.tbxPwd.PlaceHolderStr = CommonValues.Langs[this.tbxPwd.PlaceHolderStr];
        }

        private void LoginForm_Load(object sender, EventArgs e)
        {
            this.labRight.Visible = false;

            // The form has no border, so these handlers let the user drag it by the logo area.
            this.panel1.MouseDown += pnlMouseDown;
            this.picLogo.MouseDown += pnlMouseDown;


            // The list must be filled before applyResource, because a saved language other than
            // the first item changes the selection and reloads the dictionaries.
            fillLanguageCombobox();

            applyResource();

            this.picCurtain.Image = (Image)CommonFuns.GetImageFromFile(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "images\\login-bk.jpg"), true, 0, 0);

            // The database opens off the UI thread; btnLogin_Click polls _DBInitialized before it
            // trusts the connection.
            PubFuns.AsyncDoWork(prepareDBContext, -1);

            this.tbxUserName.Focus();
        }

        private void btnLogin_Click(object sender, EventArgs e)
        {
            // Every path that sets info ends in the finally block, which shows it as an error.
            // Returns from the dog or registry checks leave it empty, so they show nothing here.
            var info = string.Empty;

            try
            {
                var verifyMode = CommonValues.VerificationMode == VerificationMode.MiniHid;
                if (verifyMode)
                {
                    if (!CommonValues.SoftDogInitialized)
                        FennemexDogHandler.Init(Path.Combine(PubFuns.GetBaseDirectory(), "fennemex.dll"), true, true);

                    if (!AppCode.CheckUsbDogStatus(this))
                        return;
                }
                else if (!checkRegisterredInfo())
                    return;

                if (string.IsNullOrEmpty(this.tbxUserName.Text.Trim()))
                {
                    info = @"请输入账号";
                    this.tbxUserName.Focus();
                    return;
                }

                if (string.IsNullOrEmpty(this.tbxPwd.Text.Trim()))
                {
                    info = @"请输入密码";
                    this.tbxPwd.Focus();
                    return;
                }

                var sWatch = Stopwatch.StartNew();
                // Polls the background flag every millisecond for up to 5000 ms, so a click made
                // soon after Load still gets a connection.
                while (sWatch.ElapsedMilliseconds < 5000)
                {
                    Thread.Sleep(1);
                    if (_DBInitialized)
                        break;
                }

                if (!_DBInitialized)
                {
                    info = "Connect Database Failed!";
                    return;
                }

                var userName = this.tbxUserName.Text;
                // Only the MD5 of the typed password reaches user.Login. The empty checks above
                // trim the text, but the name and password are passed untrimmed.
                var md5Key = ClientKey.GetMD5(this.tbxPwd.Text);

                var login = user.Login(userName, md5Key, out info);
                if (!login)
                    return;

                // A sign of 2 selects User and a sign of 1 selects Admin. A value outside 0 to 2
                // matches no branch, so nothing opens and no message is shown.
                UserType? userType = (UserType?)user.Loginer.sign;

                if (userType == UserType.User)
                {
                    Action cm = () =>
                    {
                        var process = CommonFuns.GetAdvFeatureProcess();
                        if (process != null)
                            process.Kill();
                    };
                    // The process lookup and kill run on a worker task so they do not hold up
                    // opening the main form.
                    Task.Run(cm);

                    var mainForm = new MainForm();
                    mainForm.Show();
                    Dispose(false);
                }
                else if (userType == UserType.Admin)
                {
                    Hide();
                    var userMgnt = new UserManagement();
                    // The login form is hidden rather than closed, and Show is wired to the
                    // child's close event so the dialog comes back afterwards.
                    userMgnt.Onclosed += Show;
                    userMgnt.Show();
                }
                else if (userType == UserType.SuperAdmin)
                {
                    Hide();
                    var softSetting = new SoftwareSettings();
                    softSetting.Onclosed += Show;
                    softSetting.Show();
                }
            }
            catch (Exception ex)
            {
                info = ex.Message;
            }
            finally
            {
                if (!string.IsNullOrEmpty(info))
                    CommonFuns.PromptError(this, info, "", true);
            }
        }

        private void btnCancel_Click(object sender, EventArgs e)
        {
            this.Close();
        }

        /// <summary>
        /// 拖动无边框窗体
        /// </summary>
        private void pnlMouseDown(object sender, MouseEventArgs e)
        {
            const int WM_NCLBUTTONDOWN = 0xA1;
            const int HTCAPTION = 2;

            var control = sender as Control;
            // Capture is released so that the synthesized non-client press can start a window
            // move.
            control.Capture = false;

            // A left press on HTCAPTION makes Windows treat the click as one on the title bar, so
            // the borderless form follows the mouse.
            var m = Message.Create(Handle, WM_NCLBUTTONDOWN, (IntPtr)HTCAPTION, IntPtr.Zero);
            base.WndProc(ref m);
        }

        /// <summary>
        /// 下拉选中语言切换值刷新
        /// </summary>
        private void cbxLanguage_SelectedIndexChanged(object sender, EventArgs e)
        {
            int langID = Convert.ToInt32(this.cbxLanguage.SelectedValue);
            CommonValues.LanguageID = langID;
            // The dictionary must be loaded and stored in CommonValues.Langs before applyResource,
            // which reads the placeholders from it.
            var langs = _langs = Workstation.Base.AppCode.LoadLanguage(CommonValues.LanguageID);

            CommonValues.Langs = langs;
            Workstation.Base.AppCode.UpdateSystemSetting("LanguageID", CommonValues.LanguageID.ToString());

            // The choice is also written under the current user's registry key, in addition to the
            // system setting above.
            using (RegistryKey key = Registry.CurrentUser)
            using (RegistryKey userKey = key.CreateSubKey(@"SOFTWARE\Fennemex\Workstation"))
            {
                userKey.SetValue("LanguageID", CommonValues.LanguageID);
            }
            // Both cultures are set before applyResource, because ComponentResourceManager picks
            // resources for the current UI culture.
            Thread.CurrentThread.CurrentCulture = new CultureInfo(CommonValues.LanguageID);
            Thread.CurrentThread.CurrentUICulture = new CultureInfo(CommonValues.LanguageID);
            this.applyResource();
        }
        #endregion

        private void fillLanguageCombobox()
        {
            // Value and display members are set before DataSource so binding uses them at once.
            // The handler is attached afterwards, so the binding's own move to index 0 does not
            // fire it.
            this.cbxLanguage.ValueMember = nameof(ListBoxItem.ItemValue);
            this.cbxLanguage.DisplayMember = nameof(ListBoxItem.ItemText);
            var langListItems = new List<ListBoxItem>()
            {
                new ListBoxItem(2052, @"简体中文"),
                new ListBoxItem(1033, @"English"),
                new ListBoxItem(3082, @"Español"),
                new ListBoxItem(1049, @"Русский"),
                new ListBoxItem(1036, @"Français"),
                new ListBoxItem(2070, @"Português"),
                new ListBoxItem(1054, @"ภาษาไทย"),
                new ListBoxItem(1038, @"Magyar"),
            };
            this.cbxLanguage.DataSource = langListItems;
            this.cbxLanguage.SelectedIndexChanged += cbxLanguage_SelectedIndexChanged;
            // If the saved ID is 2052, the first item, the index does not change and the handler
            // does not run; any other listed ID fires it and applies that language.
            this.cbxLanguage.SelectedValue = CommonValues.LanguageID;
        }

        private void applyResource()
        {
            var cm = new System.ComponentModel.ComponentResourceManager(typeof(LoginForm));

            // Each control's Name is the resource key, the same key the designer code uses, so
            // layout and text reload for the new culture.
            var controls = CommonFuns.RetriveSubControls<Control>(this, false, true);
            foreach (var control in controls)
                cm.ApplyResources(control, control.Name);

            this.tbxUserName.PlaceHolderStr = CommonValues.Langs[@"请输入账号"];
            this.tbxPwd.PlaceHolderStr = CommonValues.Langs[@"请输入密码"];
            this.Text = _langs[@"登录"];
        }

        private void adjustLogoImage()
        {
            // The logo path is appended directly to the base directory. A missing file leaves the
            // designer image in place.
            var file = PubFuns.GetBaseDirectory() + CommonValues.LogoPath;
            if (!File.Exists(file)) return;

            Image img = (Image)CommonFuns.GetImageFromFile(file, true, 0, 0);
            // The picture box is sized to the image, so the logo shows at its own pixel size.
            this.picLogo.Width = img.Width;
            this.picLogo.Height = img.Height;
            this.picLogo.Image = img;
        }

        private void prepareDBContext()
        {
            // The store is a single local database file under BaseData.
            var data_source = PubFuns.GetAbsolutePath(@"BaseData\ATf.db3", false, false);

            try
            {
                FennemexEntities.Init(data_source);
                this._MyEntities = FennemexEntities.Instance;

                // Reading one user row confirms the connection works before the flag is set; any
                // failure is logged and the flag stays false.
                var user = this._MyEntities.User.FirstOrDefault();
                Console.WriteLine(user.id);
                _DBInitialized = true;
            }
            catch (System.Exception ex)
            {
                Logger.CreateLog(ex, @"连接数据库 c2uo11", false);
            }
        }

        private bool checkRegisterredInfo()
        {
            var isOK = false;
            // Any non-empty InstallInfo value under the machine key counts as registered; its
            // content is not checked here.
            var baseKey = Registry.LocalMachine;
            var registryString = string.Empty;

            using (var miscKey = baseKey.OpenSubKey(@"SOFTWARE\Fennemex\Workstation"))
            {
                if (miscKey != null)
                {
                    registryString = miscKey.GetValue("InstallInfo")?.ToString();

                    if (!string.IsNullOrEmpty(registryString))
                        isOK = true;
                }
            }

            if (!isOK)
            {
                //工作站 - 用户重新注册
                var regFm = new RegisterForm();

                // Without that entry the registration dialog opens modally, and only an OK result
                // lets the login go on.
                var ret = regFm.ShowDialogEx(this, false, true);
                var blag = ret == DialogResult.OK;
                if (blag)
                    isOK = true;
            }

            return isOK;
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Builds the control tree and loads each control's layout and text from resources by its
        /// name. Both text boxes take at most 16 characters, AcceptButton makes Enter trigger
        /// login, and the form has no border, so pnlMouseDown provides dragging.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(LoginForm));
            this.tableLayoutPanel1 = new System.Windows.Forms.TableLayoutPanel();
            this.label6 = new System.Windows.Forms.Label();
            this.labSoftName = new System.Windows.Forms.Label();
            this.tableLayoutPanel2 = new System.Windows.Forms.TableLayoutPanel();
            this.labUserName = new System.Windows.Forms.Label();
            this.labPassword = new System.Windows.Forms.Label();
            this.labLanguage = new System.Windows.Forms.Label();
            this.cbxLanguage = new Fennemex.Component.Controls.FennemexComboBox(this.components);
            this.tableLayoutPanel3 = new System.Windows.Forms.TableLayoutPanel();
            this.btnLogin = new Fennemex.Component.Controls.RoundButton(this.components);
            this.btnCancel = new Fennemex.Component.Controls.RoundButton(this.components);
            this.tbxUserName = new Fennemex.Component.Controls.TextBoxEx();
            this.tbxPwd = new Fennemex.Component.Controls.TextBoxEx();
            this.labRight = new System.Windows.Forms.Label();
            this.picCurtain = new System.Windows.Forms.PictureBox();
            this.panel1 = new System.Windows.Forms.Panel();
            this.picLogo = new System.Windows.Forms.PictureBox();
            this.tableLayoutPanel1.SuspendLayout();
            this.tableLayoutPanel2.SuspendLayout();
            this.tableLayoutPanel3.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.picCurtain)).BeginInit();
            this.panel1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.picLogo)).BeginInit();
            this.SuspendLayout();
            // 
            // tableLayoutPanel1
            // 
            resources.ApplyResources(this.tableLayoutPanel1, "tableLayoutPanel1");
            this.tableLayoutPanel1.Controls.Add(this.label6, 0, 3);
            this.tableLayoutPanel1.Controls.Add(this.labSoftName, 0, 2);
            this.tableLayoutPanel1.Controls.Add(this.tableLayoutPanel2, 0, 4);
            this.tableLayoutPanel1.Controls.Add(this.labRight, 0, 5);
            this.tableLayoutPanel1.Controls.Add(this.picCurtain, 0, 1);
            this.tableLayoutPanel1.Controls.Add(this.panel1, 0, 0);
            this.tableLayoutPanel1.Name = "tableLayoutPanel1";
            // 
            // label6
            // 
            resources.ApplyResources(this.label6, "label6");
            this.label6.BackColor = System.Drawing.SystemColors.ControlDark;
            this.label6.Name = "label6";
            // 
            // labSoftName
            // 
            resources.ApplyResources(this.labSoftName, "labSoftName");
            this.labSoftName.Name = "labSoftName";
            // 
            // tableLayoutPanel2
            // 
            resources.ApplyResources(this.tableLayoutPanel2, "tableLayoutPanel2");
            this.tableLayoutPanel2.Controls.Add(this.labUserName, 1, 0);
            this.tableLayoutPanel2.Controls.Add(this.labPassword, 1, 1);
            this.tableLayoutPanel2.Controls.Add(this.labLanguage, 1, 2);
            this.tableLayoutPanel2.Controls.Add(this.cbxLanguage, 2, 2);
            this.tableLayoutPanel2.Controls.Add(this.tableLayoutPanel3, 1, 4);
            this.tableLayoutPanel2.Controls.Add(this.tbxUserName, 2, 0);
            this.tableLayoutPanel2.Controls.Add(this.tbxPwd, 2, 1);
            this.tableLayoutPanel2.Name = "tableLayoutPanel2";
            // 
            // labUserName
            // 
            resources.ApplyResources(this.labUserName, "labUserName");
            this.labUserName.Name = "labUserName";
            // 
            // labPassword
            // 
            resources.ApplyResources(this.labPassword, "labPassword");
            this.labPassword.Name = "labPassword";
            // 
            // labLanguage
            // 
            resources.ApplyResources(this.labLanguage, "labLanguage");
            this.labLanguage.Name = "labLanguage";
            // 
            // cbxLanguage
            // 
            resources.ApplyResources(this.cbxLanguage, "cbxLanguage");
            this.cbxLanguage.BackColor = System.Drawing.Color.FromArgb(11, 113, 191);
            this.cbxLanguage.CheckedListBox = null;
            this.cbxLanguage.Control = null;
            this.cbxLanguage.CtlType = Fennemex.Component.Controls.FennemexComboBox.TypeC.SizeChangeable;
            this.cbxLanguage.DrawMode = System.Windows.Forms.DrawMode.OwnerDrawVariable;
            this.cbxLanguage.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cbxLanguage.ForeColor = System.Drawing.SystemColors.WindowText;
            this.cbxLanguage.FormattingEnabled = true;
            this.cbxLanguage.Name = "cbxLanguage";
            this.cbxLanguage.PlaceHolderStr = null;
            this.cbxLanguage.TreeView = null;
            // 
            // tableLayoutPanel3
            // 
            resources.ApplyResources(this.tableLayoutPanel3, "tableLayoutPanel3");
            this.tableLayoutPanel2.SetColumnSpan(this.tableLayoutPanel3, 2);
            this.tableLayoutPanel3.Controls.Add(this.btnLogin, 0, 0);
            this.tableLayoutPanel3.Controls.Add(this.btnCancel, 1, 0);
            this.tableLayoutPanel3.Name = "tableLayoutPanel3";
            // 
            // btnLogin
            // 
            resources.ApplyResources(this.btnLogin, "btnLogin");
            this.btnLogin.BackColor = System.Drawing.Color.FromArgb(11, 113, 191);
            this.btnLogin.BaseColor = System.Drawing.Color.FromArgb(30, 60, 90);
            this.btnLogin.DataFlag = null;
            this.btnLogin.ForeColor = System.Drawing.Color.White;
            this.btnLogin.IsHighlight = true;
            this.btnLogin.Name = "btnLogin";
            this.btnLogin.RoundStyle = Fennemex.Component.RoundStyle.All;
            this.btnLogin.UseVisualStyleBackColor = false;
            this.btnLogin.Click += new System.EventHandler(this.btnLogin_Click);
            // 
            // btnCancel
            // 
            resources.ApplyResources(this.btnCancel, "btnCancel");
            this.btnCancel.BackColor = System.Drawing.Color.FromArgb(11, 113, 191);
            this.btnCancel.BaseColor = System.Drawing.Color.FromArgb(30, 60, 90);
            this.btnCancel.DataFlag = null;
            this.btnCancel.IsHighlight = true;
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.RoundStyle = Fennemex.Component.RoundStyle.All;
            this.btnCancel.UseVisualStyleBackColor = false;
            this.btnCancel.Click += new System.EventHandler(this.btnCancel_Click);
            // 
            // tbxUserName
            // 
            resources.ApplyResources(this.tbxUserName, "tbxUserName");
            this.tbxUserName.AlphaBackColor = System.Drawing.Color.Empty;
            this.tbxUserName.AutoCompleteDataSource = null;
            this.tbxUserName.BackColor = System.Drawing.SystemColors.Window;
            this.tbxUserName.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.tbxUserName.DropdownPosition = new System.Drawing.Point(0, 21);
            this.tbxUserName.Name = "tbxUserName";
            this.tbxUserName.PlaceHolderStr = @"请输入账号";
            this.tbxUserName.RoundStyle = Fennemex.Component.RoundStyle.All;
            this.tbxUserName.MaxLength = 16;
            // 
            // tbxPwd
            // 
            resources.ApplyResources(this.tbxPwd, "tbxPwd");
            this.tbxPwd.AlphaBackColor = System.Drawing.Color.Empty;
            this.tbxPwd.AutoCompleteDataSource = null;
            this.tbxPwd.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.tbxPwd.DropdownPosition = new System.Drawing.Point(0, 21);
            this.tbxPwd.Name = "tbxPwd";
            this.tbxPwd.PlaceHolderStr = @"请输入密码";
            this.tbxPwd.RoundStyle = Fennemex.Component.RoundStyle.All;
            this.tbxPwd.MaxLength = 16;
            // 
            // labRight
            // 
            resources.ApplyResources(this.labRight, "labRight");
            this.labRight.Name = "labRight";
            // 
            // picCurtain
            // 
            resources.ApplyResources(this.picCurtain, "picCurtain");
            this.picCurtain.Name = "picCurtain";
            this.picCurtain.TabStop = false;
            // 
            // panel1
            // 
            resources.ApplyResources(this.panel1, "panel1");
            this.panel1.Controls.Add(this.picLogo);
            this.panel1.Name = "panel1";
            // 
            // picLogo
            // 
            resources.ApplyResources(this.picLogo, "picLogo");
            this.picLogo.Name = "picLogo";
            this.picLogo.TabStop = false;
            // 
            // LoginForm
            // 
            this.AcceptButton = this.btnLogin;
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.FromArgb(11, 113, 191);
            this.Controls.Add(this.tableLayoutPanel1);
            this.DoubleBuffered = true;
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
            this.MaximizeBox = false;
            this.Name = "LoginForm";
            this.Load += new System.EventHandler(this.LoginForm_Load);
            this.Controls.SetChildIndex(this.tableLayoutPanel1, 0);
            this.tableLayoutPanel1.ResumeLayout(false);
            this.tableLayoutPanel1.PerformLayout();
            this.tableLayoutPanel2.ResumeLayout(false);
            this.tableLayoutPanel2.PerformLayout();
            this.tableLayoutPanel3.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.picCurtain)).EndInit();
            this.panel1.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.picLogo)).EndInit();
            this.ResumeLayout(false);
        }
    }
}
