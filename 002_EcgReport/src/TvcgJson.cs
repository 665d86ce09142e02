/*
 * Carries three signed 16-bit sample arrays and a length, mapped to JSON by Newtonsoft under the
 * property names as written.
 */
using Newtonsoft.Json;

namespace Ecg.Report
{
    public class TvcgJson
    {
        private int length;
        private short[] xValues;
        private short[] yValues;
        private short[] zValues;
        /// <summary>
        /// Nothing ties vcgLen to the array lengths, so each can differ.
        /// </summary>
        public int vcgLen { get { return length; }set { length = value; } }

        public short[] vcgX { get { return xValues; }set { xValues = value; } }

        public short[] vcgY { get { return yValues; }set { yValues = value; } }

        public short[] vcgZ { get { return zValues; }set { zValues = value; } }
    }
}
