/*
 * Collects patient details for one acquisition in a two-column dialog of labels and editors. The
 * constructor builds the rows and the button bar, and defaults for the two drop-downs are applied
 * on Load. The OK click copies the trimmed inputs into a new ecgreport, which the caller reads
 * from PatientInfo after the dialog returns OK. Cancel leaves PatientInfo null.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using Workstation.Base;
using Fennemex.Common;
using Fennemex.DAL;

namespace Ecg.Sample.FuncForm
{
    /// <summary>
    /// 病人登记：录入本次采集的病人信息（病历号、姓名、性别、年龄），确定后由 PatientInfo 取回。
    /// </summary>
    public class PatientRegister : BaseDialogForm
    {
        private TextBox tbxPid;
        private TextBox tbxName;
        private ComboBox cbxGender;
        private NumericUpDown numAge;
        private ComboBox cbxAgeUnit;

        /// <summary>
        /// 登记的病人信息（确定后有效）
        /// </summary>
        public ecgreport PatientInfo { get; private set; }

        public PatientRegister()
        {
            this.Text = CommonValues.Langs["病人登记"];
            this.ClientSize = new Size(360, 230);
            this.StartPosition = FormStartPosition.CenterParent;

            TableLayoutPanel tlp = new TableLayoutPanel() { Dock = DockStyle.Fill, ColumnCount = 2, RowCount = 6, Padding = new Padding(10) };
            tlp.ColumnStyles.Add(new ColumnStyle(SizeType.Absolute, 110));
            tlp.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 100));

            // The record number defaults to a 14-digit timestamp taken when the dialog is built,
            // formatted with the invariant culture so the digits do not depend on the user's
            // locale.
            tbxPid = new TextBox() { Dock = DockStyle.Fill, Text = DateTime.Now.ToString("yyyyMMddHHmmss", System.Globalization.CultureInfo.InvariantCulture) };
            tbxName = new TextBox() { Dock = DockStyle.Fill };
            cbxGender = new ComboBox() { Dock = DockStyle.Fill, DropDownStyle = ComboBoxStyle.DropDownList };
            // Age is limited to 0–150, and 0 is treated as not entered.
            numAge = new NumericUpDown() { Dock = DockStyle.Fill, Minimum = 0, Maximum = 150 };
            cbxAgeUnit = new ComboBox() { Dock = DockStyle.Fill, DropDownStyle = ComboBoxStyle.DropDownList };
            CommonFuns.InitCommboBoxItems<string>(cbxGender, SysConstants.Genders, false);
            CommonFuns.InitCommboBoxItems<string>(cbxAgeUnit, SysConstants.AgeUnits, false);

            // Rows must be added before the button bar, because addRow derives each row number
            // from how many controls the grid already holds.
            addRow(tlp, "病历号", tbxPid);
            addRow(tlp, "姓名", tbxName);
            addRow(tlp, "性别", cbxGender);
            addRow(tlp, "年龄", numAge);
            addRow(tlp, "年龄单位", cbxAgeUnit);

            // Because the buttons carry a DialogResult, the modal dialog closes on its own;
            // btnOK's Click handler still runs first, so PatientInfo is filled before ShowDialog
            // returns.
            Button btnOK = new Button() { Text = CommonValues.Langs["确定"], DialogResult = DialogResult.OK };
            Button btnCancel = new Button() { Text = CommonValues.Langs["取消"], DialogResult = DialogResult.Cancel };
            btnOK.Click += btnOK_Click;
            // With right-to-left flow, Cancel is added first and sits at the right edge, with OK
            // to its left.
            FlowLayoutPanel buttons = new FlowLayoutPanel() { Dock = DockStyle.Fill, FlowDirection = FlowDirection.RightToLeft };
            buttons.Controls.Add(btnCancel);
            buttons.Controls.Add(btnOK);
            tlp.Controls.Add(buttons, 0, 5);
            tlp.SetColumnSpan(buttons, 2);
            this.Controls.Add(tlp);
            // 绑定在窗体加载后才生效，默认值在加载时设置
            this.Load += delegate { cbxGender.SelectedValue = "null"; cbxAgeUnit.SelectedValue = "Year"; };
            this.AcceptButton = btnOK;
            this.CancelButton = btnCancel;
        }

        private void addRow(TableLayoutPanel tlp, string langKey, Control editor)
        {
            // Each row holds a label and an editor, so there are two controls per row: after four
            // rows the grid holds 8 controls and the fifth row gets index 4.
            int row = tlp.Controls.Count / 2;
            tlp.Controls.Add(new Label() { Text = CommonValues.Langs[langKey], AutoSize = true, Anchor = AnchorStyles.Left }, 0, row);
            tlp.Controls.Add(editor, 1, row);
        }

        private void btnOK_Click(object sender, EventArgs e)
        {
            PatientInfo = new ecgreport()
            {
                pid = tbxPid.Text.Trim(),
                name = tbxName.Text.Trim(),
                gender = Convert.ToString(cbxGender.SelectedValue),
                age = numAge.Value > 0 ? (int?)Convert.ToInt32(numAge.Value) : null,
                ageUnit = Convert.ToString(cbxAgeUnit.SelectedValue)
            };
        }
    }
}
