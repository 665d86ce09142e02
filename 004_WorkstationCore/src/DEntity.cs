/*
 * Holds one examination read from a transfer file: a report and its diagnosis, each subclassing
 * its database entity. The two methods turn them into fresh entity objects ready to insert, with
 * the diagnosis pointed at a given report id.
 */
using Fennemex.DAL;
using Fennemex.Utilities;

namespace Workstation.Core
{
    /// <summary>
    /// 数据转移文件中的一条检查（XML）：报告与诊断
    /// </summary>
    public class DEntity
    {
        public DReport report { get; set; }
        public DDiagnosis diagnosis { get; set; }

        public class DReport : ecgreport
        {
            /// <summary>
            /// 转为新的报告记录（id 由数据库分配）
            /// </summary>
            public ecgreport Sample2Report()
            {
                var rpt = new ecgreport();
                PubFuns.CopyPropertyValues(this, rpt);
                // Set after the copy so any id carried over from the file is replaced.
                rpt.id = 0;
                return rpt;
            }
        }

        public class DDiagnosis : ecgdiagnosis
        {
            /// <summary>
            /// 转为属于报告 rid 的诊断记录
            /// </summary>
            public ecgdiagnosis Sample2Diagnosis(long rid)
            {
                var diag = new ecgdiagnosis();
                PubFuns.CopyPropertyValues(this, diag);
                diag.id = 0;
                diag.recordId = rid;
                return diag;
            }
        }
    }
}
