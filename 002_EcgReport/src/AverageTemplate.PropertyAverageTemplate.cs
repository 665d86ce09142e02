/*
 * Holds the average-template measurements as plain strings, grouped for display through
 * System.ComponentModel attributes that property-grid style editors read. Every property shares
 * one Category, so such editors list them under a single heading. All are marked ReadOnly except
 * AmplitudeScaler, which is the only value a user can edit there.
 */
using System.ComponentModel;
using Workstation.Base;

namespace Ecg.Report
{
    public partial class AverageTemplate : BaseDialogForm
    {
        /// <summary>
        /// Nested and private, so only AverageTemplate can create or fill it. Its setters do no
        /// validation or formatting, so each value is stored exactly as given.
        /// </summary>
        private class PropertyAverageTemplate
        {
            /// <summary>
            /// Each backing field serves exactly one property below and stays null until that
            /// property is set.
            /// </summary>
            private string _hR;
            private string _p;
            private string _pR;
            private string _qRS;
            private string _qtqtcRatio;
            private string _pqrstRatio;
            private string _rv5sv1Ratio;
            private string _rv5sv1Plus;
            
            /// <summary>
            /// ReadOnly(true) only stops editing in the display. Code can still assign through the
            /// public setter.
            /// </summary>
            [ReadOnly(true), Category("诊断参数"), DisplayName("HR")]
            public string HR
            {
                get { return this._hR; }
                set { this._hR = value; }
            }
            [ReadOnly(true), Category("诊断参数"), DisplayName("P")]
            public string P
            {
                get { return this._p; }
                set { this._p = value; }
            }
            [ReadOnly(true), Category("诊断参数"), DisplayName("PR")]
            public string PR
            {
                get { return this._pR; }
                set { this._pR = value; }
            }
            [ReadOnly(true), Category("诊断参数"), DisplayName("QRS")]
            public string QRS
            {
                get { return this._qRS; }
                set { this._qRS = value; }
            }
            /// <summary>
            /// DisplayName replaces the member name in the display, so QtqtcRatio appears as
            /// "QT/QTC". Both parts must be combined into this one string before it is assigned.
            /// </summary>
            [ReadOnly(true), Category("诊断参数"), DisplayName("QT/QTC")]
            public string QtqtcRatio
            {
                get { return this._qtqtcRatio; }
                set { this._qtqtcRatio = value; }
            }
            [ReadOnly(true), Category("诊断参数"), DisplayName("P/QRS/T")]
            public string PqrstRatio
            {
                get { return this._pqrstRatio; }
                set { this._pqrstRatio = value; }
            }
            [ReadOnly(true), Category("诊断参数"), DisplayName("RV5/SV1")]
            public string Rv5sv1Ratio
            {
                get { return this._rv5sv1Ratio; }
                set { this._rv5sv1Ratio = value; }
            }
            /// <summary>
            /// This one is the sum, while Rv5sv1Ratio is the "RV5/SV1" pair. Each is a separate
            /// string.
            /// </summary>
            [ReadOnly(true), Category("诊断参数"), DisplayName("RV5+SV1")]
            public string Rv5sv1Plus
            {
                get { return this._rv5sv1Plus; }
                set { this._rv5sv1Plus = value; }
            }
            /// <summary>
            /// RV5/SV1 的幅度系数（修改 RV5/SV1 时用于重算说明）
            /// </summary>
            [Category("诊断参数")]
            public string AmplitudeScaler { get; set; }
            /// <summary>
            /// 按 RV5/SV1 得出的说明文字
            /// </summary>
            [ReadOnly(true), Category("诊断参数")]
            public string InterpretationText { get; set; }
        }
    }
}
