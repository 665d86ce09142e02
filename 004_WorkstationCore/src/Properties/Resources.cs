// Placeholder: the resource file of this part (.resx with its images) is absent from the
// source. Every image here is a blank (transparent) 16x16 bitmap.
using System.Drawing;
using System.Globalization;
using System.Resources;

namespace Workstation.Core.Properties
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

        internal static Bitmap cgs50_downlable_btn_down { get { return (Bitmap)ResourceManager.GetObject("cgs50_downlable_btn_down"); } }

        internal static Bitmap uploadSettings { get { return (Bitmap)ResourceManager.GetObject("uploadSettings"); } }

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
