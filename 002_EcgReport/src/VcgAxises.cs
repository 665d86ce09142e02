/*
 * Holds three integer sample lists, one per axis X, Y and Z, behind plain get/set properties with
 * no checks; VcgJson carries one instance in its axises property.
 */
using System.Collections.Generic;

namespace Ecg.Report
{
    public class VcgAxises
    {
        private List<int> _x;
        public List<int> X
        {
            get { return _x; }
            set { _x = value; }
        }
        private List<int> _y;
        public List<int> Y
        {
            get { return _y; }
            set { _y = value; }
        }
        private List<int> _z;
        public List<int> Z
        {
            get { return _z; }
            set { _z = value; }
        }
    }
}
