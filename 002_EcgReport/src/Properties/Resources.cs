// Placeholder: the resource file of this assembly (.resx with its images) is absent from the
// source. Every image here is a blank (transparent) 16x16 bitmap.
using System.Drawing;
using System.Globalization;
using System.Resources;

namespace Ecg.Report.Properties
{
    internal class Resources
    {
        private static ResourceManager resourceMan;

        internal static ResourceManager ResourceManager
        {
            get
            {
                if (resourceMan == null)
                    resourceMan = new BlankImageResourceManager();
                return resourceMan;
            }
        }

        internal static Bitmap exit { get { return (Bitmap)ResourceManager.GetObject("exit"); } }

        /// <summary>
        /// 每个图片名都给出一张空白图
        /// </summary>
        private class BlankImageResourceManager : ResourceManager
        {
            public override object GetObject(string name, CultureInfo culture)
            {
                return new Bitmap(16, 16);
            }

            public override object GetObject(string name)
            {
                return GetObject(name, null);
            }
        }
    }
}
