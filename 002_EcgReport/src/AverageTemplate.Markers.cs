/*
 * Lets the user drag six vertical markers (P1, P2, Q, S, T1, T2) across the wave image of the
 * selected tab, turns the pixel gaps between them into millisecond intervals, and paints the
 * markers. Paint rebuilds the hit rectangles that MouseMove tests, so hit-testing uses the
 * positions from the last repaint. A drag moves a marker only while mouseDown and one isMove flag
 * are true, and MouseUp clears them all. Selecting a tab draws its wave data into a bitmap the
 * first time that tab is shown.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using Fennemex.Common;
using Fennemex.Component.Controls;
using Fennemex.Utilities;

namespace Ecg.Report
{
    public partial class AverageTemplate : Workstation.Base.BaseDialogForm
    {
        void picbox_MouseUp(object sender, MouseEventArgs e)
        {
            mouseDown = false;

            // Clearing every flag ends the drag, so later mouse moves only update the cursor.
            isMovep2 = isMovep1 = isMoveq = isMoves = isMovet2 = isMovet1 = false;

            // Refreshes the property grid after the drag so the PR, P, QRS and QT values stored
            // during the move show up.
            propertyGrid.SelectedObject = _templateInfo.SyncLangs();
        }

        void picbox_MouseMove(object sender, MouseEventArgs e)
        {
            // Tests against the rectangles built in the last Paint, so the hand cursor follows the
            // markers as last drawn.
            if (rectP1.Contains(e.Location) || rectP2.Contains(e.Location) || rectQ.Contains(e.Location) ||
                rectS.Contains(e.Location) || rectT1.Contains(e.Location) || rectT2.Contains(e.Location))
            {
                Cursor = Cursors.Hand;
            }
            else
            {
                Cursor = Cursors.Default;
            }

            // The cursor is updated before this check, so hovering works without a drag.
            if (!mouseDown) return;

            var picbox = sender as PictureBox;

            if (isMovep1)
            {
                // Only one side is clamped per move, the side P1 is farther from. With begin 10,
                // p1X 50 and p2X 70, the gap to begin (40) is larger than the gap to P2 (20), so
                // P1 is capped at p2X minus pixScale; otherwise it is floored at the tab's begin
                // bound.
                if (p1X - (int)dicBeginEnd[tabControl.SelectedTab.Name].Item1 > p2X - p1X)
                {
                    p1X = Math.Min(e.X, (int)(p2X - pixScale));
                }
                else
                {
                    p1X = Math.Max(e.X, (int)dicBeginEnd[tabControl.SelectedTab.Name].Item1);
                }

                preP1X = p1X;
                // Pixels become milliseconds as distance * 1000 / (PIX_SCALE * speed); with a
                // 40-pixel gap and a product of 250 this gives 160.
                var pr = (qX - p1X) * 1000 / (SysConstants.PIX_SCALE * speed);
                tbxPr.Text = ((int)pr).ToString();
                // PR is read back from the text box, so the stored value is the truncated integer.
                _templateInfo.PR = tbxPr.Text.SetLanguagAware("MiniGECG", _langs["measure"]);
                var pLeft = (p2X - p1X) * 1000 / (SysConstants.PIX_SCALE * speed);
                _templateInfo.P = ((int)pLeft).ToString().SetLanguagAware("MiniGECG", _langs["measure"]);
            }
            else if (isMovep2)
            {
                // P2 keeps at least pixScale of space from P1 and from Q, clamped on whichever
                // side it is farther from.
                if (p2X - p1X > qX - p2X)
                {
                    p2X = Math.Min(e.Location.X, (int)(qX - pixScale));
                }
                else
                {
                    p2X = Math.Max(e.Location.X, (int)(p1X + pixScale));
                }

                preP2X = p2X;
                var pLeft = (p2X - p1X) * 1000 / (SysConstants.PIX_SCALE * speed);
                _templateInfo.P = ((int)pLeft).ToString().SetLanguagAware("MiniGECG", _langs["measure"]);
            }
            else if (isMoveq)
            {
                // Q sits between P2 and S, and moving it changes PR, QRS and QT together.
                if (qX - p2X > sX - qX)
                {
                    qX = Math.Min(e.X, (int)(sX - pixScale));
                }
                else
                {
                    qX = Math.Max(e.X, (int)(p2X + pixScale));
                }

                preQX = qX;
                var pr = (qX - p1X) * 1000 / (SysConstants.PIX_SCALE * speed);
                tbxPr.Text = ((int)pr).ToString();
                var qrs = (sX - qX) * 1000 / (SysConstants.PIX_SCALE * speed);
                tbxQrs.Text = ((int)qrs).ToString();
                var qt = (t2X - qX) * 1000 / (SysConstants.PIX_SCALE * speed);
                tbxQt.Text = ((int)qt).ToString();
                // QTc divides QT by the square root of rr in seconds: qt 400 with rr 640 gives 400
                // / 0.8 = 500.
                var qtc = qt / Math.Sqrt(rr / 1000d);
                tbxQtc.Text = ((int)qtc).ToString();
                _templateInfo.PR = tbxPr.Text.SetLanguagAware("MiniGECG", _langs["measure"]);
                _templateInfo.QRS = tbxQrs.Text.SetLanguagAware("MiniGECG", _langs["measure"]);
                // QT and QTc are stored as one combined string rather than as separate fields.
                _templateInfo.QtqtcRatio = string.Concat(tbxQt.Text, "ms (Qt)/", tbxQtc.Text).SetLanguagAware("MiniGECG", _langs["measure"]);
            }
            else if (isMoves)
            {
                if (sX - qX > t1X - sX)
                {
                    sX = Math.Min(e.X, (int)(t1X - pixScale));
                }
                else
                {
                    sX = Math.Max(e.X, (int)(qX + pixScale));
                }

                preSX = sX;
                var qrs = (sX - qX) * 1000 / (SysConstants.PIX_SCALE * speed);
                tbxQrs.Text = ((int)qrs).ToString();
                _templateInfo.QRS = tbxQrs.Text.SetLanguagAware("MiniGECG", _langs["measure"]);
            }
            else if (isMovet1)
            {
                // T1 only bounds S and T2, so moving it updates no measurement.
                if (t1X - sX > t2X - t1X)
                {
                    t1X = Math.Min(e.Location.X, (int)(t2X - pixScale));
                }
                else
                {
                    t1X = Math.Max(e.Location.X, (int)(sX + pixScale));
                }

                preT1X = t1X;
            }
            else if (isMovet2)
            {
                // T2's upper limit is the tab's end bound with no pixScale gap, while its lower
                // limit keeps pixScale from T1.
                if (t2X - t1X > (int)dicBeginEnd[tabControl.SelectedTab.Name].Item2 - t2X)
                {
                    t2X = Math.Min(e.X, (int)dicBeginEnd[tabControl.SelectedTab.Name].Item2);
                }
                else
                {
                    t2X = Math.Max(e.X, (int)(t1X + pixScale));
                }

                preT2X = t2X;
                var qt = (t2X - qX) * 1000 / (SysConstants.PIX_SCALE * speed);
                tbxQt.Text = ((int)qt).ToString();
                var qtc = qt / Math.Sqrt(rr / 1000d);
                tbxQtc.Text = ((int)qtc).ToString();
                _templateInfo.QtqtcRatio = string.Concat(tbxQt.Text, "ms (Qt)/", tbxQtc.Text).SetLanguagAware("MiniGECG", _langs["measure"]);
            }
            else
            {
                // No marker is being dragged, so the repaint is skipped.
                return;
            }

            // Invalidate triggers Paint, which also moves the hit rectangles to the new position.
            picbox.Invalidate();
        }

        /// <summary>
        /// Resets the hand cursor when the pointer moves over the tab control outside a picture
        /// box.
        /// </summary>
        void tabControl_MouseMove(object sender, MouseEventArgs e)
        {
            if (Cursor != Cursors.Default)
            {
                Cursor = Cursors.Default;
            }
        }

        void picbox_Paint(object sender, PaintEventArgs e)
        {
            var g = e.Graphics;

            // Each pre value is set to the same coordinate whenever its marker moves, so both
            // passes draw at the same x and differ only in the flag.
            DrawLine(g, preP1X, "P1", true);
            DrawLine(g, preP2X, "P2", true);
            DrawLine(g, preQX, "Q", true);
            DrawLine(g, preSX, "S", true);
            DrawLine(g, preT1X, "T1", true);
            DrawLine(g, preT2X, "T2", true);

            DrawLine(g, p1X, "P1", false);
            DrawLine(g, p2X, "P2", false);
            DrawLine(g, qX, "Q", false);
            DrawLine(g, sX, "S", false);
            DrawLine(g, t1X, "T1", false);
            DrawLine(g, t2X, "T2", false);

            // Each rectangle is centred on its marker line and starts at the top edge; MouseMove
            // uses these for hit-testing until the next paint.
            rectP1 = new Rectangle(new Point(p1X - rectWidh / 2, 0), rectSize);
            rectP2 = new Rectangle(new Point(p2X - rectWidh / 2, 0), rectSize);
            rectQ = new Rectangle(new Point(qX - rectWidh / 2, 0), rectSize);
            rectS = new Rectangle(new Point(sX - rectWidh / 2, 0), rectSize);
            rectT1 = new Rectangle(new Point(t1X - rectWidh / 2, 0), rectSize);
            rectT2 = new Rectangle(new Point(t2X - rectWidh / 2, 0), rectSize);
        }

        void tabControl_SelectedIndexChanged(object sender, EventArgs e)
        {
            var index = tabControl.SelectedIndex;
            // Tab 0 has no wave image; tab i reads its data from dicWaveData key i - 1.
            if (index <= 0) return;

            var picbox = tabControl.SelectedTab.Controls[0] as PictureBox;
            // A picture box that already has an image is left alone, so each tab's bitmap is built
            // only once.
            if (picbox.Image != null) return;

            using (var p = new Pen(Color.Black, 1))
            {
                if (dicWaveData.ContainsKey(index - 1))
                {
                    var waveData = dicWaveData[index - 1];
                    var img = new Bitmap(picbox.Width, picbox.Height);

                    using (var g = Graphics.FromImage(img))
                    {
                        g.SmoothingMode = System.Drawing.Drawing2D.SmoothingMode.AntiAlias;
                        if (waveData.Count > 0)
                        {
                            // Every point is passed through Offset with a 5 * pixScale horizontal
                            // shift and joined to the previous one, drawing the wave as a
                            // polyline.
                            PointF pBegin = waveData[0].Offset(new PointF(5 * pixScale, 0));
                            for (int i = 1; i < waveData.Count; i++)
                            {
                                var pEnd = waveData[i].Offset(new PointF(5 * pixScale, 0));
                                g.DrawLine(p, pBegin.X, pBegin.Y, pEnd.X, pEnd.Y);

                                pBegin = pEnd;
                            }
                        }

                        picbox.Image = img;
                    }
                }
            }
        }
    }
}
