/*
 * Row shape for the log grid and log export: one operation log entry with its user, type and
 * optional operation date.
 */
using System;

namespace Workstation.Core.FuncForm
{
    /// <summary>
    /// 日志列表显示行（日志查看、日志导出）
    /// </summary>
    public class DisplayLog
    {
        public long id { get; set; }
        public string title { get; set; }
        public string parameters { get; set; }
        public DateTime? operate_date { get; set; }
        public string userId { get; set; }
        public string userName { get; set; }
        public string type { get; set; }
    }
}
