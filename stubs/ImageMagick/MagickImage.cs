// Stand-in for Magick.NET (namespace ImageMagick), used by 002 FileExport to turn rendered report
// pages into image files. The real package (Magick.NET-Q8-AnyCPU) is served, but under Mono it
// aborts the whole process (SIGABRT in GLib, "_g_value_types_init") as soon as System.Drawing
// (libgdiplus) is loaded in the same process, which a WinForms program always has. So this
// stand-in hands the work to System.Drawing: decode the stream, resize, save in the asked format.
// Only the members FileExport calls: MagickImage(Stream), ColorType, Resize, Write(file, format).
using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;

namespace ImageMagick
{
    public enum ColorType
    {
        Undefined,
        TrueColor
    }

    public enum MagickFormat
    {
        Jpeg,
        Png,
        Bmp,
        Gif
    }

    public sealed class MagickImage : IDisposable
    {
        private Bitmap _image;

        public MagickImage(Stream stream)
        {
            using (Image image = Image.FromStream(stream))
            {
                _image = new Bitmap(image);
            }
        }

        // A System.Drawing bitmap is always held as 32-bit true colour, so TrueColor needs no work.
        public ColorType ColorType { get; set; }

        // Like ImageMagick, fits the image into width x height keeping its aspect ratio.
        public void Resize(int width, int height)
        {
            double scale = Math.Min((double)width / _image.Width, (double)height / _image.Height);
            var size = new Size(Math.Max(1, (int)Math.Round(_image.Width * scale)), Math.Max(1, (int)Math.Round(_image.Height * scale)));
            Bitmap resized = new Bitmap(_image, size);
            _image.Dispose();
            _image = resized;
        }

        public void Write(string fileName, MagickFormat format)
        {
            _image.Save(fileName, format == MagickFormat.Png ? ImageFormat.Png : format == MagickFormat.Bmp ? ImageFormat.Bmp : format == MagickFormat.Gif ? ImageFormat.Gif : ImageFormat.Jpeg);
        }

        public void Dispose()
        {
            _image.Dispose();
        }
    }
}
