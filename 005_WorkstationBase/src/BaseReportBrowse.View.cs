/*
 * Puts a result string into the report browse dialog's result text box, as part of the partial
 * BaseReportBrowse class.
 */
using System.Windows.Forms;

using Fennemex.Common;
using Fennemex.Utilities;
using Fennemex.DAL;
using Fennemex.Component.Controls;
using Workstation.Base.ecg_algorithm;
using static Workstation.Base.ecg_algorithm.ECG_diagnose;

using iTextSharp.text;
using iTextSharp.text.pdf;
using Newtonsoft.Json;

namespace Workstation.Base
{
    /// <summary>
    /// 报告查看控件
    /// </summary>
    public partial class BaseReportBrowse : BaseDialogForm
    {
        /// <summary>
        /// 打印结果
        /// </summary>
        void View(string res)
        {
            // Setting Text replaces the box's whole content, so each call overwrites the previous
            // result instead of appending to it.
            this.txtResult.Text = res;
        }
    } 
}
