/*
 * Names three axes with fixed values, and holds one axis's length, major and minor gaps, and
 * marker counts.
 */
namespace Fennemex.Common
{
	public enum AxisZQ
	{
		AxisX = 0,
		AxisY = 1,
		AxisZ = 2
	}

	public struct AxisInfo
	{
        public AxisZQ AxisType;
        public float Length;
		public float MajorGap;
		public float MinorGap;
		public int MajorMarkerNum;
		public int MinorMarkerNum;
	}
}
