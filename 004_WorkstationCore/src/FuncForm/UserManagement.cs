/*
 * Provides a form for listing, registering, editing and deactivating user accounts, each with an
 * optional signature image. On load it builds the grid columns and fills the current page of
 * enabled users, and the pager's page-change event refills it. Selecting a row copies that user
 * into the edit boxes and records the stored password hash and signature path in shared fields.
 * The modify and register handlers compare the edit boxes against those fields to decide whether
 * to rehash the password and copy a new signature file. With no row selected the form is in
 * register mode; with a row selected it is in modify/delete mode.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using System.Windows.Forms;
using Workstation.Base;
using Workstation.Core.FuncForm;
using Fennemex.Common;
using Fennemex.Component;
using Fennemex.Component.Controls;
using Fennemex.DAL;
using Fennemex.Utilities;

namespace Workstation.Core.FuncForm
{
    /// <summary>
    /// 窗体：用户管理
    /// </summary>
    public partial class UserManagement : BaseForm
    {
        #region Fields

        #region variables
        /// <summary>
        /// 修改前的密码
        /// </summary>
        private string _oldPassword;

        /// <summary>
        /// 修改前，电子签名文件全路径
        /// </summary>
        private string _oldSignatureFile;

        /// <summary>
        /// 修改后，电子签名文件全路径
        /// </summary>
        private string _newSignatureFile;

        /// <summary>
        /// 默认的电子签名
        /// </summary>
        private Image _defaultSignature;

        #endregion

        #endregion

        #region Constructor

        /// <summary>
        /// 构造函数
        /// </summary>
        public UserManagement()
        {
            // The designer wires the FormClosing, Load and grid handlers here, so the field resets
            // that follow run before any of those handlers can fire.
            InitializeComponent();

            _oldPassword = string.Empty;
            _oldSignatureFile = string.Empty;
            _newSignatureFile = string.Empty;
            _defaultSignature = null;
        }

        #endregion

        #region Event Handles

        #region Form1_load事件

        /// <summary>
        ///UserManagement_Load
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void UserManagement_Load(object sender, EventArgs e)
        {
            // Any failure during setup is logged rather than thrown, so the form still opens,
            // possibly with an empty grid.
            try
            {
                // Loads the shared placeholder signature image; picSign shows this same instance
                // whenever no user signature is loaded, and it is disposed only at close.
                _defaultSignature = CommonFuns.GetImageFromFile(PubFuns.GetBaseDirectory() + ResolveString(10166), true, 0, 0);

                initUI();
                initData();
                // Attached after initData, so the first fill of the grid comes only from
                // initData's refresh.
                fennemexPage.PageIndexChanged += FennemexPage_PageIndexChanged;

                // Added here, after the designer's FormClosing handler, so the confirmation prompt
                // runs first and this handler can see whether it cancelled the close.
                this.FormClosing += ReleaseDefaultSignature;
            }
            catch (Exception ex)
            {
                Logger.CreateLog(ex, ResolveString(10228), false);
            }
        }

        /// <summary>
        ///UserManagement_FormClosing
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void UserManagement_FormClosing(object sender, FormClosingEventArgs e)
        {
            // Choosing Cancel in the confirmation keeps the form open; any other result lets the
            // close go ahead.
            var configChange = CommonFuns.PromptMessage(ResolveString(2376), 1, System.Windows.Forms.MessageBoxButtons.OKCancel) == System.Windows.Forms.DialogResult.Cancel;
            if (configChange)
            {
                e.Cancel = true;
                return;
            }
        }

        /// <summary>
        /// 窗体关闭时释放默认的电子签名
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void ReleaseDefaultSignature(object sender, FormClosingEventArgs e)
        {
            // If the close was cancelled the form stays open and picSign may still show the
            // default image, so it must not be disposed yet.
            if (e.Cancel)
            {
                return;
            }
            if (_defaultSignature != null)
            {
                _defaultSignature.Dispose();
            }
            _defaultSignature = null;
        }

        #endregion

        #region 分页跳转事件处理

        /// <summary>
        ///分页跳转事件处理
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void FennemexPage_PageIndexChanged(object sender, EventArgs e)
        {
            try
            {
                // Refreshes the page the pager now shows; a page index of 1 or more is applied
                // directly.
                refreshUserList(fennemexPage.PageIndex);
            }
            catch (Exception ex)
            {
                Logger.CreateLog(ex, ResolveString(10228), false);
            }
        }

        #endregion

        #region dgvUser事件

        /// <summary>
        /// 数据绑定完成
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void dgvUser_DataBindingComplete(object sender, DataGridViewBindingCompleteEventArgs e)
        {
            // Fills the unbound column (the one whose header shares the password label's text)
            // with a fixed string on every rebind, so the stored hash never appears in the grid.
            foreach (DataGridViewRow dr in dgvUser.Rows)
            {
                dr.Cells[ResolveString(10240)].Value = ResolveString(10266);
            }
        }

        /// <summary>
        /// 鼠标按下事件
        /// <para>点击空白处时取消选中，否则密码框获得焦点</para>
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void dgvUser_MouseDown(object sender, MouseEventArgs e)
        {
            var hit = dgvUser.HitTest(e.X, e.Y);
            // A click that hits no cell, header or row counts as a click on empty space.
            var isFreeClick = hit.Type == DataGridViewHitTestType.None;
            if (isFreeClick)
            {
                // Clearing the selection raises SelectionChanged, which switches the form back to
                // register mode and empties the edit boxes.
                dgvUser.ClearSelection();
            }
            else
            {
                txtPassword.Focus();
            }
        }

        /// <summary>
        ///dgvUser_SelectionChanged
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void dgvUser_SelectionChanged(object sender, EventArgs e)
        {
            // Both signature paths are reset before anything else, so a later save never reuses a
            // path from the previously selected user.
            _oldSignatureFile = _newSignatureFile = string.Empty;
            picSign.Image = _defaultSignature;

            var hasData = dgvUser.SelectedRows.Count > 0;

            // No selection means register mode: only Register is usable and the user name box is
            // editable.
            if (!hasData)
            {
                this.btnRegister.Enabled = true;
                this.btnDelete.Enabled = this.btnModify.Enabled = false;
                txtUserName.Enabled = true;

                txtUserName.Clear();
                txtPassword.Clear();
                txtRealName.Clear();
                return;
            }

            this.btnRegister.Enabled = false;
            btnDelete.Enabled = btnModify.Enabled = true;
            txtUserName.Enabled = false;

            // Each grid row is bound to a user entity from the BindingList built in
            // refreshUserList.
            var user = (user)dgvUser.Rows[dgvUser.SelectedRows[0].Index].DataBoundItem;

            // The logged-in user's own row keeps Delete disabled, so an account cannot deactivate
            // itself from here.
            var isCurUserInfo = user.username == Fennemex.DAL.user.Loginer.username;
            if (isCurUserInfo)
            {
                this.btnDelete.Enabled = false;
            }
            else
            {
                this.btnDelete.Enabled = true;
            }

            txtUserName.Text = user.username;
            // The password box receives the stored hash, not plain text; _oldPassword keeps the
            // same value so checkPassword and btnModify can tell whether it was retyped.
            txtPassword.Text = user.password;
            _oldPassword = user.password;
            txtRealName.Text = user.realname;
            txtPassword.SelectAll();

            var hasSign = !string.IsNullOrWhiteSpace(user.signature);
            if (hasSign)
            {
                // The full path is the base directory plus a resource folder plus the file name
                // kept in the user's signature field. Old and new start out equal, meaning
                // "unchanged".
                _oldSignatureFile = _newSignatureFile = PubFuns.GetBaseDirectory() + ResolveString(10282) + user.signature;
                // If the file is missing, the default image stays in picSign, but the paths are
                // still set, so a save leaves the stored name as it is.
                if (File.Exists(_oldSignatureFile))
                {
                    picSign.Image = CommonFuns.GetImageFromFile(_oldSignatureFile, true, 0, 0);
                }
            }
        }

        #endregion

        #region 浏览按钮事件

        /// <summary>
        /// 浏览按钮事件
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void btnBrowse_Click(object sender, EventArgs e)
        {
            // The filter comes from a resource string; only a confirmed choice changes the pending
            // signature.
            OpenFileDialog dlg = new OpenFileDialog();
            dlg.Filter = ResolveString(7744);
            var isOk = DialogResult.OK == dlg.ShowDialog(this);
            if(isOk)
            {
                // Only the path is recorded here; the file is copied into the signature folder
                // when Modify or Register saves.
                _newSignatureFile = dlg.FileName;
                picSign.Image = CommonFuns.GetImageFromFile(dlg.FileName, true, 0, 0);
            }
        }

        #endregion

        #region 清除签名图片右键菜单-清除签名按钮

        /// <summary>
        /// btnSignDel_Click
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void btnSignDel_Click(object sender, EventArgs e)
        {
            picSign.Image = _defaultSignature;
            // An empty pending path makes the next save write an empty signature name, which
            // removes the signature.
            _newSignatureFile = "";
        }
        #endregion

        #region btnModify_Click

        /// <summary>
        ///修改按钮单击事件
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void btnModify_Click(object sender, EventArgs e)
        {
            #region  确认修改当前用户
            if (dgvUser.SelectedRows.Count == 0)
            {
                return;
            }

            // When the password box still holds the loaded hash, checkPassword returns empty and
            // the password rules are skipped.
            var pwdCheckRet = checkPassword();

            if (!string.IsNullOrEmpty(pwdCheckRet))
            {
                CommonFuns.PromptError(this, pwdCheckRet, "", true);
                return;
            }

            var selectedRow = (user)dgvUser.Rows[dgvUser.SelectedRows[0].Index].DataBoundItem;
            // Reloads the entity by id from the context; First throws if no row has that id.
            var selectedUser = (from u in _MyEntities.User
                                where u.id == selectedRow.id
                                select u).First();

            // 是否修改了密码
            bool bIsNewPassword = _oldPassword != txtPassword.Text.Trim();

            #endregion

            // Only a retyped password is hashed; otherwise the stored hash is left untouched, so
            // it is never hashed twice.
            if (bIsNewPassword)
            {
                selectedUser.password = ClientKey.GetMD5(txtPassword.Text.Trim());
            }
            selectedUser.realname = txtRealName.Text.Trim();
            selectedUser.updateTime = DateTime.Now;

            // Three outcomes: an empty pending path clears the signature; a different existing
            // file is copied in under a new name; the same path or a missing file leaves the
            // stored name unchanged.
            bool hasNewSign = !string.IsNullOrWhiteSpace(_newSignatureFile);
            if (hasNewSign)
            {
                // 是否新签名图片
                bool bIsNewSignFile = (_newSignatureFile != _oldSignatureFile) && File.Exists(_newSignatureFile);
                if (bIsNewSignFile)
                {
                    // 修改操作：获取一个用于保存的新签名路径
                    var defaultName = selectedUser.username + ResolveString(10314) + DateTime.Now.ToString(ResolveString(7588)) + System.IO.Path.GetExtension(_newSignatureFile);
                    var _newSignaturePath = PubFuns.GetAbsolutePath(ResolveString(10340) + defaultName, true, false);
                    System.IO.File.Copy(_newSignatureFile, _newSignaturePath);
                    selectedUser.signature = defaultName;
                }
            }
            else
            {
                selectedUser.signature = "";
            }
            // Password, real name, update time and signature are all saved together in a single
            // SaveChanges call.
            _MyEntities.SaveChanges();

            // The result message is built from _langs entries around the user name; the button the
            // user presses is ignored.
            CommonFuns.PromptMessage(_langs[ResolveString(10370)] + ResolveString(3128) + _langs[ResolveString(10386)] + selectedRow.username + _langs[ResolveString(10392)], 0, System.Windows.Forms.MessageBoxButtons.OKCancel);
            // Refreshes the current page, which rebinds the grid and so rebuilds the edit boxes
            // from the saved values.
            refreshUserList();
        }

        #endregion

        #region btnDelete_Click

        /// <summary>
        ///删除按钮单击事件
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void btnDelete_Click(object sender, EventArgs e)
        {
            #region 删除当前
            // Delete acts only on a selected row; the designer sets MultiSelect off, so at most
            // one row is selected.
            var empty = dgvUser.SelectedRows.Count == 0;
            if (empty == true)
            {
                return;
            }
            var delUserInfo = (user)dgvUser.Rows[dgvUser.SelectedRows[0].Index].DataBoundItem;

            var isDelYes = CommonFuns.PromptMessage(_langs[ResolveString(10398)] + ResolveString(3128) + _langs[ResolveString(10386)] + delUserInfo.username + _langs[ResolveString(10416)], 1, System.Windows.Forms.MessageBoxButtons.OKCancel) == System.Windows.Forms.DialogResult.OK;

            if (isDelYes == false)
            {
                return;
            }

            var selectedUser = (from u in _MyEntities.User
                                where u.id == delUserInfo.id
                                select u).First();
            #endregion

            // Deletion is a soft delete: enabled 0 hides the user from refreshUserList and from
            // the duplicate check in btnRegister, so the name can be registered again.
            selectedUser.enabled = 0;
            _MyEntities.SaveChanges();
            CommonFuns.PromptMessage(_langs[ResolveString(10426)] + ResolveString(3128) + _langs[ResolveString(10386)] + delUserInfo.username + _langs[ResolveString(10392)], 0, System.Windows.Forms.MessageBoxButtons.OKCancel);
            refreshUserList();
        }

        #endregion

        #region btnRegister_Click

        /// <summary>
        /// 注册按钮单击事件
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void btnRegister_Click(object sender, EventArgs e)
        {
            #region 检验数据
            // Register is refused while a row is selected, because in that state the boxes hold an
            // existing user.
            var bIsExitRecord = dgvUser.SelectedRows.Count > 0;
            if (bIsExitRecord)
            {
                return;
            }

            var isUserNameEmpty = string.IsNullOrEmpty(txtUserName.Text.Trim());
            if (isUserNameEmpty)
            {
                CommonFuns.PromptError(this, ResolveString(10438), "", true);
                return;
            }

            // Trimmed length must be 6 to 16 inclusive; for example "abcde" (5) and a 17-character
            // name are both rejected.
            var bIsUserNameLengthError = txtUserName.Text.Trim().Length < 6 || txtUserName.Text.Trim().Length > 16;
            if (bIsUserNameLengthError)
            {
                CommonFuns.PromptError(this, ResolveString(10456), "", true);
                return;
            }

            // The user name is checked against the same resource pattern that checkPassword
            // applies to passwords.
            var bIsUserNameError = !Regex.Match(txtUserName.Text.Trim(), ResolveString(10488)).Success;
            if (bIsUserNameError)
            {
                CommonFuns.PromptError(this, ResolveString(10520), "", true);
                return;
            }

            // With no row selected the user name box is usually filled, so this runs the full
            // password rules only when the typed password differs from _oldPassword.
            var pwdCheckRet = checkPassword();
            var bIsPasswordError = !string.IsNullOrEmpty(pwdCheckRet);
            if (bIsPasswordError)
            {
                CommonFuns.PromptError(this, pwdCheckRet, "", true);
                return;
            }

            var unm = txtUserName.Text.Trim();

            // Only enabled users count as duplicates; deactivated accounts do not block the name.
            var sameRecord = from u in _MyEntities.User
                             where u.username == unm && u.enabled == (int?)1
                             select u;

            if (sameRecord.Any())
            {
                CommonFuns.PromptError(this, ResolveString(10548), "", true);
                return;
            }
            #endregion

            #region 添加记录

            var user = new user();
            user.username = unm;
            // Only the hash of the trimmed password is stored; refreshUserList lists only users
            // whose sign is 2 or who match the logged-in user.
            user.password = ClientKey.GetMD5(txtPassword.Text.Trim());
            user.realname = txtRealName.Text.Trim();
            user.sign = (int?)2;
            user.enabled = (int?)1;
            user.createTime = DateTime.Now;

            var hasNewSign = !string.IsNullOrWhiteSpace(_newSignatureFile);
            if (hasNewSign)
            {
                // In register mode _oldSignatureFile is empty, so any existing browsed file
                // qualifies and is copied under a generated name.
                var bHasSign = _newSignatureFile != _oldSignatureFile && File.Exists(_newSignatureFile);
                if (bHasSign == true)
                {
                    var defaultName = user.username + ResolveString(10314) + DateTime.Now.ToString(ResolveString(7588)) + System.IO.Path.GetExtension(_newSignatureFile);
                    var _strFilePath = PubFuns.GetAbsolutePath(ResolveString(10340) + defaultName, true, false);
                    System.IO.File.Copy(_newSignatureFile, _strFilePath);
                    user.signature = defaultName;
                }
            }
            else
            {
                user.signature = "";
            }

            _MyEntities.User.Add(user);
            _MyEntities.SaveChanges();

            CommonFuns.PromptMessage(_langs[ResolveString(10564)] + ResolveString(3128) + _langs[ResolveString(10386)] + user.username + _langs[ResolveString(10392)], 0, System.Windows.Forms.MessageBoxButtons.OKCancel);
            // -1 means "keep the current page"; the pager's record count is recomputed so it
            // includes the new user.
            refreshUserList(-1);
            #endregion
        }

        #endregion

        #region btnRefresh_Click

        /// <summary>
        /// 刷新按钮单击事件
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void btnRefresh_Click(object sender, EventArgs e)
        {
            refreshUserList();
        }

        #endregion

        #endregion

        #region Methods

        #region 资源字符串

        /// <summary>
        /// 获取资源字符串
        /// </summary>
        /// <param name="id">字符串编号</param>
        /// <returns></returns>
        private static string ResolveString(int id)
        {
            // All display text, column names and patterns come from this numeric lookup; the
            // numbers have no meaning within this form.
            return ResourceStrings.Bootstrap.L3hoFlcqP6(id);
        }

        #endregion

        #region  初始化UI
        /// <summary>
        /// 初始化用户界面
        /// <para>添加列</para>
        /// </summary>
        private void initUI()
        {
            // The columns are created in code, not in the designer. Only the column with Name
            // ResolveString(10240) has no DataPropertyName; it is filled in
            // dgvUser_DataBindingComplete.
            DataGridViewColumn[] arrayColumns =
            {
                new DataGridViewTextBoxColumn() { Name = ResolveString(7890), DataPropertyName = ResolveString(3572), Visible = false},
                new DataGridViewTextBoxColumn() { Name = ResolveString(8074), HeaderText = ResolveString(10576), DataPropertyName = ResolveString(8104)},
                new DataGridViewTextBoxColumn() { Name = ResolveString(10586), HeaderText = ResolveString(10606), DataPropertyName = ResolveString(10618), Visible = false},
                new DataGridViewTextBoxColumn() { Name = ResolveString(10240), HeaderText = ResolveString(10638)},
                new DataGridViewTextBoxColumn() { Name = ResolveString(10646), HeaderText = ResolveString(10666), DataPropertyName = ResolveString(10678)}
            };
            dgvUser.Columns.AddRange(arrayColumns);
            dgvUser.ColumnHeadersDefaultCellStyle.Alignment = DataGridViewContentAlignment.MiddleCenter;
            // Runs after InitializeComponent, so this selection color replaces the one set on the
            // designer's default cell style.
            dgvUser.DefaultCellStyle.SelectionBackColor = Color.FromArgb(0, 255, 0);
            dgvUser.AlternateRowColor = true;
            dgvUser.ColumnHeadersDefaultCellStyle.Font = new Font(ResolveString(4368), 12F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(134)));
        }
        #endregion

        #region initData

        /// <summary>
        /// 初始化数据
        /// </summary>
        private void initData()
        {
            // Loads the pager's current page using the default argument.
            refreshUserList();
        }

        #endregion

        #region 检查用户输入的密码
        /// <summary>
        /// 检查用户输入的密码
        /// </summary>
        /// <returns>错误信息，检查通过时为空</returns>
        private string checkPassword()
        {
            // Validation is needed only when the user name box is empty or the password differs
            // from the loaded hash; for an existing user whose password box is untouched this
            // returns empty at once.
            var bIsChangedPwd = string.IsNullOrEmpty(txtUserName.Text.Trim()) || (_oldPassword != txtPassword.Text.Trim());
            if (bIsChangedPwd == false)
            {
                return string.Empty;
            }

            var bIsEmpty = string.IsNullOrEmpty(txtPassword.Text.Trim());
            if (bIsEmpty == true)
            {
                return ResolveString(10698);
            }

            // Same 6 to 16 range as user names, measured after trimming.
            var bIsLengthError = (txtPassword.Text.Trim().Length < 6) || (txtPassword.Text.Trim().Length > 16);
            if (bIsLengthError == true)
            {
                return ResolveString(10714);
            }

            var bIsMatch = System.Text.RegularExpressions.Regex.Match(txtPassword.Text.Trim(), ResolveString(10488)).Success;
            if (bIsMatch == false)
            {
                return ResolveString(10744);
            }
            // An empty string means the check passed; every caller treats any non-empty result as
            // the message to show.
            return string.Empty;
        }
        #endregion

        #region 根据查询条件刷新用户列表

        /// <summary>
        /// 根据查询条件刷新用户列表
        /// </summary>
        /// <param name="pageIndex">指定页号。小于等于0时刷新当前页</param>
        private void refreshUserList(int pageIndex = -1)
        {
            var pageSize = fennemexPage.PageSize;

            // Any value of 0 or less keeps the pager's current page; a positive value is written
            // back to the pager first, so it and the query agree.
            var isRefreshCurPage = pageIndex <= 0;
            if (isRefreshCurPage == true)
            {
                pageIndex = fennemexPage.PageIndex;
            }
            else
            {
                fennemexPage.PageIndex = pageIndex;
            }

            // All matching users are loaded into memory first; paging is then applied to the list,
            // not in the query.
            var userList = (from u in _MyEntities.User
                            where u.enabled == (int?)1 && (u.sign == (int?)2 || u.username == user.Loginer.username)
                            select u).ToList();

            // 显示记录数
            fennemexPage.RecordCount = userList.Count;

            // Pages are 1-based: with pageSize 20 and pageIndex 3 this skips 40 and takes 20,
            // giving records 41 to 60; a page past the end yields an empty grid.
            var filter = userList.Skip<user>(pageSize * (pageIndex - 1)).Take<user>(pageSize).ToList();

            // 绑定
            dgvUser.DataSource = new BindingList<user>(filter);

            // 调整列宽
            dgvUser.ResizeColumnWidth(new List<int>() {
                0,
                1,
                0,
                1,
                2
            });
        }
        #endregion

        #region 释放资源
        /// <summary>
        /// 释放资源
        /// </summary>
        /// <param name="disposing"></param>
        protected override void Dispose(bool disposing)
        {
            // Disposes the designer container, which owns the RoundButtons created with it;
            // base.Dispose runs exactly once on either path.
            var hasResource = disposing && components != null;
            if (hasResource)
            {
                components.Dispose();
                base.Dispose(disposing);
                return;
            }
            base.Dispose(disposing);
        }
        #endregion

        #endregion

        #region Code generated by Windows Form Designer

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            components = new System.ComponentModel.Container();
            DataGridViewCellStyle dataGridViewCellStyle = new DataGridViewCellStyle();
            DataGridViewCellStyle cellStyle = new DataGridViewCellStyle();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(UserManagement));
            tableLayoutPanel1 = new System.Windows.Forms.TableLayoutPanel();
            picSign = new System.Windows.Forms.PictureBox();
            label3 = new System.Windows.Forms.Label();
            labUserName = new System.Windows.Forms.Label();
            txtUserName = new Fennemex.Component.Controls.TextBoxEx();
            label1 = new System.Windows.Forms.Label();
            labPassword = new System.Windows.Forms.Label();
            label2 = new System.Windows.Forms.Label();
            txtPassword = new Fennemex.Component.Controls.TextBoxEx();
            labRealName = new System.Windows.Forms.Label();
            txtRealName = new Fennemex.Component.Controls.TextBoxEx();
            dgvUser = new Fennemex.Component.Controls.DataGridViewEx();
            tableLayoutPanel2 = new System.Windows.Forms.TableLayoutPanel();
            btnModify = new Fennemex.Component.Controls.RoundButton(components);
            btnDelete = new Fennemex.Component.Controls.RoundButton(components);
            btnRefresh = new Fennemex.Component.Controls.RoundButton(components);
            btnRegister = new Fennemex.Component.Controls.RoundButton(components);
            tableLayoutPanel3 = new System.Windows.Forms.TableLayoutPanel();
            btnSignDel = new Fennemex.Component.Controls.RoundButton(components);
            btnBrowse = new Fennemex.Component.Controls.RoundButton(components);
            fennemexPage = new Fennemex.Component.FennemexPage();
            tableLayoutPanel1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(picSign)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(dgvUser)).BeginInit();
            tableLayoutPanel2.SuspendLayout();
            tableLayoutPanel3.SuspendLayout();
            SuspendLayout();
            // 
            // tableLayoutPanel1
            // 
            tableLayoutPanel1.AutoSize = true;
            tableLayoutPanel1.ColumnCount = 10;
            tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 40F));
            tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 180F));
            tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
            tableLayoutPanel1.Controls.Add(picSign, 2, 1);
            tableLayoutPanel1.Controls.Add(label3, 1, 1);
            tableLayoutPanel1.Controls.Add(labUserName, 1, 0);
            tableLayoutPanel1.Controls.Add(txtUserName, 2, 0);
            tableLayoutPanel1.Controls.Add(label1, 3, 0);
            tableLayoutPanel1.Controls.Add(labPassword, 4, 0);
            tableLayoutPanel1.Controls.Add(label2, 6, 0);
            tableLayoutPanel1.Controls.Add(txtPassword, 5, 0);
            tableLayoutPanel1.Controls.Add(labRealName, 7, 0);
            tableLayoutPanel1.Controls.Add(txtRealName, 8, 0);
            tableLayoutPanel1.Controls.Add(dgvUser, 0, 2);
            tableLayoutPanel1.Controls.Add(tableLayoutPanel2, 4, 1);
            tableLayoutPanel1.Controls.Add(tableLayoutPanel3, 3, 1);
            tableLayoutPanel1.Dock = DockStyle.Fill;
            tableLayoutPanel1.Location = new Point(1, 10);
            tableLayoutPanel1.Name = ResolveString(1634);
            tableLayoutPanel1.RowCount = 3;
            tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 38F));
            tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 77F));
            tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
            tableLayoutPanel1.Size = new Size(947, 464);
            tableLayoutPanel1.TabIndex = 0;
            // 
            // picSign
            // 
            picSign.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left;
            picSign.BackColor = System.Drawing.SystemColors.Control;
            picSign.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            picSign.Location = new Point(107, 41);
            picSign.Name = ResolveString(10770);
            picSign.Size = new Size(166, 71);
            picSign.SizeMode = PictureBoxSizeMode.Zoom;
            picSign.TabIndex = 30;
            picSign.TabStop = false;
            // 
            // label3
            // 
            label3.Anchor = System.Windows.Forms.AnchorStyles.Right;
            label3.AutoSize = true;
            label3.Font = new Font(ResolveString(4368), 12F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(134)));
            label3.Location = new Point(59, 66);
            label3.Name = ResolveString(5932);
            label3.Size = new Size(42, 21);
            label3.TabIndex = 15;
            label3.Text = ResolveString(10788);
            // 
            // labUserName
            // 
            labUserName.Anchor = System.Windows.Forms.AnchorStyles.Right;
            labUserName.AutoSize = true;
            labUserName.Font = new Font(ResolveString(4368), 12F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(134)));
            labUserName.Location = new Point(43, 8);
            labUserName.Name = ResolveString(1752);
            labUserName.Size = new Size(58, 21);
            labUserName.TabIndex = 0;
            labUserName.Text = ResolveString(10576);
            // 
            // txtUserName
            // 
            txtUserName.AlphaBackColor = Color.Empty;
            txtUserName.Anchor = System.Windows.Forms.AnchorStyles.Left;
            txtUserName.AutoCompleteDataSource = (List<ListBoxItem>)null;
            txtUserName.DropdownPosition = new Point(0, 21);
            txtUserName.Font = new Font(ResolveString(4368), 12F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(134)));
            txtUserName.Location = new Point(107, 4);
            txtUserName.Name = ResolveString(10796);
            txtUserName.PlaceHolderStr = null;
            txtUserName.RoundStyle = Fennemex.Component.RoundStyle.All;
            txtUserName.Size = new Size(166, 29);
            txtUserName.TabIndex = 1;
            // 
            // label1
            // 
            label1.Anchor = System.Windows.Forms.AnchorStyles.Left;
            label1.AutoSize = true;
            label1.ForeColor = Color.Red;
            label1.Location = new Point(276, 8);
            label1.Margin = new Padding(0, 0, 3, 0);
            label1.Name = ResolveString(5906);
            label1.Size = new Size(17, 21);
            label1.TabIndex = 2;
            label1.Text = ResolveString(6250);
            // 
            // labPassword
            // 
            labPassword.Anchor = System.Windows.Forms.AnchorStyles.Right;
            labPassword.AutoSize = true;
            labPassword.Font = new Font(ResolveString(4368), 12F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(134)));
            labPassword.Location = new Point(318, 8);
            labPassword.Margin = new Padding(10, 0, 3, 0);
            labPassword.Name = ResolveString(1778);
            labPassword.Size = new Size(42, 21);
            labPassword.TabIndex = 3;
            labPassword.Text = ResolveString(10638);
            // 
            // label2
            // 
            label2.Anchor = System.Windows.Forms.AnchorStyles.Left;
            label2.AutoSize = true;
            label2.ForeColor = Color.Red;
            label2.Location = new Point(535, 8);
            label2.Margin = new Padding(0, 0, 3, 0);
            label2.Name = ResolveString(6436);
            label2.Size = new Size(17, 21);
            label2.TabIndex = 4;
            label2.Text = ResolveString(6250);
            // 
            // txtPassword
            // 
            txtPassword.AlphaBackColor = Color.Empty;
            txtPassword.Anchor = System.Windows.Forms.AnchorStyles.Left;
            txtPassword.AutoCompleteDataSource = (List<ListBoxItem>)null;
            txtPassword.DropdownPosition = new Point(0, 21);
            txtPassword.Font = new Font(ResolveString(4368), 12F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(134)));
            txtPassword.Location = new Point(366, 4);
            txtPassword.Name = ResolveString(10822);
            txtPassword.PasswordChar = '●';
            txtPassword.PlaceHolderStr = null;
            txtPassword.RoundStyle = Fennemex.Component.RoundStyle.All;
            txtPassword.Size = new Size(166, 29);
            txtPassword.TabIndex = 5;
            // 
            // labRealName
            // 
            labRealName.Anchor = System.Windows.Forms.AnchorStyles.Right;
            labRealName.AutoSize = true;
            labRealName.Font = new Font(ResolveString(4368), 12F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(134)));
            labRealName.Location = new Point(565, 8);
            labRealName.Margin = new Padding(10, 0, 3, 0);
            labRealName.Name = ResolveString(10848);
            labRealName.Size = new Size(74, 21);
            labRealName.TabIndex = 7;
            labRealName.Text = ResolveString(10666);
            // 
            // txtRealName
            // 
            txtRealName.AlphaBackColor = Color.Empty;
            txtRealName.Anchor = System.Windows.Forms.AnchorStyles.Left;
            txtRealName.AutoCompleteDataSource = (List<ListBoxItem>)null;
            txtRealName.DropdownPosition = new Point(0, 21);
            txtRealName.Font = new Font(ResolveString(4368), 12F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(134)));
            txtRealName.Location = new Point(645, 4);
            txtRealName.MaxLength = 64;
            txtRealName.Name = ResolveString(10874);
            txtRealName.PlaceHolderStr = null;
            txtRealName.RoundStyle = Fennemex.Component.RoundStyle.All;
            txtRealName.Size = new Size(150, 29);
            txtRealName.TabIndex = 6;
            // 
            // dgvUser
            // 
            dgvUser.ActionColumnHeaderText = null;
            dgvUser.ActionColumnWidth = 0;
            dgvUser.AllowUserToAddRows = false;
            dgvUser.AllowUserToDeleteRows = false;
            dgvUser.AllowUserToResizeRows = false;
            dgvUser.BackgroundColor = Color.White;
            dataGridViewCellStyle.Alignment = DataGridViewContentAlignment.MiddleCenter;
            dataGridViewCellStyle.BackColor = Color.FromArgb(30, 60, 90);
            dataGridViewCellStyle.Font = new Font(ResolveString(4368), 12F);
            dataGridViewCellStyle.ForeColor = Color.White;
            dataGridViewCellStyle.SelectionBackColor = SystemColors.Highlight;
            dataGridViewCellStyle.SelectionForeColor = SystemColors.HighlightText;
            dataGridViewCellStyle.WrapMode = DataGridViewTriState.True;
            dgvUser.ColumnHeadersDefaultCellStyle = dataGridViewCellStyle;
            dgvUser.ColumnHeadersHeightSizeMode = DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            tableLayoutPanel1.SetColumnSpan(dgvUser, 10);
            dgvUser.CustomDateTimeFormat = null;
            cellStyle.Alignment = DataGridViewContentAlignment.MiddleLeft;
            cellStyle.BackColor = Color.White;
            cellStyle.Font = new Font(ResolveString(4368), 12F);
            cellStyle.ForeColor = SystemColors.ControlText;
            cellStyle.SelectionBackColor = Color.FromArgb(0, 215, 0);
            cellStyle.SelectionForeColor = SystemColors.ControlText;
            cellStyle.WrapMode = DataGridViewTriState.False;
            dgvUser.DefaultCellStyle = cellStyle;
            dgvUser.Dock = DockStyle.Fill;
            dgvUser.EnableHeadersVisualStyles = false;
            dgvUser.GridColor = SystemColors.GradientActiveCaption;
            dgvUser.Location = new Point(3, 118);
            dgvUser.MergeColumnNames = (List<string>)resources.GetObject(ResolveString(10900));
            dgvUser.MultiSelect = false;
            dgvUser.Name = ResolveString(10952);
            dgvUser.ReadOnly = true;
            dgvUser.RowHeadersVisible = false;
            dgvUser.RowTemplate.Height = 30;
            dgvUser.SelectionMode = DataGridViewSelectionMode.FullRowSelect;
            dgvUser.Size = new Size(941, 343);
            dgvUser.SpanColumnHeaderBackColor = Color.Empty;
            dgvUser.TabIndex = 12;
            dgvUser.DataBindingComplete += new System.Windows.Forms.DataGridViewBindingCompleteEventHandler(dgvUser_DataBindingComplete);
            dgvUser.SelectionChanged += new System.EventHandler(dgvUser_SelectionChanged);
            dgvUser.MouseDown += new System.Windows.Forms.MouseEventHandler(dgvUser_MouseDown);
            // 
            // tableLayoutPanel2
            // 
            tableLayoutPanel2.AutoSize = true;
            tableLayoutPanel2.ColumnCount = 4;
            tableLayoutPanel1.SetColumnSpan(tableLayoutPanel2, 6);
            tableLayoutPanel2.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 25F));
            tableLayoutPanel2.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 25F));
            tableLayoutPanel2.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 25F));
            tableLayoutPanel2.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 25F));
            tableLayoutPanel2.Controls.Add(btnModify, 1, 0);
            tableLayoutPanel2.Controls.Add(btnDelete, 2, 0);
            tableLayoutPanel2.Controls.Add(btnRefresh, 3, 0);
            tableLayoutPanel2.Controls.Add(btnRegister, 0, 0);
            tableLayoutPanel2.Dock = DockStyle.Right;
            tableLayoutPanel2.Location = new Point(539, 38);
            tableLayoutPanel2.Margin = new Padding(0);
            tableLayoutPanel2.Name = ResolveString(1714);
            tableLayoutPanel2.RowCount = 1;
            tableLayoutPanel2.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
            tableLayoutPanel2.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 77F));
            tableLayoutPanel2.Size = new Size(408, 77);
            tableLayoutPanel2.TabIndex = 14;
            // 
            // btnModify
            // 
            btnModify.Anchor = System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
            btnModify.BackColor = Color.Black;
            btnModify.BaseColor = Color.FromArgb(30, 60, 90);
            btnModify.DataFlag = null;
            btnModify.Font = new Font(ResolveString(4368), 10.5F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(134)));
            btnModify.IsHighlight = true;
            btnModify.Location = new Point(105, 48);
            btnModify.Name = ResolveString(10970);
            btnModify.RoundStyle = Fennemex.Component.RoundStyle.All;
            btnModify.Size = new Size(96, 26);
            btnModify.TabIndex = 10;
            btnModify.Text = ResolveString(10992);
            btnModify.UseVisualStyleBackColor = false;
            btnModify.Click += new System.EventHandler(btnModify_Click);
            // 
            // btnDelete
            // 
            btnDelete.Anchor = System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
            btnDelete.BackColor = Color.Black;
            btnDelete.BaseColor = Color.FromArgb(30, 60, 90);
            btnDelete.DataFlag = null;
            btnDelete.Font = new Font(ResolveString(4368), 10.5F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(134)));
            btnDelete.IsHighlight = true;
            btnDelete.Location = new Point(207, 48);
            btnDelete.Name = ResolveString(5536);
            btnDelete.RoundStyle = Fennemex.Component.RoundStyle.All;
            btnDelete.Size = new Size(96, 26);
            btnDelete.TabIndex = 9;
            btnDelete.Text = ResolveString(5182);
            btnDelete.UseVisualStyleBackColor = false;
            btnDelete.Click += new System.EventHandler(btnDelete_Click);
            // 
            // btnRefresh
            // 
            btnRefresh.Anchor = System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
            btnRefresh.BackColor = Color.Black;
            btnRefresh.BaseColor = Color.FromArgb(30, 60, 90);
            btnRefresh.DataFlag = null;
            btnRefresh.Font = new Font(ResolveString(4368), 10.5F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(134)));
            btnRefresh.IsHighlight = true;
            btnRefresh.Location = new Point(309, 48);
            btnRefresh.Name = ResolveString(3484);
            btnRefresh.RoundStyle = Fennemex.Component.RoundStyle.All;
            btnRefresh.Size = new Size(96, 26);
            btnRefresh.TabIndex = 8;
            btnRefresh.Text = ResolveString(5428);
            btnRefresh.UseVisualStyleBackColor = false;
            btnRefresh.Click += new System.EventHandler(btnRefresh_Click);
            // 
            // btnRegister
            // 
            btnRegister.Anchor = System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
            btnRegister.BackColor = Color.Black;
            btnRegister.BaseColor = Color.FromArgb(30, 60, 90);
            btnRegister.DataFlag = null;
            btnRegister.Font = new Font(ResolveString(4368), 10.5F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(134)));
            btnRegister.IsHighlight = true;
            btnRegister.Location = new Point(3, 48);
            btnRegister.Name = ResolveString(11000);
            btnRegister.RoundStyle = Fennemex.Component.RoundStyle.All;
            btnRegister.Size = new Size(96, 26);
            btnRegister.TabIndex = 11;
            btnRegister.Text = ResolveString(5796);
            btnRegister.UseVisualStyleBackColor = false;
            btnRegister.Click += new System.EventHandler(btnRegister_Click);
            // 
            // tableLayoutPanel3
            // 
            tableLayoutPanel3.AutoSize = true;
            tableLayoutPanel3.ColumnCount = 1;
            tableLayoutPanel3.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 50F));
            tableLayoutPanel3.Controls.Add(btnSignDel, 0, 1);
            tableLayoutPanel3.Controls.Add(btnBrowse, 0, 0);
            tableLayoutPanel3.Dock = DockStyle.Fill;
            tableLayoutPanel3.Location = new Point(276, 38);
            tableLayoutPanel3.Margin = new Padding(0);
            tableLayoutPanel3.Name = ResolveString(1856);
            tableLayoutPanel3.RowCount = 2;
            tableLayoutPanel3.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 50F));
            tableLayoutPanel3.RowStyles.Add(new System.Windows.Forms.RowStyle());
            tableLayoutPanel3.Size = new Size(32, 77);
            tableLayoutPanel3.TabIndex = 32;
            // 
            // btnSignDel
            // 
            btnSignDel.Anchor = System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left;
            btnSignDel.BackColor = System.Drawing.Color.FromArgb(11, 113, 191);
            btnSignDel.BaseColor = System.Drawing.Color.FromArgb(30, 60, 90);
            btnSignDel.DataFlag = null;
            btnSignDel.ForeColor = Color.White;
            btnSignDel.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            btnSignDel.IsHighlight = true;
            btnSignDel.Location = new Point(0, 52);
            btnSignDel.Margin = new Padding(0, 3, 10, 3);
            btnSignDel.Name = ResolveString(11026);
            btnSignDel.RoundStyle = Fennemex.Component.RoundStyle.All;
            btnSignDel.Size = new Size(22, 22);
            btnSignDel.TabIndex = 32;
            btnSignDel.Text = ResolveString(8992);
            btnSignDel.UseVisualStyleBackColor = false;
            btnSignDel.Click += new System.EventHandler(btnSignDel_Click);
            // 
            // btnBrowse
            // 
            btnBrowse.Anchor = System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left;
            btnBrowse.BackColor = System.Drawing.Color.FromArgb(11, 113, 191);
            btnBrowse.BaseColor = System.Drawing.Color.FromArgb(30, 60, 90);
            btnBrowse.DataFlag = null;
            btnBrowse.ForeColor = Color.White;
            btnBrowse.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            btnBrowse.IsHighlight = true;
            btnBrowse.Location = new Point(0, 27);
            btnBrowse.Margin = new Padding(0, 3, 10, 0);
            btnBrowse.Name = ResolveString(5490);
            btnBrowse.RoundStyle = Fennemex.Component.RoundStyle.All;
            btnBrowse.Size = new Size(22, 22);
            btnBrowse.TabIndex = 31;
            btnBrowse.Text = ResolveString(9028);
            btnBrowse.UseVisualStyleBackColor = false;
            btnBrowse.Click += new System.EventHandler(btnBrowse_Click);
            // 
            // fennemexPage
            // 
            fennemexPage.BackColor = Color.FromArgb(11, 113, 191);
            fennemexPage.Dock = DockStyle.Bottom;
            fennemexPage.Font = new Font(ResolveString(4368), 10.5F);
            fennemexPage.Langs = null;
            fennemexPage.Location = new Point(1, 474);
            fennemexPage.Name = ResolveString(4448);
            fennemexPage.OriginalData = null;
            fennemexPage.RecordCount = 0;
            fennemexPage.Size = new Size(947, 34);
            fennemexPage.TabIndex = 13;
            // 
            // UserManagement
            // 
            AutoScaleMode = AutoScaleMode.None;
            BackColor = Color.FromArgb(11, 113, 191);
            ClientSize = new Size(949, 509);
            Controls.Add(tableLayoutPanel1);
            Controls.Add(fennemexPage);
            DoubleBuffered = true;
            FormBorderStyle = FormBorderStyle.FixedSingle;
            Icon = (Icon)resources.GetObject(ResolveString(5700));
            MaximizeBox = false;
            Name = ResolveString(11050);
            Padding = new Padding(1, 10, 1, 1);
            StartPosition = FormStartPosition.CenterScreen;
            Text = ResolveString(10228);
            FormClosing += new System.Windows.Forms.FormClosingEventHandler(UserManagement_FormClosing);
            Load += new System.EventHandler(UserManagement_Load);
            tableLayoutPanel1.ResumeLayout(false);
            tableLayoutPanel1.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(picSign)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(dgvUser)).EndInit();
            tableLayoutPanel2.ResumeLayout(false);
            tableLayoutPanel3.ResumeLayout(false);
            ResumeLayout(false);
            PerformLayout();
        }

        /// <summary>
        /// Created in InitializeComponent and passed to each RoundButton constructor; Dispose
        /// releases it together with the form.
        /// </summary>
        private System.ComponentModel.IContainer components = null;
        private System.Windows.Forms.TableLayoutPanel tableLayoutPanel1;
        private System.Windows.Forms.Label labUserName;
        private TextBoxEx txtUserName;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.Label labPassword;
        private System.Windows.Forms.Label label2;
        private TextBoxEx txtPassword;
        private TextBoxEx txtRealName;
        private System.Windows.Forms.Label labRealName;
        private RoundButton btnRefresh;
        private RoundButton btnDelete;
        private RoundButton btnModify;
        private RoundButton btnRegister;
        private DataGridViewEx dgvUser;
        private FennemexPage fennemexPage;
        private System.Windows.Forms.TableLayoutPanel tableLayoutPanel2;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.PictureBox picSign;
        private RoundButton btnBrowse;
        private System.Windows.Forms.TableLayoutPanel tableLayoutPanel3;
        private RoundButton btnSignDel;

        #endregion
    }

}
