// Placeholder: the resource file of this assembly (.resx with its images) is absent from the
// source. Every image here is a blank (transparent) 16x16 bitmap.
using System.Drawing;
using System.Globalization;
using System.Resources;

namespace Fennemex.Component.Properties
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

        internal static Bitmap tr { get { return (Bitmap)ResourceManager.GetObject("tr"); } }

        internal static Bitmap ok16 { get { return (Bitmap)ResourceManager.GetObject("ok16"); } }

        internal static Bitmap cancel16 { get { return (Bitmap)ResourceManager.GetObject("cancel16"); } }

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
