/*
 * Translates and rescales Windows Forms controls at runtime using the values held in CommonValues.
 * LoadControlText walks a parent's sub-controls in a sorted list. It replaces any text found as a
 * key in CommonValues.Langs, and it applies a uniform font that is chosen once a Form is reached.
 * SetControls recurses through the control tree and calls setControl on each control, which scales
 * fonts, sizes, table styles, margins and padding by WidthScale and HeightScale. The static
 * constructor initializes Startup.Strings, so every Lookup call below reads a ready table.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using System.Windows.Forms.DataVisualization.Charting;
using Fennemex.Common;
using Fennemex.Component.Controls;
using Fennemex.Utilities;

namespace Fennemex.Component
{
    public class UIFuns
    {
        /// <summary>
        /// Runs once before any static member of UIFuns is used, so Startup.Strings is initialized
        /// before the first Lookup call.
        /// </summary>
        static UIFuns()
        {
            Startup.Strings.Initialize();
        }

        /// <summary>
        /// 克隆两个对象的相同类型的属性值
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="FromObject"></param>
        /// <param name="ToObject"></param>
        public static void ClonePropertyValues<T>(T FromObject,T ToObject)
        {
            //获取T的属性
            PropertyInfo[] piArray = typeof(T).GetProperties();
            // Uses the public properties of the compile-time type T, not of the runtime type, so
            // properties declared only on a derived type are not copied; properties without a
            // setter are skipped.
            foreach (PropertyInfo pi in piArray)
            {
                //如果属性可写 则复制值
                if (pi.CanWrite)
                    pi.SetValue(ToObject, pi.GetValue(FromObject, null),null);
            }
        }

        /// <summary>
        /// 字段汉化处理
        /// </summary>
        public static void LoadControlText(Control parent)
        {
            // Stays null until a Form is visited, so only controls processed after that Form get
            // the uniform font.
            Font uniformFont = null;
            var controls = CommonFuns.RetriveSubControls<Control>(parent, false, true);
            // The sort order decides which controls come after the Form and therefore get
            // uniformFont.
            controls.Sort(new ControlResizeComparer(ListSortDirection.Descending));

            foreach (Control ct in controls)
            {
                // Only these types have their own Text translated; the Form case also chooses the
                // font and translates context menus.
                if (ct is Label || ct is CheckBox || ct is RadioButton || ct is Button || ct is RoundButton || ct is GroupBox || ct is Form)
                {
                    // Lookup is by exact current text; text with no key in Langs is left
                    // unchanged.
                    if (((Dictionary<string, string>)CommonValues.Langs).ContainsKey(ct.Text))
                    {
                        ct.Text = CommonValues.Langs[ct.Text];

                        // The new font takes family and size from uniformFont but keeps the
                        // control's own style, such as bold.
                        if (uniformFont != null)
                        {
                            ct.Font = new Font(uniformFont, ct.Font.Style);

                            // A button shorter than its preferred height is set to 2 pixels below
                            // it: preferred 30 and height 25 gives 28.
                            if (ct is Button && ct.Height < ct.PreferredSize.Height)
                                ct.Height = ct.PreferredSize.Height - 2;
                        }
                    }

                    // The font is chosen after the form's own text was translated, so the form's
                    // title uses the earlier uniformFont, which is null for the first form.
                    if (ct is Form)
                    {
                        // When LanguageID is 2052, the font comes from SetUniformFont, which
                        // returns null for a form without the attribute and so stops font changes
                        // for later controls; for any other ID, a 12-point font of a looked-up
                        // family is used.
                        if (CommonValues.LanguageID == 2052)
                            uniformFont = SetUniformFont((Form)ct);
                        else
                            uniformFont = new Font(Startup.Strings.Lookup(0), 12f);

                        // ContextMenuStrip objects are not in a form's Controls collection, so
                        // their items are reached through the form's non-public instance fields
                        // whose type name matches a looked-up string.
                        var fields = ct.GetType().GetFields(BindingFlags.Instance | BindingFlags.NonPublic);
                        for (int i = 0; i < fields.Length; i++)
                        {
                            if (fields[i].FieldType.Name == Startup.Strings.Lookup(20))
                            {
                                foreach (ToolStripItem mic in ((ContextMenuStrip)fields[i].GetValue(ct)).Items)
                                {
                                    if (((Dictionary<string, string>)CommonValues.Langs).ContainsKey(mic.Text))
                                    {
                                        if (uniformFont != null)
                                            mic.Font = new Font(uniformFont, mic.Font.Style);

                                        mic.Text = Common.CommonValues.Langs[mic.Text];
                                    }
                                }
                            }
                        }
                    }
                }

                if (ct is ToolStrip)
                {
                    foreach (ToolStripItem tsi in ((ToolStrip)ct).Items)
                    {
                        // Item text may be null, and Dictionary.ContainsKey throws on a null key,
                        // so null is looked up as "".
                        if (((Dictionary<string, string>)CommonValues.Langs).ContainsKey(tsi.Text ?? ""))
                        {
                            if (uniformFont != null)
                                tsi.Font = new Font(uniformFont, tsi.Font.Style);

                            tsi.Text = Common.CommonValues.Langs[tsi.Text];
                        }
                    }
                }
                else if (ct is TabControl)
                {
                    foreach (TabPage tp in ((TabControl)ct).TabPages)
                    {
                        if (((Dictionary<string, string>)CommonValues.Langs).ContainsKey(tp.Text))
                        {
                            if (uniformFont != null)
                                tp.Font = new Font(uniformFont, tp.Font.Style);

                            tp.Text = Common.CommonValues.Langs[tp.Text];
                        }
                    }
                }
                else if (ct is Chart)
                {
                    foreach (Series s in ((Chart)ct).Series)
                    {
                        // Chart series are translated by their LegendText, not by their Name.
                        string seriesName = s.LegendText;
                        if (((Dictionary<string, string>)CommonValues.Langs).ContainsKey(seriesName))
                        {
                            if (uniformFont != null)
                                s.Font = new Font(uniformFont, s.Font.Style);

                            s.LegendText = CommonValues.Langs[seriesName];
                        }
                    }
                }
                else if (ct is PropertyGrid)
                {
                    // Only a selected BasicReportInfo is synced; other selected objects are left
                    // untouched.
                    var bri = ((PropertyGrid)ct).SelectedObject as BasicReportInfo;
                    if (bri != null)
                        bri.SyncLangs();
                }

                // Assigning Dock resets Anchor in Windows Forms, so the saved anchor is reapplied
                // after Dock is set to Fill and restored; a control that is already docked Fill
                // gets its anchor set to Left instead.
                if (ct.Parent is TableLayoutPanel && (ct is ComboBox || ct is DateTimePicker))
                {
                    var anchor = ct.Anchor;
                    var dock = ct.Dock;
                    if (ct.Dock == DockStyle.Fill)
                    {
                        ct.Anchor = AnchorStyles.Left;
                    }
                    else
                    {
                        ct.Dock = DockStyle.Fill;
                        ct.Dock = dock;
                        ct.Anchor = anchor;
                    }
                }

                // Applies to every control visited after the font was chosen, including controls
                // that were not translated.
                if (uniformFont != null)
                    ct.Font = new Font(uniformFont, ct.Font.Style);
            }
        }

        /// <summary>
        /// 统一控件字体格式
        /// </summary>
        /// <param name="parentCtl"></param>
        public static void SetControls(Control parentCtl, float minZoomRate = 0.75f, bool adjustParent = false)
        {
            // Children are handled before their own parent. The recursive call leaves adjustParent
            // false, but each child container is still scaled by the setControl call that follows
            // it. parentCtl itself is scaled only when adjustParent is true.
            foreach (Control ctl in parentCtl.Controls)
            {
                if (ctl.Controls.Count > 0)
                    SetControls(ctl, minZoomRate);
                setControl(ctl, minZoomRate);
            }

            if (adjustParent)
                setControl(parentCtl, minZoomRate);
        }

        /// <summary>
        /// Every path casts ctl to Control, so callers pass controls.
        /// </summary>
        private static void setControl(object ctl, float minZoomRate = 0.75f)
        {
            // Clamps each scale from below at minZoomRate: with the default 0.75, a WidthScale of
            // 0.6 becomes 0.75, and 1.25 stays 1.25.
            float zoomRateWidth = Math.Max(minZoomRate, CommonValues.WidthScale);
            float zoomRateHeight = Math.Max(minZoomRate, CommonValues.HeightScale);

            // Matched against the control's type name or its direct base type's name, so
            // subclasses one level down also match.
            string[] fontTypeNames = new string[]
            {
                Startup.Strings.Lookup(114),
                Startup.Strings.Lookup(128),
                Startup.Strings.Lookup(148),
                Startup.Strings.Lookup(166),
                Startup.Strings.Lookup(182),
                Startup.Strings.Lookup(214),
                Startup.Strings.Lookup(240),
                Startup.Strings.Lookup(266),
                Startup.Strings.Lookup(286),
                Startup.Strings.Lookup(304),
                Startup.Strings.Lookup(324),
                Startup.Strings.Lookup(348),
                Startup.Strings.Lookup(370)
            };

            //字号缩放
            if (fontTypeNames.Contains(ctl.GetType().Name) || fontTypeNames.Contains(ctl.GetType().BaseType.Name))
            {
                // Font size is multiplied by zoomRateHeight, so 9pt at a HeightScale of 1.5
                // becomes 13.5pt. Buttons skip the width step here because they are widened later.
                float fontSize = ((Font)((Control)ctl).Font).Size * zoomRateHeight;
                ((Control)ctl).Font = new Font(((Font)((Control)ctl).Font).Name, fontSize, ((Font)((Control)ctl).Font).Style, ((Control)ctl).Font.Unit);

                if (!(ctl is Button))
                    ((Control)ctl).Width = (int)(((Control)ctl).Width * zoomRateWidth);
            }

            // Runs before the unscaled return below, so this re-layout happens even when both
            // scales are 1.
            if (((Control)ctl).Parent is TableLayoutPanel && (ctl is ComboBox || ctl is DateTimePicker || ctl is Button))
            {
                var anchor = ((Control)ctl).Anchor;
                var dock = ((Control)ctl).Dock;
                if (((Control)ctl).Dock == DockStyle.Fill)
                {
                    ((Control)ctl).Anchor = AnchorStyles.Left;
                }
                else
                {
                    ((Control)ctl).Dock = DockStyle.Fill;
                    ((Control)ctl).Dock = dock;
                    ((Control)ctl).Anchor = anchor;
                }
            }

            // With both scales exactly 1, nothing below runs. The font step above still scales
            // when minZoomRate exceeds 1.
            if (CommonValues.WidthScale == 1 && CommonValues.HeightScale == 1)
                return;

            if (ctl is TreeView || ctl is ListBox || ctl is ListView || ctl is TabControl || ctl is ToolStrip || ctl is TableLayoutPanel)
            {
                // A docked control grows only along its docked axis: Left or Right scales the
                // width, Top or Bottom scales the height, and Fill or None is unchanged.
                switch (((Control)ctl).Dock)
                {
                    case DockStyle.Left:
                    case DockStyle.Right:
                        ((Control)ctl).Width = (int)(((Control)ctl).Width * zoomRateWidth);
                        break;
                    case DockStyle.Top:
                    case DockStyle.Bottom:
                        ((Control)ctl).Height = (int)(((Control)ctl).Height * zoomRateHeight);
                        break;
                }

                ToolStrip ts;
                if ((ts = ctl as ToolStrip) != null)
                {
                    // SizeToFit lets item images follow the strip's scaled size.
                    foreach (ToolStripItem tsi in ts.Items)
                        tsi.ImageScaling = ToolStripItemImageScaling.SizeToFit;
                }
            }

            var dataGridView = ctl as DataGridViewEx;
            if(dataGridView != null)
            {
                // Receives the unclamped HeightScale, not zoomRateHeight.
                dataGridView.ResizeFont(CommonValues.HeightScale);
            }

            float widthRate = CommonValues.WidthScale;
            float heightRate = CommonValues.HeightScale;
            // A separate floor of 0.8, independent of minZoomRate, used for buttons, picture
            // boxes, user controls, table styles and forms: a WidthScale of 0.7 becomes 0.8.
            if (widthRate < 0.8)
                widthRate = 0.8f;
            if (heightRate < 0.8)
                heightRate = 0.8f;

            if (ctl is RoundButton || ctl is Button)
            {
                Button btn = ctl as Button;

                // Width is scaled only when the control is not anchored to exactly Left|Right, not
                // docked Fill, and either at least its preferred width or being enlarged. With
                // width 80 and preferred 90, a rate of 0.9 keeps 80, while 1.2 gives 96. Height is
                // always scaled.
                if (((Control)ctl).Anchor != (AnchorStyles.Left | AnchorStyles.Right) && ((Control)ctl).Dock != DockStyle.Fill
                    && (((Control)ctl).Width >= ((Control)ctl).PreferredSize.Width || widthRate > 1f))
                    ((Control)ctl).Width = (int)(((Control)ctl).Width * widthRate);

                ((Control)ctl).Height = (int)(((Control)ctl).Height * heightRate);

                RoundButton rbtn;
                if ((rbtn = ctl as RoundButton) != null)
                {
                    // The radius uses zoomRateWidth, which is floored at minZoomRate, rather than
                    // widthRate.
                    rbtn.Radius = (int)(rbtn.Radius * zoomRateWidth);
                }
                else if (btn.Image != null)
                {
                    // Reached only when ctl is a Button. The image is rebuilt from the current
                    // image with unclamped scales, so 32x32 at 1.5 and 1.25 becomes 48x40; each
                    // call resizes the previous result again.
                    btn.Image = new Bitmap(btn.Image, (int)(btn.Image.Width * CommonValues.WidthScale), (int)(btn.Image.Height * CommonValues.HeightScale));
                }
            }

            // Scaled on both axes; a user control's children were already scaled by the
            // SetControls recursion.
            if (ctl is PictureBox || ctl is UserControl)
            {
                ((Control)ctl).Width = (int)(((Control)ctl).Width * widthRate);
                ((Control)ctl).Height = (int)(((Control)ctl).Height * heightRate);
            }

            if (ctl is TableLayoutPanel)
            {
                var val = ctl as TableLayoutPanel;

                foreach (RowStyle style in val.RowStyles)
                {
                    // Only Absolute rows and columns are scaled; Percent and AutoSize styles are
                    // left to the layout.
                    if (style.SizeType == SizeType.Absolute)
                        style.Height *= heightRate;
                }

                foreach (ColumnStyle style in val.ColumnStyles)
                {
                    if (style.SizeType == SizeType.Absolute)
                        style.Width *= widthRate;
                }
            }

            Form frm;
            if ((frm = ctl as Form) != null)
            {
                // Resizes the form around its centre: width 800 at 1.25 becomes 1000, and Left
                // shifts by (800-1000)/2 = -100.
                int oldWidth = frm.Width;
                frm.Width = (int)(frm.Width * widthRate);
                frm.Left += (oldWidth - frm.Width) / 2;

                int oldHeight = frm.Height;
                frm.Height = (int)(frm.Height * heightRate);
                frm.Top += (oldHeight - frm.Height) / 2;
            }

            // Margin and padding use the unclamped scales through getNaturalFloor, so a nonzero
            // side never drops to 0: 3 at a scale of 0.25 gives 0.75, which becomes 1.
            var margin = ((Control)ctl).Margin;
            ((Control)ctl).Margin = new Padding(getNaturalFloor(margin.Left * CommonValues.WidthScale),
                                                 getNaturalFloor(margin.Top * CommonValues.HeightScale),
                                                 getNaturalFloor(margin.Right * CommonValues.WidthScale),
                                                 getNaturalFloor(margin.Bottom * CommonValues.HeightScale));

            var padding = ((Control)ctl).Padding;
            ((Control)ctl).Padding = new Padding(getNaturalFloor(padding.Left * CommonValues.WidthScale),
                                                                getNaturalFloor(padding.Top * CommonValues.HeightScale),
                                                                getNaturalFloor(padding.Right * CommonValues.WidthScale),
                                                                getNaturalFloor(padding.Bottom * CommonValues.HeightScale));
        }

        /// <summary>
        /// 向下取整，正数的结果至少为 1
        /// </summary>
        /// <param name="fVal"></param>
        /// <returns></returns>
        private static int getNaturalFloor(float fVal)
        {
            // Rounds toward negative infinity, then lifts positive results of 0 to 1: 2.9 gives 2,
            // 0.4 gives 1, 0 gives 0, and -0.5 gives -1.
            int iVal = (int)Math.Floor(fVal);

            if (fVal > 0)
            {
                if (iVal == 0)
                    iVal = 1;
            }

            return iVal;
        }

        /// <summary>
        /// Reads the UniformWindow attribute from the form, including inherited ones, and returns
        /// null without touching the form when it is absent. Otherwise it builds a regular-style
        /// font from the FontFamily and FontSize values, keeping the form's font unit.
        /// AutoScaleMode is set to None first, so the font change does not trigger automatic
        /// rescaling. The same font is both assigned to the form and returned.
        /// </summary>
        public static Font SetUniformFont(Form frm)
        {
            var attr = PubFuns.GetAttribute<Form>(frm, typeof(UniformWindow), true);
            if (attr != null)
            {
                Font font = null;
                string name = PubFuns.GetAttributeValue(attr, "FontFamily").ToString();
                float size = Convert.ToSingle(PubFuns.GetAttributeValue(attr, "FontSize"));
                frm.AutoScaleMode = AutoScaleMode.None;
                frm.Font = font = new Font(name, Convert.ToSingle(size), FontStyle.Regular, frm.Font.Unit);

                return font;
            }

            return null;
        }
    }
}
