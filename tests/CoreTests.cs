using System;
using System.Linq;
using System.Windows.Forms;
using Fennemex.Common;
using Fennemex.DAL;
using Workstation.Base;
using Workstation.Core;
using Workstation.Core.FuncForm;
using Xunit;

namespace Workstation.Tests
{
    /// <summary>
    /// Behind the licence check: log in through user.Login and open the window the account's kind
    /// leads to, as LoginForm.btnLogin does after its checks.
    /// </summary>
    public class CoreTests
    {
        private static Form LoginAndOpen(string name, string password)
        {
            TestData.EnsureDatabase();
            AppCode.InitializeSystemSettings(true);
            if (!user.Login(name, ClientKey.GetMD5(password), out string err))
                return null;
            switch (user.Loginer.sign)
            {
                case 0: return new SoftwareSettings();
                case 1: return new UserManagement();
                default: return new MainForm();
            }
        }

        [Theory]
        [InlineData("superadmin", typeof(SoftwareSettings))]
        [InlineData("admin1", typeof(UserManagement))]
        [InlineData("doctor", typeof(MainForm))]
        public void EachAccountOpensItsWindow(string name, Type window)
        {
            string pid = "T" + Guid.NewGuid().ToString("N").Substring(0, 8);
            if (window == typeof(MainForm))
            {
                TestData.EnsureDatabase();
                var db = FennemexEntities.Instance;
                // The newest one is deleted and must not be listed.
                for (int i = 0; i < 3; i++)
                    db.EcgReport.Add(new ecgreport { pid = pid + i, name = "测试", gender = "M", age = 40, ageUnit = "岁",
                        examinationCategory = 0, examinationItem = 0, examinationTime = "2999-01-01 00:00:0" + i, isDeleted = i / 2 });
                db.SaveChanges();
            }

            Form form = LoginAndOpen(name, "123456");
            Assert.IsType(window, form);
            form.Show();
            Application.DoEvents();
            if (form is MainForm)
            {
                var grid = (DataGridView)form.Controls.Find("dgvReport", true).Single();
                var shown = grid.Rows.Cast<DataGridViewRow>().Select(r => ((PropertyReportInfo)r.DataBoundItem).PId).ToList();
                Assert.Equal(new[] { pid + "1", pid + "0" }, shown.Where(id => id.StartsWith(pid)));
            }
            form.Dispose();
        }

        [Fact]
        public void WrongPasswordOpensNoWindow()
        {
            Assert.Null(LoginAndOpen("doctor", "654321"));
        }
    }
}
