/*
 * Checks the shared helpers one call each: the operation log row, the split of raw device frames
 * into leads, image fitting and resizing, and the file logger.
 */
using System;
using System.Drawing;
using System.IO;
using System.Linq;
using Fennemex.Common;
using Fennemex.DAL;
using Xunit;

namespace Workstation.Tests
{
    public class FoundationTests
    {
        [Fact]
        public void OperationLogWritesARow()
        {
            TestData.EnsureDatabase();
            // Logging is switched on first; the unique title lets Single find exactly this row.
            CommonValues.IsSaveOperateLog = true;
            string title = "test-" + Guid.NewGuid().ToString("N");
            log.logParam(title, "p", "", 2.6, "doctor", "ok", "uri");
            var row = FennemexEntities.Instance.log.Single(l => l.title == title);
            // 2.6 seconds is expected as the rounded value 3 in the duration text.
            Assert.Equal("耗时3秒", row.duration);
            Assert.Equal("doctor", row.userId);
        }

        [Fact]
        public void LiveFramesBecomeLeads()
        {
            // Two frames of 19 values; lead index 1 reads position 2 of each frame.
            int[] raw = new int[19 * 2];
            raw[0] = 0; raw[1 + 1] = 40000; raw[19 + 1 + 1] = -123;
            var leads = TORTEFENParseUtils.GetLeadWaveData(raw, new short[raw.Length], new[] { new Lead { Index = 1 } });
            // 40000 does not fit a short and is expected clamped to 32767.
            Assert.Equal(new short[] { 32767, -123 }, leads[1].Select(p => p.Val).ToArray());
        }

        [Fact]
        public void ImagesAreScaledNotCropped()
        {
            Func<Bitmap> halfBlack = () =>
            {
                var b = new Bitmap(40, 20);
                using (var g = Graphics.FromImage(b)) { g.Clear(Color.White); g.FillRectangle(Brushes.Black, 20, 0, 20, 20); }
                return b;
            };
            using (var fitted = CommonFuns.GetFittedImage(halfBlack(), 20, 0))
            using (var resized = CommonFuns.GetResizedImage(halfBlack(), new Size(80, 40)))
            {
                // A 40 by 20 image fitted to width 20 becomes 20 by 10, its black right half still
                // at x 15.
                Assert.Equal(new Size(20, 10), fitted.Size);
                Assert.Equal(Color.Black.ToArgb(), fitted.GetPixel(15, 5).ToArgb());
                // Doubled to 80 by 40, the right half is still black at x 70, so the whole image
                // was scaled rather than cropped.
                Assert.Equal(Color.Black.ToArgb(), resized.GetPixel(70, 30).ToArgb());
            }
        }

        [Fact]
        public void LoggerWritesItsFile()
        {
            // A fresh folder, so the single file in it is the one this log call wrote.
            CommonValues.LogPath = TestData.NewFolder();
            Logger.CreateLog("written", "module");
            string file = Directory.GetFiles(CommonValues.LogPath).Single();
            Assert.Contains("written", File.ReadAllText(file));
        }
    }
}
