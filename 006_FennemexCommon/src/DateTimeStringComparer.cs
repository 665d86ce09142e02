using System;
using System.Collections.Generic;

namespace Fennemex.Common
{
    public class DateTimeStringComparer : IComparer<string>
    {
        public int Compare(string x, string y)
        {
            DateTime ox, oy;
            // Empty x ranks first unless y is also empty. Unparsable text compares as
            // DateTime.MinValue.
            if (string.IsNullOrEmpty(x)) return string.IsNullOrEmpty(y) ? 0 : -1;
            else DateTime.TryParse(x, out ox);
            if (string.IsNullOrEmpty(y)) return 1;
            else DateTime.TryParse(y, out oy);

            if (x.Equals(y)) return 0;
            else return ox.CompareTo(oy);
        }
    }
}
