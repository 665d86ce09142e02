/*
 * Helper methods for the settings form. One method reads operation log entries between the two
 * date pickers, joins them to users, and returns them newest first. Another sets the isEnable flag
 * of a named AdvanceFeature. The rest format a Color as hex and release designer components. Both
 * data helpers share the _MyEntities context.
 */
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using System;
using Workstation.Base;
using Newtonsoft.Json;
using System.Drawing.Drawing2D;
using Fennemex.DAL;
using Fennemex.Common;

using System.Security.Cryptography;
using Microsoft.Win32;
using static System.Windows.Forms.VisualStyles.VisualStyleElement.ListView;
using Microsoft.EntityFrameworkCore;

namespace Workstation.Core.FuncForm
{
    /// <summary>
    /// 软件全局设置窗体
    /// </summary>
    public partial class SoftwareSettings : BaseForm
    {
        /// <summary>
        /// 导出日志
        /// </summary>
        private List<DisplayLog> exportLogQuery()
        {

            // The start is pinned to midnight and the end to 23:59:59, so the whole end day is
            // included. For example, the same day in both pickers covers 00:00:00 through 23:59:59
            // of that day.
            var dtStart = Convert.ToDateTime(dtpStart.Value.ToString("yyyy-MM-dd") + " 00:00:00");
            var dtEnd = Convert.ToDateTime(dtpEnd.Value.ToString("yyyy-MM-dd") + " 23:59:59");


            List<DisplayLog> logs = new List<DisplayLog> { };

            // Only the date parts are compared. If the start is later than the end, an error is
            // shown and the empty list is returned without querying.
            if (DateTime.Compare(dtStart.Date, dtEnd.Date) > 0)
            {
                CommonFuns.PromptError(this, "请选择正确的日期", "", true);
                return logs;
            }

            var queryLog =
                _MyEntities.log.Where(p => (p.operate_date.Value >= dtStart && p.operate_date.Value <= dtEnd));


            // This is an inner join, so any log whose userId matches no User.username is left out
            // of the result.
            var joinLogAndUser =
                   from p in queryLog
                   join u in _MyEntities.User on p.userId equals u.username
                   select new { p, u };

            // The query runs only at ToList below.
            var logsEx =
                from q in joinLogAndUser.OrderByDescending(p => p.p.operate_date)
                select new DisplayLog()
                {
                    id = q.p.id,
                    title = q.p.title,
                    operate_date = q.p.operate_date,
                    userId = q.p.userId,
                    userName = q.u.username,
                    type = q.p.type,
                    parameters = q.p.parameters
                };
            logs = logsEx.ToList();
            return logs;
        }

        //更新AdvanceFeature
        private void updateAdvaceFeature(string name, int isEnable)
        {
            // If no feature has this name, nothing is changed or saved.
            var query = _MyEntities.AdvanceFeature.Where(p => p.name == name).FirstOrDefault();
            if (query != null)
            {
                query.isEnable = isEnable;
                // SaveChanges on the shared context also commits any other pending changes.
                _MyEntities.SaveChanges();
            }
            return;
        }
        private string colorToHex(Color color)
        {
            // X2 gives two uppercase hex digits for each channel, and alpha is dropped. For
            // example, R=255, G=0, B=128 gives "#FF0080".
            string colorStr = "#" + color.R.ToString("X2") + color.G.ToString("X2") + color.B.ToString("X2");
            return colorStr;
        }

        #region 释放资源
        /// <summary>
        /// 清理所有正在使用的资源。
        /// </summary>
        /// <param name="disposing">如果应释放托管资源，为 true；否则为 false。</param>
        protected override void Dispose(bool disposing)
        {
            // components is null when the designer created no components.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }
        #endregion
    }
}
