/*
 * Works like MeasureEdit but hosts MeasureEditor2 in the drop-down, passing in the current value's
 * text and returning that editor's result once the drop-down closes.
 */
using System;
using System.Windows.Forms;
using System.Drawing.Design;
using System.ComponentModel;

namespace Fennemex.Common
{
    public class MeasureEdit2 : MeasureUITypeEditor
    {
        public override object EditValue(ITypeDescriptorContext context, IServiceProvider provider, object value)
        {
            System.Windows.Forms.Design.IWindowsFormsEditorService svc = (System.Windows.Forms.Design.IWindowsFormsEditorService)provider.GetService(typeof(System.Windows.Forms.Design.IWindowsFormsEditorService));
            // A null value would fail at this ToString call before the editor is ever shown.
            MeasureEditor2 msp = new MeasureEditor2(value.ToString());
            svc.DropDownControl(msp);
            return msp.GetValue();
        }
    }
}
