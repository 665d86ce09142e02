/*
 * Offers a property grid a closed list of five localized labels, looked up in CommonValues.Langs
 * under the keys "Chinese", "Indian", "Bacino", "Black" and "Other", in that order.
 */
using System.ComponentModel;

namespace Fennemex.Common
{
    public class RaceItem : StringConverter
    {
        public override bool GetStandardValuesSupported(ITypeDescriptorContext context)
        {
            return true;
        }

        public override StandardValuesCollection GetStandardValues(System.ComponentModel.ITypeDescriptorContext context)
        {
            return new StandardValuesCollection(new[] { CommonValues.Langs["Chinese"], CommonValues.Langs["Indian"], CommonValues.Langs["Bacino"], CommonValues.Langs["Black"],CommonValues.Langs["Other"] });
           
        }

        /// <summary>
        /// True means the grid only accepts one of these five strings, not typed text.
        /// </summary>
        public override bool GetStandardValuesExclusive(System.ComponentModel.ITypeDescriptorContext context)
        {
            return true;
        }
    }
}
