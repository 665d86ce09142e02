/*
 * Opens MeasureEditor as a drop-down under a property-grid cell, seeded with the current value's
 * text, and returns whatever the editor reports once the drop-down closes.
 */
using System;
using System.Windows.Forms;
using System.Drawing.Design;
using System.ComponentModel;

namespace Fennemex.Common
{
    public class MeasureEdit : MeasureUITypeEditor
    {
        public override object EditValue(ITypeDescriptorContext context, IServiceProvider provider, object value)
        {
            System.Windows.Forms.Design.IWindowsFormsEditorService svc = (System.Windows.Forms.Design.IWindowsFormsEditorService)provider.GetService(typeof(System.Windows.Forms.Design.IWindowsFormsEditorService));
            // The value must be non-null, because ToString is called on it to seed the editor.
            MeasureEditor msp = new MeasureEditor(value.ToString());
            // DropDownControl returns only after the drop-down closes, so GetValue reads the
            // user's final choice.
            svc.DropDownControl(msp);
            return msp.GetValue();
        }
    }
}
