/*
 * Sets how the property grid offers editing: modal without a context, none for read-only
 * properties, modal otherwise.
 */
using System.ComponentModel;
using System.Drawing.Design;

namespace Fennemex.Common
{
    public class MeasureUITypeEditor : UITypeEditor
    {
        public override UITypeEditorEditStyle GetEditStyle(ITypeDescriptorContext context)
        {
            if (context == null)
            {
                return UITypeEditorEditStyle.Modal;
            }
            // A non-null context is expected to carry a PropertyDescriptor.
            if (context.PropertyDescriptor.IsReadOnly)
            {
                return UITypeEditorEditStyle.None;
            }
            return UITypeEditorEditStyle.Modal;
        }
    }
}
