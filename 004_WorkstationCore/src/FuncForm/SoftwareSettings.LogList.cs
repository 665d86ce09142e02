/*
 * Fetches one page of operation log entries dated within the chosen day range, joined with users,
 * and binds it to the log grid. The pager control holds the current page index and page size, and
 * it receives the total match count before the page is sliced.
 */
using System;
using System.Collections.Generic;
using System.Drawing.Printing;
using System.Linq;
using System.Windows.Forms;
using System.Timers;
using System.Collections.Concurrent;
using Fennemex.Common;
using Fennemex.DAL;

using Ecg.Report;

using Workstation.Base;
using System.Linq.Expressions;

namespace Workstation.Core.FuncForm
{
    public partial class SoftwareSettings : BaseForm
    {
        // 刷新日志列表
        private  void refreshLogList(int pageIndex = -1)
        {
            // A value of zero or below reloads the pager's current page; a positive value also
            // moves the pager to that page.
            if (pageIndex <= 0)
                pageIndex = this.fennemexPage.PageIndex;
            else
                fennemexPage.PageIndex = pageIndex;
            // Widens the picked dates to whole days, from midnight to 23:59:59.
            var condition = new
            {
                dtStart = DateTime.Parse(dtpStart.Value.ToString("yyyy-MM-dd 00:00:00")),
                dtEnd = DateTime.Parse(dtpEnd.Value.ToString("yyyy-MM-dd 23:59:59"))
            };
            // For example, a start on the 5th and an end on the 3rd give 2, which is rejected; the
            // same day gives 0 and is allowed.
            var ex = (condition.dtStart.Date - condition.dtEnd.Date).Days; //start time end time
            var flag = ex > 0;
            if (flag)
            {
                Fennemex.Common.CommonFuns.PromptError(this, "日期范围不正确", "", true);
                return;
            }
            System.Linq.IQueryable<Fennemex.DAL.log> query = from log in _MyEntities.log
                                                            let dt = log.operate_date.Value
                                                            where dt >= condition.dtStart
                                                            where dt <= condition.dtEnd
                                                            select log;
            // The inner join drops any log whose userId matches no username.
            var list = from p in query
                       join u in _MyEntities.User on p.userId equals u.username
                       orderby p.operate_date descending
                       select new DisplayLog
                       {
                           id = p.id,
                           title = p.title,
                           parameters = p.parameters,
                           operate_date = p.operate_date,
                           userId = p.userId,
                           userName = u.username,
                           type = p.type
                       };

            // The count runs over the full filtered join, so the pager reflects every match and
            // not just this page.
            fennemexPage.RecordCount = list.Count();
            // With a page size of 20, page 3 skips 40 rows and takes rows 41 to 60.
            var sublist = list.Skip(this.fennemexPage.PageSize * (pageIndex - 1)).Take(this.fennemexPage.PageSize).ToList();
            dgvLog.DataSource = new System.ComponentModel.BindingList<DisplayLog>(sublist);
            // Column sizing runs after the new data source is set, so it applies to the freshly
            // bound rows.
            dgvLog.ResizeColumnWidth(new List<int>() { 0, 3, 6, 3, 0, 2, 2 });
        }
    }
}
