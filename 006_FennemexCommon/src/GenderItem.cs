/*
 * Gives a property grid a closed drop-down of three localized labels, looked up in
 * CommonValues.Langs under the keys "Adult", "Child" and "Pregnant", in that order.
 */
using System.ComponentModel;

namespace Fennemex.Common
{
    public class GenderItem : StringConverter
    {
        public override bool GetStandardValuesSupported(ITypeDescriptorContext context)
        {
            return true;
        }

        public override StandardValuesCollection GetStandardValues(System.ComponentModel.ITypeDescriptorContext context)
        {
            return new StandardValuesCollection(new[] { CommonValues.Langs["Adult"], CommonValues.Langs["Child"], CommonValues.Langs["Pregnant"] });
           
        }

        /// <summary>
        /// Returning true limits the property to these three strings and stops free-text entry.
        /// </summary>
        public override bool GetStandardValuesExclusive(System.ComponentModel.ITypeDescriptorContext context)
        {
            return true;
        }
    }
}
