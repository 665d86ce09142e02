/*
 * Supplies the fixed list of age-unit labels that a property grid offers for a report's age field.
 * When CommonValues.LanguageID is not 1049 it returns the localized "Y", "M" and "D" labels.
 * Otherwise it picks one of three word-form tables by the last digit of the row's age, then drops
 * the "D" entry.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.ComponentModel;

namespace Fennemex.Common
{
    public class AgeUnitItem : StringConverter
    {
        public override bool GetStandardValuesSupported(ITypeDescriptorContext context)
        {
            return true;
        }

        public override StandardValuesCollection GetStandardValues(System.ComponentModel.ITypeDescriptorContext context)
        {
            if (CommonValues.LanguageID != 1049)
                return new StandardValuesCollection(new[] { CommonValues.Langs["Y"], CommonValues.Langs["M"], CommonValues.Langs["D"] });

            // This requires the grid's instance to be an InfCustomTypeDescriptor whose owner for
            // this property is a BasicReportInfo.
            var row = (context.Instance as InfCustomTypeDescriptor).GetPropertyOwner(context.PropertyDescriptor) as BasicReportInfo;
            string[] values;
            if (string.IsNullOrEmpty(row.AgeStr))
                values = SysConstants.RusAgeUnits0.Values.ToArray();
            else
            {
                // This is the last digit of the age, sign removed: "21" gives 1, "-12" gives 2 and
                // "15" gives 5, which falls to the first table; int.Parse throws on non-numeric
                // text.
                var age = Math.Abs(int.Parse(row.AgeStr) % 10);
                if (age == 1)
                    values = SysConstants.RusAgeUnits1.Values.ToArray();
                else if (age == 2)
                    values = SysConstants.RusAgeUnits2.Values.ToArray();
                else
                    values = SysConstants.RusAgeUnits0.Values.ToArray();
            }

            var coll = new List<string>(values);

            // List.Remove deletes only the first matching string and does nothing if it is absent.
            coll.Remove(SysConstants.RusAgeUnits0["D"]);

            return new StandardValuesCollection(coll);
        }

        public override bool GetStandardValuesExclusive(System.ComponentModel.ITypeDescriptorContext context)
        {
            return true;
        }
    }
}
