/*
 * Draws a report page's header and footer onto a supplied Graphics, using the partial class's
 * shared TitleRect, ParaRect, _imgSize, _sizeScale, _langs and Pager. DrawTop paints an optional
 * organization logo, a time string pinned to the image's right edge and the centered report title.
 * DrawBottom joins the filter and device settings into one localized line, draws it with a tip in
 * ParaRect, and adds a page label only for multi-page reports.
 */
using System;
using System.Drawing;
using System.IO;
using System.Text;
using Fennemex;
using Fennemex.Common;
using Fennemex.Utilities;
using Workstation.Base;
namespace Ecg.Report {
    public partial class ReportDraw {
        private void DrawTop(Graphics graphics, Font fontTitle, string generateTimeStr, Font fontTime) {
            if (!string.IsNullOrEmpty(CommonValues.OrganizationLogo)) {
                string logoPath = Path.Combine(PubFuns.GetBaseDirectory(), "App_Data", "OrganizationLogoSetting", CommonValues.OrganizationLogo);
                if (File.Exists(logoPath)) {
                    // The logo is fitted to the title height and disposed once it is drawn at the
                    // title's top-left corner.
                    Image img = CommonFuns.GetFittedImage(logoPath, 0, TitleRect.Height);
                    using (img) {
                        graphics.DrawImage(img, TitleRect.Location);
                    }
                }
            }
            using (StringFormat sf = new StringFormat()) {
                sf.LineAlignment = StringAlignment.Center;
                sf.Alignment = StringAlignment.Center;  //水平居中
                using (Brush brush = new SolidBrush(Color.Black)) {
                    SizeF sz = graphics.MeasureString(generateTimeStr, fontTime);
                    // The time text ends at the image's right edge; with a width of 800 and text
                    // 150 wide, x is 650.
                    float x = _imgSize.Width - sz.Width, y = TitleRect.Y;
                    graphics.DrawString(generateTimeStr, fontTime, brush, new PointF(x, y));
                    // The title box keeps TitleRect's size but is moved down by 0.7 of the time
                    // text's height, so a 20-high time string starts the title 14 below
                    // TitleRect.Y.
                    graphics.DrawString(_rptTitle, fontTitle, brush, new Rectangle(new Point(TitleRect.X, (int)(y + 0.7 * sz.Height)), TitleRect.Size), sf);
                }
            }
        }
        public void DrawBottom(Graphics graphics, filterInfo filter, baseInfo basicInfo, Font paraFont) {
            StringBuilder builder = new StringBuilder();
            // A baseline of 0 shows the filter-off text; any other value, such as 0.5, is followed
            // by the hz text.
            string highpassStr = filter.baseline == 0d ? _langs["filterOff"] : filter.baseline + " " + _langs["hz"];
            string myoStr = filter.myoelectricity != 0 ? filter.myoelectricity + " " + _langs["hz"] : _langs["filterOff"];
            string acStr = _langs["acFilter"] + " " + (filter.frequency != 0 ? filter.frequency + " " + _langs["hz"] : _langs["filterOff"]);
            string rateStr = SysConstants.PaperSpeeds[WaveSets.ScanSpeed];
            string ampStr = _langs[WaveSets.Gain + "_amp"];
            string deviceStr = basicInfo.deviceId;
            string versionStr = basicInfo.version;
            string generateTimeStr = _langs["generateTime"] + _langs["colon"] + basicInfo.checkTime;
            builder.Append(highpassStr);
            builder.Append(" - ");
            builder.Append(myoStr)
                .Append(" - ");
            builder.Append(acStr)
                .Append(" ");
            int handheld = (int)CommonValues.EcgSettings.DeviceType;
            // Device types 1 and 3 leave out the paper speed and gain; all other types include
            // them.
            if (handheld != 1 && handheld != 3) {
                builder.Append(rateStr).Append(" ");
                builder.Append(ampStr).Append(" ");
            }
            builder.Append(deviceStr).Append(" ");
            builder.Append(versionStr).Append(" ");
            builder.Append(generateTimeStr);
            using (StringFormat sf = new StringFormat()) {
                sf.LineAlignment = StringAlignment.Near;
                using (Brush brush = new SolidBrush(Color.Black)) {
                    sf.Alignment = StringAlignment.Near;
                    // The tip goes on a second line in the same box, anchored at the top-left.
                    graphics.DrawString(builder.ToString() + Environment.NewLine + _langs["reportTip"], paraFont, brush, ParaRect, sf);
                    if (Pager.PageCount > 1) {
                        // The page label spans ParaRect's band inset by 30 scaled units on each
                        // side and is right-aligned; with a scale of 2 and a width of 1000, it
                        // gets 880 units.
                        int marginLeft = (int)(30f * _sizeScale), contLength = _imgSize.Width - marginLeft * 2;
                        sf.LineAlignment = StringAlignment.Center;
                        sf.Alignment = StringAlignment.Far;
                        graphics.DrawString(string.Format(SysConstants.PageStr, Pager.PageIndex + 1, Pager.PageCount), paraFont, brush, new Rectangle(marginLeft, ParaRect.Y, contLength, ParaRect.Height), sf);
                    }
                }
            }
        }
    }
}
