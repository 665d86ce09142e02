/*
 * Each test makes sure the shared test database exists and logs in through user.Login with the
 * password sent as its MD5 hash. Reports left by other tests may be listed too, so assertions look
 * only at rows with the test's own prefix.
 */
using System;
using System.Linq;
using System.Windows.Forms;
using Fennemex.Common;
using Fennemex.DAL;
using Workstation.Base;
using Workstation.Core;
using Xunit;

namespace Workstation.Tests
{
    /// <summary>
    /// Behind the licence check: log in through user.Login, as LoginForm.btnLogin does after its checks,
    /// and open the doctor's main window.
    /// </summary>
    public class CoreTests
    {
        [Fact]
        public void MainWindowListsTheReportsThatAreNotDeleted()
        {
            // A prefix unique to each run keeps these rows apart from others in the shared
            // database.
            string pid = "T" + Guid.NewGuid().ToString("N").Substring(0, 8);
            TestData.EnsureDatabase();
            AppCode.InitializeSystemSettings(true);
            var db = FennemexEntities.Instance;
            // The newest one is deleted and must not be listed.
            for (int i = 0; i < 3; i++)
                db.EcgReport.Add(new ecgreport { pid = pid + i, name = "测试", gender = "M", age = 40, ageUnit = "岁",
                    examinationCategory = 0, examinationItem = 0, examinationTime = "2999-01-01 00:00:0" + i, isDeleted = i / 2 });
            db.SaveChanges();
            Assert.True(user.Login("doctor", ClientKey.GetMD5("123456"), out string err));

            var form = new MainForm();
            form.Show();
            Application.DoEvents();
            var grid = (DataGridView)form.Controls.Find("dgvReport", true).Single();
            var shown = grid.Rows.Cast<DataGridViewRow>().Select(r => ((PropertyReportInfo)r.DataBoundItem).PId).ToList();
            // Newest first, suffix 1 is listed before 0.
            Assert.Equal(new[] { pid + "1", pid + "0" }, shown.Where(id => id.StartsWith(pid)));
            form.Dispose();
        }

        [Fact]
        public void WrongPasswordIsRefused()
        {
            TestData.EnsureDatabase();
            Assert.False(user.Login("doctor", ClientKey.GetMD5("654321"), out string err));
            // The refusal comes back as an error key rather than a message text.
            Assert.Equal("USER_USR_OR_PWD_WRONG", err);
        }
    }
}
