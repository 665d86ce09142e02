/*
 * Opens a MeasureEditor3 drop-down seeded with the current value's text, then returns what that
 * control yields.
 */
using System;
using System.ComponentModel;
using System.Drawing.Design;
using System.Windows.Forms;
using System.Windows.Forms.Design;

namespace Fennemex.Common
{
    public class MeasureEdit3 : MeasureUITypeEditor
    {
        public override object EditValue(ITypeDescriptorContext context, IServiceProvider provider, object value)
        {
            IWindowsFormsEditorService windowsFormsEditorService = (IWindowsFormsEditorService)provider.GetService(typeof(IWindowsFormsEditorService));
            MeasureEditor3 measureEditor = new MeasureEditor3(value.ToString());
            // DropDownControl returns only after the drop-down closes, so GetValue reads the
            // finished edit.
            windowsFormsEditorService.DropDownControl(measureEditor);
            return measureEditor.GetValue();
        }
    }
}
