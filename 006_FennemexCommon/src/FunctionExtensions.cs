/*
 * Extension helpers that group points into lists by an integer key and localize the property
 * labels of objects. Labels are localized in one of two ways: by rewriting attribute values in
 * place, or by wrapping the object in InfCustomTypeDescriptor.
 */
using System;
using System.Linq;
using System.Reflection;
using System.ComponentModel;
using System.Collections.Generic;

using Fennemex.Common;
using Fennemex.Utilities;

namespace Fennemex.Common
{
    public static class FunctionExtensions
    {
        /// <summary>
        /// Creates the list for an index when its first point arrives, so callers can append
        /// without checking; points keep their insertion order.
        /// </summary>
        public static void AddData(this Dictionary<int, List<PointD>> dict, int index, PointD p)
        {
            if (!dict.ContainsKey(index))
            {
                dict[index] = new List<PointD>();
            }

            dict[index].Add(p);
        }

        public static BasicReportInfo SyncLangs0(this BasicReportInfo rptInfo)
        {
            if (rptInfo == null) return null;

            // Only properties with a BrowsableEx attribute whose Browsable is true are relabelled.
            // The attribute objects returned by TypeDescriptor are changed in place through their
            // non-public members.
            foreach (PropertyDescriptor pd in TypeDescriptor.GetProperties(rptInfo))
            {
                // 所有相关的页面都有这个属性
                if (!pd.Attributes.OfType<BrowsableEx>().Any(o => o.Browsable))
                {
                    continue;
                }

                foreach(Attribute attr in pd.Attributes)
                {
                    Type type = attr.GetType();

                    if (type == typeof(CategoryAttribute))
                    {
                        PropertyInfo pCategory = type.GetProperty("Category");
                        FieldInfo category = type.GetField("categoryValue", BindingFlags.Instance | BindingFlags.NonPublic);
                        var text = pCategory.GetValue(attr);
                        // The category is translated as a whole, without the tab handling used for
                        // display names below.
                        category.SetValue(attr, CommonValues.Langs[text.ToString()]);
                    }
                    else if (type == typeof(DisplayNameAttribute))
                    {
                        PropertyInfo p = type.GetProperty("DisplayNameValue", BindingFlags.Instance | BindingFlags.NonPublic);

                        string category = p.GetValue(attr).ToString();
                        // Uses the same tab-prefix rule as PropertyDes.Category: the tabs up to
                        // the last one are kept and the rest is translated.
                        int len = category.LastIndexOf('\t');
                        p.SetValue(attr, new string('\t', len + 1) + CommonValues.Langs[category.Substring(len + 1)]);
                    }
                }
            }

            return rptInfo;
        }

        public static object SyncLangs(this object rptInfo)
        {
            // Returns a wrapper instead of the object, so translation happens each time labels are
            // read and no attributes are changed.
            return new InfCustomTypeDescriptor(rptInfo);
        }
    }
}
