/*
 * Groups one ECGMarks object with a list of ECGData entries; the constructor creates both empty,
 * so neither starts out null.
 */
using System.Collections.Generic;

namespace Fennemex.Common
{
    public class TORTEFENFileInfo
    {
        private ECGMarks marks;
        private List<ECGData> dataList;

        public ECGMarks Marks { get => marks; set => marks = value; }
        /// <summary>
        /// The setter stores the caller's list reference, so later changes to that list show here.
        /// </summary>
        public List<ECGData> DataList { get => dataList; set => dataList = value; }

        public TORTEFENFileInfo()
        {
            Marks = new ECGMarks();
            DataList = new List<ECGData>();
        }
    }
}
