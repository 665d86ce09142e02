using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.IO.MemoryMappedFiles;
using System.Text;
using System.Threading;
using System.Windows.Forms;
using Newtonsoft.Json;
using Fennemex.Utilities;
using System.Threading.Tasks;
using System.Reflection;
using System.ComponentModel;
using System.Runtime.CompilerServices;

namespace Fennemex.Common
{
    ///<summary>Common helper functions for the ecg project.
    ///</summary>
    public static partial class CommonFuns
    {
        /// <summary>
        /// The lock object is created here so that it exists before any request can be posted to
        /// the main thread context in ExecuteAdvFeatureCall.
        /// </summary>
        static CommonFuns()
        {
            _lockObj = new object();
        }
        private static object _lockObj;

        #region Functions for local messages prompt.

        ///<summary>Prompts the message.
        ///</summary>
        ///<remarks> 
        /// By default, always use this function to show important messages(such as error messages, warnings, etc).
        ///</remarks>
        public static DialogResult PromptMessage(string msgText, int msgType = 0, MessageBoxButtons questionBtns = MessageBoxButtons.OKCancel, params object[] values)
        {
            // Stays None when msgType is neither 0 nor 1, so callers get DialogResult.None and no
            // box is shown.
            DialogResult result = DialogResult.None;
            // msgText is a language key, not display text; it is looked up before formatting so
            // the placeholders come from the translated string.
            msgText = CommonValues.Langs[msgText];
            if (values != null)
            {
                // The translated text must contain matching {n} placeholders for the values
                // passed, otherwise string.Format throws.
                msgText = string.Format(msgText, values);
            }
            // Type 0 always shows a single OK button and ignores questionBtns; type 1 shows
            // questionBtns with a question icon.
            if (msgType == 0)
            {
                result = MessageBox.Show(msgText, CommonValues.Langs["24"], MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
            }
            else if (msgType == 1)
            {
                result = MessageBox.Show(msgText, CommonValues.Langs["24"], questionBtns, MessageBoxIcon.Question);
            }
            return result;
        }

        /// <summary>Shows the error message.
        /// </summary>
        /// 
        ///<remarks> 
        /// By default, always use this function to show error messages.
        ///</remarks>
        public static void PromptError(string msgText, string caption = "", bool isWarning = false)
        {
            string tempCaption;
            // Both msgText and a non-empty caption are language keys; an empty caption falls back
            // to key "24".
            msgText = CommonValues.Langs[msgText];
            if (string.IsNullOrEmpty(caption))
            {
                tempCaption = CommonValues.Langs["24"];
            }
            else
            {
                tempCaption = CommonValues.Langs[caption];
            }

            MessageBox.Show(msgText, tempCaption, MessageBoxButtons.OK, isWarning ? MessageBoxIcon.Warning : MessageBoxIcon.Error);
        }

        /// <summary>Shows the error message.
        /// </summary>
        /// 
        ///<remarks> 
        /// By default, always use this function to show error messages.
        ///</remarks>
        public static void PromptError(IWin32Window owner, string msgText, string caption = "", bool isWarning = false)
        {
            string tempCaption;
            // Without an owner window this falls back to the overload that shows an unowned box.
            if (owner == null)
            {
                PromptError(msgText, caption, isWarning);
                return;
            }
            msgText = CommonValues.Langs[msgText];
            if (string.IsNullOrEmpty(caption))
            {
                tempCaption = CommonValues.Langs["24"];
            }
            else
            {
                tempCaption = CommonValues.Langs[caption];
            }
            MessageBox.Show(owner, msgText, tempCaption, MessageBoxButtons.OK, isWarning ? MessageBoxIcon.Warning : MessageBoxIcon.Error);
        }
        #endregion

        /// <summary>Determines whether files are available, i.e. not occupied by another process.
        /// </summary>
        /// <param name="fileFullName">Full name of the file.</param>
        /// <param name="duration">Wait time duration(ms).</param>
        /// <returns>
        ///   <c>true</c> if file available; otherwise, <c>false</c>.
        /// </returns>
        public static async Task<bool> IsFileAvailable(string fileFullName, int duration)
        {
            // Polls until the file can be opened with FileShare.None or the duration runs out;
            // returns false if the file never appears.
            bool result = false;
            Stopwatch st = Stopwatch.StartNew();
            while (st.ElapsedMilliseconds <= duration)
            {
                if (File.Exists(fileFullName))
                {
                    try
                    {
                        // Opening with FileShare.None only succeeds when no other handle is open
                        // on the file, which is the test for "not occupied".
                        using (FileStream fs = File.Open(fileFullName, FileMode.Open, FileAccess.Read, FileShare.None))
                        {
                            result = true;
                            break;
                        }
                    }
                    catch
                    {
                    }
                }
                // Waits 10 ms between tries without blocking the caller, so a duration of 500
                // gives roughly 50 attempts.
                await Task.Delay(10).ConfigureAwait(false);
            }
            return result;
        }

        /// <summary>Gets the maximum text box length
        /// </summary>
        /// <param name="g">Graphics.</param>
        /// <param name="content">String value displayed onto text box.</param>
        /// <param name="textFont">Dispalyed font.</param>
        /// <param name="rect">Total display rectangle.</param>
        /// <param name="sf">String format specified.</param>
        /// <param name="maxLineWidth">Maximum display width.</param>
        /// <returns>Count of the characters fitted.</returns>
        public static int GetMaxLengthOfTextArea(Graphics g, string content, Font textFont, Rectangle rect, StringFormat sf, out float maxLineWidth)
        {
            char[] chars;
            int charFitted;
            float charHeight;
            StringBuilder displays;
            StringFormatFlags sff;
            int i;
            SizeF charSize, fullSize;
            chars = content.ToCharArray();
            charFitted = 0;
            displays = new StringBuilder();
            // record the content formatting flag
            sff = sf.FormatFlags;
            // Measuring with NoWrap and LineLimit gives the width of one line only; the caller's
            // flags are saved first and put back before returning.
            sf.FormatFlags = StringFormatFlags.MeasureTrailingSpaces | StringFormatFlags.NoWrap | StringFormatFlags.LineLimit;
            fullSize = g.MeasureString(content, textFont, rect.Width, sf);
            // The full content measured within rect.Width is the widest line allowed, and each
            // growing prefix is compared against it.
            maxLineWidth = fullSize.Width;
            // measure each character until the qualified size has been reached
            for (i = 0; i < content.Length; i++)
            {
                charSize = g.MeasureString(displays.ToString() + chars[i].ToString(), textFont, 0, sf);
                charHeight = charSize.Height;
                // A prefix wider than the limit is still accepted when it overshoots by less than
                // a fifth of the character height; for a 20 px high font that allows up to 4 px of
                // overshoot.
                if (charSize.Width < maxLineWidth)
                {
                    displays.Append(chars[i]);
                }
                else if (Math.Abs(charSize.Width - maxLineWidth) < charHeight / 5f)
                {
                    displays.Append(chars[i]);
                }
                else
                {
                    // Stops at the first character that no longer fits, so charFitted is the
                    // length of the longest fitting prefix.
                    break;
                }
                charFitted++;
            }
            sf.FormatFlags = sff; // restore the original format flags
            return charFitted;
        }

        /// <summary>Set the measures visible specified.
        /// </summary>
        /// <param name="reportInfo">The report information.</param>
        /// <param name="visible">Whether the measure visible shoule be set to.</param>
        public static void SetMeasureItemVisible(PropertyReportInfo reportInfo, bool visible)
        {
            // Each name must be a property of PropertyReportInfo; an unknown name makes the
            // descriptor lookup return null and the cast fails.
            setPropertyVisible(reportInfo, "PmakerResult", visible);
            setPropertyVisible(reportInfo, "PmakerTwave", visible);
            setPropertyVisible(reportInfo, "PmakerSTChange", visible);
            setPropertyVisible(reportInfo, "PmakerSinusARR", visible);
            setPropertyVisible(reportInfo, "PmakerFm", visible);
            setPropertyVisible(reportInfo, "PmakerSREnergy", visible);
            setPropertyVisible(reportInfo, "PmakerMeasure", visible);
        }

        /// <summary>Sets the property visible.
        /// </summary>
        /// <param name="reportInfo">Object to be set with properties visibility.</param>
        /// <param name="propertyName">Name of the property.</param>
        /// <param name="visible">if set to <c>true</c> [visible].</param>
        private static void setPropertyVisible(object reportInfo, object propertyName, bool visible)
        {
            Type designType;
            AttributeCollection attrs;

            designType = typeof(DesignerSerializationVisibilityAttribute);
            if (TypeDescriptor.GetProperties(reportInfo)[(string)propertyName] == null) return;

            // Reads the attribute collection that the property grid uses for this property.
            attrs = (AttributeCollection)(((MemberDescriptor)TypeDescriptor.GetProperties(reportInfo)[(string)propertyName]).Attributes);

            // Writes the non-public "visibility" field of the
            // DesignerSerializationVisibilityAttribute through reflection, so the change applies
            // to the shared attribute instance and not just this one object.
            designType.GetField("visibility", BindingFlags.NonPublic | BindingFlags.Instance).SetValue(attrs[designType], visible);
        }

        /// <summary>Gets the text for rv5 and sv1.
        /// </summary>
        /// <param name="rv5">The rv5.</param>
        /// <param name="sv1">The sv1.</param>
        /// <param name="ratioText">Rv5/Sv1 displayed text.</param>
        /// <param name="plusText">(Rv5+Sv1) displayed text.</param>
        /// <param name="forReport">if set to <c>true</c> [for report].</param>
        public static void GetTextForRv5Sv1(double? rv5, double? sv1, out string ratioText, out string plusText, bool forReport = false)
        {
            // Not forReport gives "rv5/sv1 unit" with each side always formatted; forReport
            // returns the empty text when both values are empty.
            ratioText = plusText = "";
            if (!forReport)
            {
                ratioText = GetTextForMeasureValue(rv5, 3) + "/" + GetTextForMeasureValue(sv1, 3) + " " + CommonValues.Langs["RD_Unit_V"];
            }
            else
            {
                ratioText = GetTextForMeasureValue(true, CommonValues.Langs["RD_Unit_V"], (double?)rv5, (double?)sv1);
            }

            // The sum stays null unless both values are present.
            double? plus = null;
            if ((rv5 != null) && (sv1 != null))
            {
                // The invalid marker -32768 counts as 0 here, so rv5 = 1.2 and sv1 = -0.8 give
                // 2.0, while rv5 = 1.2 and sv1 = -32768 give 1.2.
                double rv5abs = Math.Abs(ConvertInvalidValue(rv5) ?? 0);
                double sv1abs = Math.Abs(ConvertInvalidValue(sv1) ?? 0);
                plus = rv5abs + sv1abs;
            }
            if (!forReport)
            {
                plusText = GetTextForMeasureValue(plus, 3) + " " + CommonValues.Langs["RD_Unit_V"];
            }
            else
            {
                plusText = GetTextForMeasureValue(true, CommonValues.Langs["RD_Unit_V"], plus);
            }
        }

        /// <summary>Helper function to translate invalid values.
        /// Converts the invalid value marker to null.
        /// </summary>
        /// <param name="val">The value to convert.</param>
        /// <returns>The compatible form of the value.</returns>
        public static int? ConvertInvalidValue(int? val)
        {
            // -32768 is the marker for a missing measurement; null stays null.
            if (val == -32768)
            {
                return null;
            }
            return val;
        }

        /// <summary>Helper functon to translate invalid values.
        /// Converts the invalid value marker to null.
        /// </summary>
        /// <param name="val">The value to convert.</param>
        /// <returns>The compatible form of the value.</returns>
        public static double? ConvertInvalidValue(double? val)
        {
            if (val == -32768)
            {
                return null;
            }

            return val;
        }

        /// <summary>Converts the parameter value to target string text.
        /// </summary>
        /// <param name="paraValue">The parameter value.</param>
        /// <returns>The converted value by the specified convertor.</returns>
        public static string ConvertParaValue(int paraValue)
        {
            // Zero is shown as an empty string, so a real zero cannot be told apart from an unset
            // value.
            if (paraValue == 0)
            {
                return "";
            }
            else
            {
                return paraValue.ToString();
            }
        }

        /// <summary>Converts the parameter value to target string text.
        /// </summary>
        /// <param name="paraValue">The parameter value.</param>
        /// <returns>The converted value by the specified convertor.</returns>
        public static string ConvertParaValue(float paraValue)
        {
            if (paraValue == 0)
            {
                return "";
            }
            else
            {
                return paraValue.ToString();
            }
        }

        /// <summary>Retrieves the sub controls of the specified type.
        /// </summary>
        /// <typeparam name="T">The type of the control to retrieve, must be extended from System.Windows.Forms.Control.</typeparam>
        /// <param name="parent">The parent control from whom to retrieve.</param>
        /// <param name="reverted">if set to <c>true</c> [revert sequence by list insertion].</param>
        /// <param name="includeSelf">if set to <c>true</c> the parent is added first.</param>
        /// <returns>The sub controls found.</returns>
        public static List<T> RetriveSubControls<T>(Control parent, bool reverted = false, bool includeSelf = false) where T : Control
        {
            Control curCtrl;
            List<T> list;

            // With includeSelf the parent is added even when it is not of type T, in which case a
            // null entry is added.
            list = new List<T>();
            if (includeSelf)
            {
                list.Add(parent as T);
            }
            Stack<Control> stack;
            stack = new Stack<Control>();
            // Walks the whole control tree depth-first with an explicit stack instead of
            // recursion.
            stack.Push(parent);
            while (stack.Count > 0)
            {
                curCtrl = stack.Pop();
                if (curCtrl.Controls != null)
                {
                    foreach (Control control in curCtrl.Controls)
                    {
                        stack.Push(control);
                    }
                }
                // The parent itself is never added here; includeSelf handles it above.
                if (!curCtrl.Equals(parent) && curCtrl is T)
                {
                    // By default every match is inserted at the front, which reverses the order in
                    // which the stack visits them; reverted keeps the visit order.
                    if (!reverted)
                        list.Insert(0, curCtrl as T);
                    else
                        list.Add(curCtrl as T);
                }
            }
            return list;
        }

        /// <summary>Gets the full path of the specified control.
        /// </summary>
        /// <param name="ctrl">The control.</param>
        /// <param name="spliter">The path spliter.</param>
        /// <returns>The full path of the control.</returns>
        public static string GetControlFullPath(Control ctrl, string spliter = ".")
        {
            StringBuilder sb;
            sb = new StringBuilder();
            while (true)
            {
                if (ctrl == null)
                {
                    break;
                }
                // Builds the path from the control up to the root; a form named "Main" holding a
                // panel "P1" with a button "Ok" gives "Main.P1.Ok".
                sb.Insert(0, spliter + ctrl.Name);
                ctrl = ctrl.Parent;
            }
            // Only '.' is trimmed, so with another spliter the result keeps a leading spliter.
            return sb.ToString().TrimStart(new char[] { '.' });
        }

        /// <summary>Gets the control with specified type in parent path.
        /// </summary>
        /// <param name="ctl">The control to get type object from.</param>
        /// <param name="parentType">The parent type, can be both class or UserControl</param>
        /// <returns>The specified control, eg. to determine whether is Form class.</returns>
        public static Control GetSpecifiedParent(Control ctl, Type parentType)
        {
            while (true)
            {
                // Only ancestors are tested, never ctl itself; reaching the root without a match
                // gives null.
                if (ctl.Parent == null)
                {
                    // root may not be the same type
                    return null;
                }
                if (parentType.IsInstanceOfType(ctl.Parent))
                {
                    return ctl.Parent;
                }
                // Recurses one level up; the loop never repeats because every branch returns.
                return GetSpecifiedParent(ctl.Parent, parentType);      
            }
        }

        /// <summary>Initializes the dictionary data to combobox.
        /// </summary>
        /// <param name="cbo">The cbo to be initialized.</param>
        /// <param name="dict">The dictionary.</param>
        /// <param name="includeAll">if set to <c>true</c> [include all].</param>
        public static void InitCommboBoxItems(ComboBox cbo, Dictionary<int, string> dict, bool includeAll = false)
        {
            List<ListItem> list = new List<ListItem>();
            // Items keep the dictionary's enumeration order.
            foreach (var key in dict.Keys)
            {
                list.Add(new ListItem(key, dict[key]));
            }

            if (includeAll)
            {
                // The "all" item uses key "0", so a dictionary that already has key 0 will show
                // two items with that value.
                list.Add(new ListItem("0", CommonValues.Langs["31"]));
            }
            cbo.ValueMember = "Value";
            cbo.DisplayMember = "Text";
            // ValueMember and DisplayMember must be set before DataSource so the binding picks
            // them up.
            cbo.DataSource = list;
            // Clears the automatic selection of the first item that binding causes.
            cbo.SelectedIndex = -1;
            if (includeAll)
            {
                // Selects the "all" item by its value when it was added.
                cbo.SelectedValue = "0";
            }
        }

        /// <summary>Initializes the persistent dictionary data to combobox.
        /// </summary>
        /// <typeparam name="Tkey">The key type of the dictionary.</typeparam>
        /// <param name="cbo">The cbo to be initialized.</param>
        /// <param name="dict">The dictionary.</param>
        /// <param name="includeAll">if set to <c>true</c> [include all].</param>
        public static void InitCommboBoxItems<Tkey>(ComboBox cbo, PersistDictionary<Tkey> dict, bool includeAll = false)
        {
            List<ListItem> list = new List<ListItem>();
            foreach (var pair in dict)
            {
                list.Add(new ListItem(pair.Key, dict[pair.Key]));
            }

            if (includeAll)
            {
                list.Add(new ListItem("0", CommonValues.Langs["31"]));
            }
            cbo.ValueMember = "Value";
            cbo.DisplayMember = "Text";
            cbo.DataSource = list;
            cbo.SelectedIndex = -1;
            if (includeAll)
            {
                cbo.SelectedValue = "0";
            }
        }

        /// <summary>Gets the maximum combobox item width from all items in the list.
        /// </summary>
        /// <param name="cbx">The combobox control has items.</param>
        /// <param name="maxWidth">The maximum width, if passed, the calculated width cannot exceed it.</param>
        /// <returns>The maximum width.</returns>
        public static int GetMaxWidthOfComboxItems(ComboBox cbx, int maxWidth = 0)
        {
            int maxWidthLocal;
            Graphics g = null;
            try
            {
                // Starts from the current control width, so the result is never narrower than the
                // combobox unless maxWidth caps it.
                maxWidthLocal = cbx.Width;
                int count = cbx.Items.Count;
                if (count > 0)
                {
                    // A Graphics is only created when there are items, and it is disposed in
                    // finally even if measuring throws.
                    g = cbx.CreateGraphics();
                    g.PageUnit = GraphicsUnit.Pixel;
                    for (int i = 0; i < cbx.Items.Count; i++)
                    {
                        string itemText = cbx.GetItemText(cbx.Items[i]);
                        SizeF itemSize = g.MeasureString(itemText, cbx.Font);
                        // Convert.ToInt32 rounds to nearest, so a text 120.6 px wide counts as
                        // 121.
                        int maxWidthCurrent = Convert.ToInt32(itemSize.Width);
                        if (maxWidthLocal < maxWidthCurrent)
                        {
                            maxWidthLocal = (int)maxWidthCurrent;
                        }
                    }
                }
            }
            finally
            {
                g?.Dispose();
            }
            if (maxWidth > 0)
            {
                // maxWidth of 0 or less means no cap.
                maxWidthLocal = Math.Min(maxWidthLocal, maxWidth);
            }
            return maxWidthLocal;
        }

        /// <summary>Invokes the action on the control's thread when required; nothing is done if the control handle is not created.
        /// </summary>
        /// <param name="ctl">The control to invoke from.</param>
        /// <param name="action">The Action to be executed.</param>
        public static void InvokeIfRequired(this Control ctl, MethodInvoker action)
        {
            try
            {
                if (ctl != null)
                {
                    // Invoking on a control without a handle would throw, so the action is skipped
                    // instead.
                    if (!ctl.IsHandleCreated)
                    {
                        return;
                    }
                    if (ctl.InvokeRequired)
                    {
                        // Invoke blocks until the UI thread has run the action.
                        ctl.Invoke(action);
                    }
                    else
                    {
                        action();
                    }
                }
            }
            catch (Exception)
            {
            }
        }

        /// <summary>Deinitializes graphics information.
        /// </summary>
        /// <param name="graphics">The graphics.</param>
        public static void DeinitGraphicsInfo(List<GraphicsInfo> graphics)
        {
            // Disposes each canvas and then empties the list, so the entries must not be used
            // afterwards.
            if (graphics != null && graphics.Count > 0)
            {
                foreach (var graphic in graphics)
                {
                    if (graphic.Canvas != null)
                    {
                        graphic.Canvas.Dispose();
                    }
                }
            }
            if (graphics != null)
            {
                graphics.Clear();
            }
        }

        /// <summary>Deinitializes graphics information.
        /// </summary>
        /// <param name="graphics">The graphics.</param>
        public static void DeinitGraphicsInfo(List<GraphicsInfoAdv> graphics)
        {
            // Same rule as the GraphicsInfo overload: canvases are disposed and the list is
            // emptied.
            if (graphics != null && graphics.Count > 0)
            {
                foreach (var graphic in graphics)
                {
                    if (graphic.Canvas != null)
                    {
                        graphic.Canvas.Dispose();
                    }
                }
            }
            if (graphics != null)
            {
                graphics.Clear();
            }
        }

        #region Functions for images preparements.
        ///<summary>Gets the image from specified file flie.
        ///</summary>
        ///<param name="filePath">Specified flie path.</param>
        ///<param name="keepOriginalSize">Keep the image size if true.</param>
        ///<param name="width">Width if it should be adjusted.</param>
        ///<param name="height">Height if it should be adjusted.</param>
        public static Image GetImageFromFile(string filePath, bool keepOriginalSize = false, int width = 0, int height = 0)
        {
            // initialize our variables...
            Image returnImage = null;
            // if the file exists, proceed...
            if (File.Exists(filePath))
            {
                // The file is read fully into memory so the returned image does not keep the file
                // open or locked.
                using (FileStream fileStream = new FileStream(filePath, FileMode.Open))
                {
                    // get the byte array that is our file
                    byte[] fileData = new byte[fileStream.Length];
                    // A single Read call is trusted to fill the buffer with the whole file.
                    fileStream.Read(fileData, 0, fileData.Length);
                    // populate our memory array
                    using (MemoryStream mStream = new MemoryStream(fileData))
                    {
                        // check to make sure there is an image in the array
                        if (fileData.Length != 0)
                        {
                            // An empty file leaves returnImage null.
                            mStream.Position = 0;
                            Image tempImage = Image.FromStream(mStream);
                            int imgWidth = tempImage.Width;
                            int imgHeight = tempImage.Height;
                            if (keepOriginalSize)
                            {
                                // With keepOriginalSize a copy at the original size is returned,
                                // since the decoded image's stream is disposed when this block ends.
                                returnImage = new Bitmap(tempImage);
                            }
                            else
                            {
                                if (width == 0 && height == 0)
                                {
                                    // With no target size the image is scaled to 150 px high
                                    // keeping its aspect ratio; 300x200 becomes 225x150.
                                    returnImage = new Bitmap(tempImage, (int)(150f * tempImage.Width / tempImage.Height), 150);
                                }
                                else
                                {
                                    // Fits inside width x height keeping the aspect ratio: 300x200
                                    // into 150x150 has ratio 1.5 >= 1, so it becomes 150x100.
                                    if ((double)imgWidth / imgHeight >= (double)width / height)
                                    {
                                        // Multiplying before dividing keeps integer precision:
                                        // 200*150/300 = 100.
                                        imgHeight = imgHeight * width / imgWidth;
                                        imgWidth = width;
                                    }
                                    else
                                    {
                                        // Height bound case: 200x400 into 150x150 becomes 75x150.
                                        imgWidth = height * imgWidth / imgHeight;
                                        imgHeight = height;
                                    }
                                    returnImage = new Bitmap(tempImage, imgWidth, imgHeight);
                                }
                                // The source image is disposed only when a scaled copy was made.
                                tempImage.Dispose();
                            }
                        }
                        //cleanup...
                        mStream.Close();
                    }
                    fileStream.Close();
                }
            }
            //send back our image...
            return returnImage;
        }

        /// <summary>Retrieves the image as specified proportion.
        /// </summary>
        /// <param name="imageFilePath">The source image file path.</param>
        /// <param name="wRefer">The width refered.</param>
        /// <param name="hRefer">The height referer.</param>
        /// <returns>The fitted image.</returns>
        public static Bitmap GetFittedImage(string imageFilePath, int wRefer, int hRefer)
        {
            int wDest, hDest;
            // Loads at original size so the scaling below starts from the real dimensions.
            Image origImg = GetImageFromFile(imageFilePath, true);
            if (origImg == null)
            {
                return null;
            }
            // A positive wRefer wins over hRefer; the height follows the aspect ratio, so 400x300
            // with wRefer 200 gives 200x150.
            if (wRefer > 0)
            {
                // calculate the units
                hDest = 0;
                hDest = Convert.ToInt32(wRefer * ((float)origImg.Height / (float)origImg.Width));
                Bitmap newImage = new Bitmap(origImg, wRefer, hDest);
                origImg = null;
                return newImage;
            }
            // Used only when wRefer is not positive; 400x300 with hRefer 150 gives 200x150.
            if (hRefer > 0)
            {
                wDest = 0;
                wDest = Convert.ToInt32(hRefer * ((float)origImg.Width / (float)origImg.Height));
                return new Bitmap(origImg, wDest, hRefer);
            }
            // Both references zero or negative give null.
            return null;
        }

        /// <summary>Retrieves the image as specified proportion.
        /// </summary>
        /// <param name="img">The source image.</param>
        /// <param name="wRefer">The width refered.</param>
        /// <param name="hRefer">The height referer.</param>
        /// <returns>The fitted image.</returns>
        public static Bitmap GetFittedImage(Bitmap img, int wRefer, int hRefer)
        {
            int wDest, hDest;
            hDest = 0;
            wDest = 0;
            // The same width-first rule as the file overload; the size is worked out from the
            // source ratio.
            if (wRefer > 0)
            {
                wDest = wRefer;
                hDest = Convert.ToInt32(wRefer * ((float)img.Height / (float)img.Width));
            }
            else if (hRefer > 0)
            {
                wDest = Convert.ToInt32(hRefer * ((float)img.Width / (float)img.Height));
                hDest = hRefer;
            }
            else
            {
                return null;
            }
            Bitmap result;
            // The source is scaled to the computed size, then converted to 8bpp indexed.
            using (Bitmap scaled = new Bitmap(img, wDest, hDest))
                result = scaled.Clone(new Rectangle(0, 0, wDest, hDest), System.Drawing.Imaging.PixelFormat.Format8bppIndexed) as Bitmap;
            // The source bitmap is disposed here, so the caller must not use it after this call.
            img.Dispose();
            img = null;
            return result;
        }

        /// <summary>Resizes the image
        /// </summary>
        /// <param name="img">Incoming image.</param>
        /// <param name="size">Destination size.</param>
        /// <returns>Resized image.</returns>
        public static Bitmap GetResizedImage(Bitmap img, Size size)
        {
            Bitmap result;
            // Scales to size, converts to 8bpp indexed and disposes the input bitmap.
            using (Bitmap scaled = new Bitmap(img, size))
                result = scaled.Clone(new Rectangle(0, 0, size.Width, size.Height), System.Drawing.Imaging.PixelFormat.Format8bppIndexed) as Bitmap;
            img.Dispose();
            img = null;
            return result;
        }
        #endregion

        /// <summary>Keeps the white space of a configuration document as it stands.
        /// </summary>
        public static void SetupEncoding(System.Xml.XmlDocument doc, bool preserveWhitespace)
        {
            doc.PreserveWhitespace = preserveWhitespace;
        }

        /// <summary>Gets the lead layouts in different led modes
        /// </summary>
        /// <param name="leadMode">The led mode.</param>
        /// <returns>The layouts.</returns>
        public static List<ListItem> GetLayouts(int leadMode)
        {
            List<ListItem> layouts;

            layouts = new List<ListItem>();

            // Each lead mode maps to a fixed range of layout indexes; an unknown mode gives an
            // empty list.
            switch (leadMode)
            {
                case 0:
                    {
                        // Mode 0 offers only layout 12.
                        layouts.Add(new ListItem(12, SysConstants.Layouts[12]));
                    }
                    break;
                case 1:
                    {
                        // Mode 1 offers layouts 0 through 5.
                        for (int i = 0; i <= 5; i++)
                        {
                            layouts.Add(new ListItem(i, SysConstants.Layouts[i]));
                        }
                    }
                    break;
                case 2:
                    {
                        // Mode 2 offers layouts 10 and 11.
                        for (int i = 10; i <= 11; i++)
                        {
                            layouts.Add(new ListItem(i, SysConstants.Layouts[i]));
                        }
                    }
                    break;
                case 3:
                    {
                        // Mode 3 offers layouts 6 through 9.
                        for (int i = 6; i <= 9; i++)
                        {
                            layouts.Add(new ListItem(i, SysConstants.Layouts[i]));
                        }
                    }
                    break;
                case 4:
                    {
                        // Mode 4 offers layouts 13 through 16.
                        for (int i = 13; i <= 16; i++)
                        {
                            layouts.Add(new ListItem(i, SysConstants.Layouts[i]));
                        }
                    }
                    break;
            }
            return layouts;
        }

        /// <summary>Gets the layout tuple.
        /// </summary>
        /// <param name="layoutIndex">Index of the layout.</param>
        /// <returns>Layout's tuple value</returns>
        public static Tuple<int, int, int> GetLayoutTuple(int layoutIndex)
        {
            string[] layoutSplitedStr;

            // Layout text is split on 'x' and '+', so text such as "3x4+1" gives (3, 4, 1) and
            // "6x2" gives (6, 2, 0).
            layoutSplitedStr = SysConstants.Layouts[layoutIndex].Split(new char[] { 'x', '+' });

            // The third item is the rhythm strip count used by GetRelatedLeads; it is 0 when there
            // is no '+' part.
            return new Tuple<int, int, int>(Convert.ToInt32(layoutSplitedStr[0]), Convert.ToInt32(layoutSplitedStr[1]), layoutSplitedStr.Length > 2 ? Convert.ToInt32(layoutSplitedStr[2]) : 0);
        }

        ///<summary> Helper function to get leads from our reference data
        /// </summary>
        /// <param name="leadMode">Current lead mode.</param>
        /// <param name="tissues">Specified lead system.</param>
        /// <returns>Lead entries.</returns>
        public static List<Lead> GetLeads(int leadMode, Tissues tissues)
        {
            List<Lead> leadList;
            string leadStr;
            string[] leadStrList;

            leadStr = string.Empty;
            leadList = new List<Lead>();

            // Any other lead mode leaves leadStr empty, and splitting that gives one lead with an
            // empty name.
            if (leadMode == 0)
            {
                leadStr = SysConstants.ECG_LT_STANDARD[0];
            }
            else if (leadMode == 1)
            {
                leadStr = SysConstants.ECG_LT_SYSTEM[tissues];
            }
            else if (leadMode == 2)
            {
                leadStr = SysConstants.ECG_LT_STANDARD[2];
            }
            else if (leadMode == 3)
            {
                leadStr = SysConstants.ECG_LT_STANDARD[3];
            }

            // Lead names come as a comma-separated list.
            leadStrList = leadStr.Split(new char[] { ',' });
            for (int i = 0; i < leadStrList.Length; i++)
            {
                int tempIdx = i;
                // In mode 2 entries from the 13th on skip three indexes, so entry 12 gets index 15
                // and entry 13 gets index 16.
                if (leadMode == 2 && i >= 12)
                {
                    tempIdx = i + 3;
                }
                Lead tempLead;
                tempLead = new Lead();
                tempLead.Index = tempIdx;
                // The alias always uses the list position i, not the shifted index.
                tempLead.Alias = SysConstants.LeadAlias[i];
                tempLead.RealName = leadStrList[i];
                leadList.Add(tempLead);
            }
            return leadList;
        }

        /// <summary>Gets the related leads which rawed individually.
        /// </summary>
        /// <param name="leadMode">The lead mode.</param>
        /// <param name="LeadSystem">The lead system.</param>
        /// <param name="layoutIndex">Index of the layout.</param>
        /// <param name="singleRhythm">The single rhythm.</param>
        /// <param name="threeRhythm1">The three rhythm1.</param>
        /// <param name="threeRhythm2">The three rhythm2.</param>
        /// <param name="threeRhythm3">The three rhythm3.</param>
        /// <param name="oneLeadOnly">if set to <c>true</c> [one lead only].</param>
        /// <param name="rawLeadOnly">if set to <c>true</c> no rhythm leads are added.</param>
        /// <returns>The related leads.</returns>
        public static List<Lead> GetRelatedLeads(int leadMode, Tissues LeadSystem, int layoutIndex, int singleRhythm, int threeRhythm1, int threeRhythm2, int threeRhythm3, bool oneLeadOnly = false, bool rawLeadOnly = false)
        {
            Lead rythm;
            Tuple<int, int, int> layoutTuple;
            List<Lead> relatedLeads;

            layoutTuple = GetLayoutTuple(layoutIndex);
            relatedLeads = new List<Lead>();
            rythm = new Lead();

            rythm = new Lead();
            // Rhythm strips are indexed 100 plus the source lead, which keeps them apart from the
            // raw leads; GetPointCount strips the offset with % 100.
            rythm.Index = 100 + singleRhythm;
            rythm.Alias = SysConstants.LeadAlias[singleRhythm];
            // The one-lead case keeps the alias as its name; the other cases replace it with the
            // name from the lead list.
            rythm.RealName = SysConstants.LeadAlias[singleRhythm];

            if (oneLeadOnly)
            {
                relatedLeads.Add(rythm);
            }
            else
            {
                relatedLeads = GetLeads(leadMode, LeadSystem);
                if (!rawLeadOnly)
                {
                    if (layoutTuple.Item3 == 1)
                    {
                        // The rhythm source is looked up by list position, so singleRhythm must be
                        // below the number of leads.
                        rythm.RealName = relatedLeads[singleRhythm].RealName;
                        relatedLeads.Add(rythm);
                    }
                    else if (layoutTuple.Item3 == 3)
                    {
                        // Three rhythm strips are added in order 1, 2, 3, each with its 100-offset
                        // index and the name of its source lead.
                        Lead lead;
                        lead = new Lead();
                        lead.Index = 100 + threeRhythm1;
                        lead.Alias = SysConstants.LeadAlias[threeRhythm1];
                        lead.RealName = relatedLeads[threeRhythm1].RealName;
                        relatedLeads.Add(lead);
                        lead = new Lead();
                        lead.Index = 100 + threeRhythm2;
                        lead.Alias = SysConstants.LeadAlias[threeRhythm2];
                        lead.RealName = relatedLeads[threeRhythm2].RealName;
                        relatedLeads.Add(lead);
                        lead = new Lead();
                        lead.Index = 100 + threeRhythm3;
                        lead.Alias = SysConstants.LeadAlias[threeRhythm3];
                        lead.RealName = relatedLeads[threeRhythm3].RealName;
                        relatedLeads.Add(lead);
                    }
                }
            }
            return relatedLeads;
        }

        /// <summary>Gets the information of wave setting from current setting.
        /// </summary>
        /// <param name="originalSetting">The original wave setting.</param>
        /// <returns>The wave setting.</returns>
        public static WaveSettings GetWaveSettingInfo(WaveSettings originalSetting)
        {
            WaveSettings waveSetting;
            waveSetting = new WaveSettings();
            // The new settings come from the current global ECG settings, not from
            // originalSetting.
            waveSetting.Gain = CommonValues.EcgSettings.Gain;
            waveSetting.ScanSpeed = CommonValues.EcgSettings.PaperSpeed;
            waveSetting.GridVisible = CommonValues.EcgSettings.ShowGrid == 1;
            // LeadModesInfo positions 0 to 3 feed the 6-, 12-, 15- and 18-lead layouts.
            waveSetting.Layout_6 = ((LeadModeInfo)CommonValues.EcgSettings.LeadModesInfo[0]).LayoutIndex;
            waveSetting.Layout_12 = ((LeadModeInfo)CommonValues.EcgSettings.LeadModesInfo[1]).LayoutIndex;
            waveSetting.Layout_15 = ((LeadModeInfo)CommonValues.EcgSettings.LeadModesInfo[2]).LayoutIndex;
            waveSetting.Layout_18 = ((LeadModeInfo)CommonValues.EcgSettings.LeadModesInfo[3]).LayoutIndex;
            // Only channel width and grid color are taken from the original settings.
            if (originalSetting != null)
            {
                waveSetting.ChannelWidth = originalSetting.ChannelWidth;
                waveSetting.GridColor = originalSetting.GridColor;
            }
            return waveSetting;
        }

        #region Public Functions for getting ecg info.
        ///<summary>Gets the point count of the first related lead found in the ecg data.
        ///</summary>
        ///<param name="ecgData">The ecg data.</param>
        ///<param name="relatedLeads">Reference leads list.</param>
        public static int GetPointCount(Dictionary<int, PointD[]> ecgData, List<Lead> relatedLeads)
        {
            int pointCount = 0;
            foreach (var lead in relatedLeads)
            {
                // only one valid read data is required.
                int leadIdx = lead.Index % 100;
                // Leads missing from the data are skipped; with no match the count is 0.
                if (ecgData.ContainsKey(leadIdx))
                {
                    pointCount = ecgData[leadIdx].Length;
                    break;
                }
            }
            return pointCount;
        }

        /// <summary>Gets the vectors related leads.
        /// </summary>
        /// <param name="leadMode">The lead mode.</param>
        /// <returns>Related leads configured.</returns>
        public static List<Lead> GetVectorLeads(int leadMode)
        {
            List<Lead> leadList = new List<Lead>();
            string leadName = string.Empty;
            // Only mode 0 has vector leads; other modes give an empty list.
            if (leadMode == 0)
            {
                string[] leads = SysConstants.LeadAlias_ADV;
                for (int i = 0; i < leads.Length; i++)
                {
                    Lead tmpLead = new Lead();
                    tmpLead.Index = i;
                    tmpLead.Alias = leads[i];
                    tmpLead.RealName = leads[i];
                    leadList.Add(tmpLead);
                }
            }
            return leadList;
        }

        ///<summary>Converts the Machine type to ecg device type.
        ///</summary>
        ///<param name="machineType">Machine type in db.</param>
        ///<returns>Ecg device type configured.</returns>
        public static EcgDeviceType GetDeviceTypeFromTORTEFEN(int machineType)
        {
            // Machine types 1 through 8 map to the same device type; everything else is unknown.
            if (1 <= machineType && machineType <= 8)
            {
                return EcgDeviceType.Device_iMAC;
            }
            else
            {
                return EcgDeviceType.Device_unknow;
            }
        }

        ///<summary> Gets the user-defined data(static method)
        ///</summary>
        ///<param name="idx">Index of user-defined data.</param>
        ///<param name="waveData">Lead data obatined from ecg.</param>
        ///<returns>The user-defined data.</returns>
        public static short[] GetFrankData(int idx, Dictionary<int, short[]> waveData)
        {
            short[] newData;
            // All leads must be at least as long as lead 0, and leads 0, 1 and 6 through 11 must
            // be present.
            newData = new short[waveData[0].Length];
            for (int i = 0; i < waveData[0].Length; i++)
            {
                // Index 0 to 2 selects the X, Y or Z mix of the leads; any other index gives all
                // zeros.
                if (idx == 0)
                {
                    // The weighted sum is truncated toward zero by the cast to short.
                    newData[i] = (short)(0.61 * waveData[9][i] + 0.171 * waveData[8][i] - 0.781 * waveData[6][i]);
                }
                else if (idx == 1)
                {
                    // 2*lead1 - lead0, divided by 3 and weighted by 0.655, is added to the other
                    // terms.
                    newData[i] = (short)(0.345 * waveData[10][i] - waveData[11][i] + (0.655 * (2 * waveData[1][i] - waveData[0][i])) / 3.0);
                }
                else if (idx == 2)
                {
                    // The whole Z sum is negated before the cast.
                    newData[i] = (short)-(0.133 * waveData[9][i] + 0.736 * waveData[10][i] - 0.264 * waveData[6][i] - 0.374 * waveData[7][i] - 0.231 * waveData[8][i]);
                }
            }
            return newData;
        }

        ///<summary> Gets the user-defined data(for rawdata reading process).
        ///</summary>
        ///<param name="leadIndex">Index of user-defined data.</param>
        ///<param name="leadData">Lead data obatined from ecg.</param>
        ///<returns>The user-defined data.</returns>
        public static List<PointD> GetFrankData(int leadIndex, Dictionary<int, PointD[]> leadData)
        {
            List<PointD> newData;
            newData = new List<PointD>();
            for (int i = 0; i < leadData[0].Length; i++)
            {
                short val = 0;
                PointD point = new PointD(0, 0);
                // Indexes outside 0 to 2 give a point (0, 0) for every sample, so the result
                // length always matches lead 0.
                if (leadIndex >= 0 && leadIndex <= 2)
                {
                    if (leadIndex == 0)
                    {
                        val = (short)(0.61 * leadData[9][i].Val + 0.171 * leadData[8][i].Val - 0.781 * leadData[6][i].Val);
                    }
                    else if (leadIndex == 1)
                    {
                        val = (short)(0.345 * leadData[10][i].Val - leadData[11][i].Val + (0.655 * (2 * leadData[1][i].Val - leadData[0][i].Val)) / 3.0);
                    }
                    else if (leadIndex == 2)
                    {
                        val = (short)-(0.133 * leadData[9][i].Val + 0.736 * leadData[10][i].Val - 0.264 * leadData[6][i].Val - 0.374 * leadData[7][i].Val - 0.231 * leadData[8][i].Val);
                    }
                    // The computed value goes in the first coordinate and the second is always 0.
                    point = new PointD((short)val, 0);
                }
                newData.Add(point);
            }
            return newData;
        }

        ///<summary> Gets the user-defined data(for server ecg).
        ///</summary>
        ///<param name="leadIndex">Index of user-defined data.</param>
        ///<param name="leadData">Lead data obatined from ecg.</param>
        ///<returns>The user-defined data.</returns>
        public static List<PointD> GetFrankData(int leadIndex, Dictionary<int, List<PointD>> leadData)
        {
            List<PointD> newData;
            newData = new List<PointD>();
            for (int i = 0; i < leadData[0].Count; i++)
            {
                short val = 0;
                PointD point = new PointD(0, 0);
                // Same mixing as the array overload, working on lists; every list must be at least
                // as long as lead 0.
                if (leadIndex >= 0 && leadIndex <= 2)
                {
                    if (leadIndex == 0)
                    {
                        val = (short)(0.61 * leadData[9][i].Val + 0.171 * leadData[8][i].Val - 0.781 * leadData[6][i].Val);
                    }
                    else if (leadIndex == 1)
                    {
                        val = (short)(0.345 * leadData[10][i].Val - leadData[11][i].Val + (0.655 * (2 * leadData[1][i].Val - leadData[0][i].Val)) / 3.0);
                    }
                    else if (leadIndex == 2)
                    {
                        val = (short)-(0.133 * leadData[9][i].Val + 0.736 * leadData[10][i].Val - 0.264 * leadData[6][i].Val - 0.374 * leadData[7][i].Val - 0.231 * leadData[8][i].Val);
                    }
                    point = new PointD((short)val, 0);
                }
                newData.Add(point);
            }
            return newData;
        }

        ///<summary> Gets the user-defined data with converted data(for rawdata reading process).
        ///</summary>
        ///<param name="leadIndex">Index of user-defined data.</param>
        ///<param name="leadData">Lead data obatined from ecg.</param>
        ///<returns>The user-defined data.</returns>
        public static List<PointF> GetFrankData2(int leadIndex, Dictionary<int, PointD[]> leadData)
        {
            List<PointF> newData;
            newData = new List<PointF>();
            for (int i = 0; i < leadData[0].Length; i++)
            {
                float xrv = 0F;
                float yrv = 0F;
                PointF point = new PointF();
                // Indexes 3, 4 and 5 select the XY, XZ and ZY planes; any other index gives (0, 0)
                // points.
                if (leadIndex >= 3 && leadIndex <= 5)
                {
                    // All three components are computed in float for every sample even though each
                    // plane uses only two.
                    float dx = 0.61F * leadData[9][i].Val + 0.171F * leadData[8][i].Val - 0.781F * leadData[6][i].Val;
                    float dy = 0.345F * leadData[10][i].Val - leadData[11][i].Val + (0.655F * (2 * leadData[1][i].Val - leadData[0][i].Val)) / 3;
                    float dz = -(0.133F * leadData[9][i].Val + 0.736F * leadData[10][i].Val - 0.264F * leadData[6][i].Val - 0.374F * leadData[7][i].Val - 0.231F * leadData[8][i].Val);

                    if (leadIndex == 3)
                    {
                        xrv = dx;
                        yrv = dy;
                    }
                    else if (leadIndex == 4)
                    {
                        xrv = dx;
                        yrv = dz;
                    }
                    else if (leadIndex == 5)
                    {
                        xrv = dz;
                        yrv = dy;
                    }
                    point = new PointF(xrv, yrv);
                }
                newData.Add(point);
            }
            return newData;
        }

        ///<summary> Gets the user-defined data with converted data(for server ecg).
        ///</summary>
        ///<param name="leadIndex">Index of user-defined data.</param>
        ///<param name="leadData">Lead data obatined from ecg.</param>
        ///<returns>The user-defined data.</returns>
        public static List<PointF> GetFrankData2(int leadIndex, Dictionary<int, List<PointD>> leadData)
        {
            List<PointF> newData;
            newData = new List<PointF>();
            for (int i = 0; i < leadData[0].Count; i++)
            {
                float xrv = 0F;
                float yrv = 0F;
                PointF point = new PointF();
                // Same plane mapping as the array overload: 3 gives (X, Y), 4 gives (X, Z), 5
                // gives (Z, Y).
                if (leadIndex >= 3 && leadIndex <= 5)
                {
                    float dx = 0.61F * leadData[9][i].Val + 0.171F * leadData[8][i].Val - 0.781F * leadData[6][i].Val;
                    float dy = 0.345F * leadData[10][i].Val - leadData[11][i].Val + (0.655F * (2 * leadData[1][i].Val - leadData[0][i].Val)) / 3;
                    float dz = -(0.133F * leadData[9][i].Val + 0.736F * leadData[10][i].Val - 0.264F * leadData[6][i].Val - 0.374F * leadData[7][i].Val - 0.231F * leadData[8][i].Val);

                    if (leadIndex == 3)
                    {
                        xrv = dx;
                        yrv = dy;
                    }
                    else if (leadIndex == 4)
                    {
                        xrv = dx;
                        yrv = dz;
                    }
                    else if (leadIndex == 5)
                    {
                        xrv = dz;
                        yrv = dy;
                    }
                    point = new PointF(xrv, yrv);
                }
                newData.Add(point);
            }
            return newData;
        }
        #endregion

        /// <summary>
        /// Returns the age unit text for ageUnit; Russian plural forms depend on the last digit of
        /// the age.
        /// </summary>
        public static string GetAgeUnits(string ageUnit, string ageStr)
        {
            int ageValue;
            switch (CommonValues.LanguageID)
            {
                // 1049 is the Windows locale ID for Russian.
                case 1049:
                    {
                        ageValue = 0;
                        // Unparsable text leaves the age at 0, which picks the general form.
                        int.TryParse(ageStr, out ageValue);
                        // Ages ending in 1, such as 1, 21 or 11, use the first form when it has
                        // the unit.
                        if (ageValue % 10 == 1)
                        {
                            if (SysConstants.RusAgeUnits1.ContainsKey(ageUnit))
                            {
                                return SysConstants.RusAgeUnits1[ageUnit];
                            }
                        }
                        // Ages ending in 2, such as 2, 22 or 12, use the second form when it has
                        // the unit.
                        if (ageValue % 10 == 2)
                        {
                            if (SysConstants.RusAgeUnits2.ContainsKey(ageUnit))
                            {
                                return SysConstants.RusAgeUnits2[ageUnit];
                            }
                        }
                        if (SysConstants.RusAgeUnits0.ContainsKey(ageUnit))
                        {
                            return SysConstants.RusAgeUnits0[ageUnit];
                        }
                        // An unknown unit falls back to the "Y" entry.
                        return SysConstants.RusAgeUnits0["Y"];
                    }
                default:
                    // Other languages need the unit to be in AgeUnits; an unknown unit throws.
                    return SysConstants.AgeUnits[ageUnit];
            }
        }

        #region Functions for getting int value of specified property current displayed.
        ///<summary>Helper function To get text for specific value.
        ///</summary>
        ///<param name="val">Val need to be converted.</param>
        ///<returns>Returns the text for given value.</returns>
        public static string GetTextForMeasureValue(int? val, bool acceptNegative = false)
        {
            if (val == null)
            {
                return CommonValues.DefaultEmptyValueText;
            }
            // With acceptNegative only -32768 counts as empty; otherwise any negative value does.
            if (acceptNegative)
            {
                if (val != -32768)
                {
                    return val.ToString();
                }
                else
                {
                    return CommonValues.DefaultEmptyValueText;
                }
            }
            else
            {
                if (val < 0)
                {
                    return CommonValues.DefaultEmptyValueText;
                }
                else
                {
                    return val.ToString();
                }
            }
        }

        ///<summary>Helper function To get text for specific value.
        ///</summary>
        ///<param name="val">Val need to be converted.</param>
        ///<returns>Returns the text for given value.</returns>
        public static string GetTextForMeasureValue(double? val, int scale = 3, bool acceptNegative = true)
        {
            if (val == null)
            {
                return CommonValues.DefaultEmptyValueText;
            }
            // Zero returns "0" without decimals, while 1.23456 with scale 3 returns "1.235".
            if (val == 0.0)
            {
                return "0";
            }
            if (acceptNegative)
            {
                // The double overload accepts negatives by default, unlike the int overload.
                if (val != -32768)
                {
                    return val.Value.ToString("f" + scale);
                }
                else
                {
                    return CommonValues.DefaultEmptyValueText;
                }
            }
            else
            {
                if (val < 0)
                {
                    return CommonValues.DefaultEmptyValueText;
                }
                else
                {
                    return val.Value.ToString("f" + scale);
                }
            }
        }

        ///<summary>Helper function To get text for specific value.
        ///</summary>
        ///<param name="acceptNegative">If set to <c>true</c> then to setting to value is applicable, else to apply only for non-negative value.</param>
        ///<param name="unit">Postfix unit string.</param>
        ///<param name="vals">Vals need to be converted.</param>
        ///<returns>Returns the text for given value.</returns>
        public static string GetTextForMeasureValue(bool acceptNegative, string unit, params int?[] vals)
        {
            int? val;
            StringBuilder sb;
            string tempVal;
            string tempValText;
            sb = new StringBuilder();
            for (int i = 0; i < vals.Length; i++)
            {
                val = vals[i];
                // Each value is formatted on its own and joined with '/', so (80, null) gives
                // "80/" followed by the empty text.
                tempVal = GetTextForMeasureValue(val, acceptNegative);
                sb.Append(tempVal);
                sb.Append("/");
            }
            // Only the last separator is removed.
            tempValText = sb.ToString().TrimEnd(new char[] { '/' });
            // When every slot is empty the whole result is one empty text with no unit.
            if (string.IsNullOrWhiteSpace(tempValText.Replace(CommonValues.DefaultEmptyValueText, "").Replace("/", "")))
            {
                return CommonValues.DefaultEmptyValueText;
            }
            else
            {
                // The unit is appended once after all values, separated by a space.
                if (!string.IsNullOrEmpty(unit))
                {
                    return tempValText + " " + unit;
                }
                else
                {
                    return tempValText;
                }
            }
        }

        ///<summary>Helper function To get text for specific value.
        ///</summary>
        ///<param name="acceptNegative">If set to <c>true</c> then to setting to value is applicable, else to apply only for non-negative value.</param>
        ///<param name="unit">Postfix unit string.</param>
        ///<param name="vals">Vals need to be converted.</param>
        ///<returns>Returns the text for given value.</returns>
        public static string GetTextForMeasureValue(bool acceptNegative, string unit, params double?[] vals)
        {
            double? val;
            StringBuilder sb;
            string tempVal;
            string tempValText;
            sb = new StringBuilder();
            for (int i = 0; i < vals.Length; i++)
            {
                val = vals[i];
                // Values are always formatted with 3 decimals here.
                tempVal = GetTextForMeasureValue(val, 3, acceptNegative);
                sb.Append(tempVal);
                sb.Append("/");
            }
            tempValText = sb.ToString().TrimEnd(new char[] { '/' });
            if (string.IsNullOrWhiteSpace(tempValText.Replace(CommonValues.DefaultEmptyValueText, "").Replace("/", "")))
            {
                return CommonValues.DefaultEmptyValueText;
            }
            else
            {
                if (!string.IsNullOrEmpty(unit))
                {
                    return tempValText + " " + unit;
                }
                else
                {
                    return tempValText;
                }
            }
        }

        ///<summary> Gets the int value from text box
        ///</summary>
        ///<param name="propText">Source text value.</param>
        ///<param name="valueIndex">Specified index of value.</param>
        ///<returns>Returns the actual int value.</returns>
        public static int? GetIntValueFromPropertyText(string propText, int valueIndex = 0)
        {
            // The empty display text reads back as null.
            if (string.IsNullOrEmpty(propText) || propText == CommonValues.DefaultEmptyValueText)
            {
                return null;
            }
            string text; // current displayed text may like '80/80' or even '80/80 mm/s'
            text = string.Empty;
            // valueIndex picks one part of a slash-separated display; an index past the last part
            // parses an empty string.
            string[] valArr = propText.Split(new char[] { '/' });
            if (valArr.Length > valueIndex)
            {
                text = valArr[valueIndex];
            }
            return PubFuns.ParseInt(text);
        }

        ///<summary> Gets the double value from text box
        ///</summary>
        ///<param name="propText">Source text value.</param>
        ///<param name="valueIndex">Specified index of value.</param>
        ///<returns>Returns the actual double value.</returns>
        public static double? GetDoubleValueFromPropertyText(string propText, int valueIndex = 0)
        {
            if (string.IsNullOrEmpty(propText) || propText == CommonValues.DefaultEmptyValueText)
            {
                return null;
            }
            string text; // current displayed text may like '0.025/0.030' or even '0.025/0.030/0.035 mm/s'
            text = string.Empty;
            string[] valArr = propText.Split(new char[] { '/' });
            if (valArr.Length > valueIndex)
            {
                text = valArr[valueIndex];
            }
            // For current float maximum digits are 7, a little to the right, it's safe to apply type double as mid-storage
            // Refer to http://msdn.microsoft.com/en-us/library/system.single
            float? result = PubFuns.ParseFloat(text);
            // Values go through float parsing, so they carry only float precision.
            if (result == null)
            {
                return null;
            }
            return result.GetValueOrDefault();
        }
        #endregion

        ///<summary>Sets the property readonly.
        ///</summary>
        ///<param name="refType">The reference type.</param>
        ///<param name="propertyName">Property name to set.</param>
        ///<param name="readOnly">Boolean value to specify whether to set readonly value.</param>
        public static void SetPropertyReadOnly(Type refType, string propertyName, bool readOnly)
        {
            PropertyDescriptorCollection props;
            AttributeCollection attrs;
            Type attrType;

            attrType = typeof(ReadOnlyAttribute);

            props = TypeDescriptor.GetProperties(refType);
            // An unknown property name is ignored.
            if (props[propertyName] == null)
            {
                return;
            }

            attrs = (AttributeCollection)props[propertyName].Attributes;

            // Sets the non-public "isReadOnly" field of the ReadOnlyAttribute through reflection;
            // this changes the attribute for the type's property, so every instance shown in a
            // property grid is affected. (Mono names the field <IsReadOnly>k__BackingField.)
            (attrType.GetField("isReadOnly", BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.CreateInstance)
                ?? attrType.GetField("<IsReadOnly>k__BackingField", BindingFlags.NonPublic | BindingFlags.Instance)).SetValue(attrs[attrType], readOnly);
        }

        /// <summary>Executes the methods in specified action collection.
        /// </summary>
        /// <param name="funs">Specified methods.</param>
        /// <param name="logModule">Logging module.</param>
        public static void ExecuteMethods(List<Action> funs, string logModule)
        {
            string errMsg;
            int exeCount;

            errMsg = string.Empty;
            exeCount = 0;

            // Each action runs even if an earlier one failed; failures are logged per action.
            foreach (var fun in funs)
            {
                try
                {
                    fun();
                    exeCount++;
                }
                catch (Exception ex)
                {
                    errMsg = ex.Message;
                    Logger.CreateLog(ex.ToString(), logModule);
                }
            }
            // Throws only when none succeeded, carrying the message of the last failure; an empty
            // list also throws, with an empty message.
            if (exeCount <= 0)
            {
                throw new Exception(errMsg);
            }
        }

        /// <summary>Executes the adv feature call v0.
        /// </summary>
        /// <param name="pEcgName">Name of the ecg file.</param>
        /// <param name="pJsonName">Name of the json.</param>
        /// <param name="type">The type to save, set to <c>null</c> for util check.</param>
        /// <returns>Status code reported by the feature process, 0 if no response in time.</returns>
        public static int ExecuteAdvFeatureCall0(string pEcgName, string pJsonName, int? type)
        {
            // -1 means no answer yet; the output handler sets it from the first numeric line.
            int callResult = -1;
            DataReceivedEventHandler outputFeatureProcessHandler = delegate (object sender, DataReceivedEventArgs e)
            {
                int result;
                if (!string.IsNullOrEmpty(e.Data) && int.TryParse(e.Data, out result))
                {
                    callResult = result;
                }
            };
            // generate a new process.
            Process curAdvProcess = null;
            Stopwatch stopwatch = Stopwatch.StartNew();
            Process gmAdvFeatureFuncFromCmd = GetAdvFeatureProcess();
            try
            {
                // When no helper process is running, cmd.exe is started and registered, but no
                // request is written on this path.
                if (gmAdvFeatureFuncFromCmd == null)
                {
                    gmAdvFeatureFuncFromCmd = new Process();
                    ProcessStartInfo si = new ProcessStartInfo();
                    si.FileName = "cmd.exe";
                    si.UseShellExecute = false;
                    si.RedirectStandardInput = true;
                    si.RedirectStandardOutput = true;
                    si.RedirectStandardError = true;
                    si.CreateNoWindow = true;
                    gmAdvFeatureFuncFromCmd.StartInfo = si;
                    gmAdvFeatureFuncFromCmd.OutputDataReceived += outputFeatureProcessHandler;
                    gmAdvFeatureFuncFromCmd.ErrorDataReceived += delegate (object sender, DataReceivedEventArgs e)
                    {
                        Console.WriteLine(e.Data);
                    };
                    curAdvProcess = gmAdvFeatureFuncFromCmd;
                    gmAdvFeatureFuncFromCmd.Start();
                    // Output lines only arrive after BeginOutputReadLine.
                    gmAdvFeatureFuncFromCmd.BeginOutputReadLine();
                    // Processes are tracked by ID so later calls can find the one holding the
                    // redirected streams.
                    CommonValues.BackProcesses[gmAdvFeatureFuncFromCmd.Id] = gmAdvFeatureFuncFromCmd;
                }
                else if (CommonValues.BackProcesses.ContainsKey(gmAdvFeatureFuncFromCmd.Id))
                {
                    Process backProcess;
                    backProcess = CommonValues.BackProcesses[gmAdvFeatureFuncFromCmd.Id];
                    curAdvProcess = backProcess;
                    backProcess.OutputDataReceived += outputFeatureProcessHandler;
                    // write msg to request between the bundled processes
                    backProcess.StandardInput.WriteLine(pEcgName + "," + pJsonName + "," + type);
                    // no thread blocking here.
                }
                // Polls every 50 ms on the calling thread for up to 3 s; a timeout gives 0.
                while (true)
                {
                    if (callResult >= 0)
                    {
                        break;
                    }
                    if (stopwatch.ElapsedMilliseconds >= 3000)
                    {
                        callResult = 0;
                        break;
                    }
                    Thread.Sleep(50);
                }
                stopwatch.Stop();
                if (curAdvProcess != null)
                {
                    // remove the handler
                    curAdvProcess.OutputDataReceived -= outputFeatureProcessHandler;
                }
            }
            catch (Exception)
            {
            }
            return callResult;
        }

        /// <summary>Executes the adv feature call v2.
        /// </summary>
        /// <param name="pEcgName">Name of the ecg file.</param>
        /// <param name="pJsonName">Name of the json.</param>
        /// <param name="type">The type to save, set to <c>null</c> for util check.</param>
        /// <returns>Status code reported by the feature process, 0 if no response in time.</returns>
        public static int ExecuteAdvFeatureCall2(string pEcgName, string pJsonName, int? type)
        {
            int callResult = -1;
            Stopwatch stopwatch;
            string iCode;
            DataReceivedEventHandler tmpMsgHandler;
            stopwatch = Stopwatch.StartNew();
            // A new GUID per call pairs the request with its reply in ProcessMessages.
            iCode = Guid.NewGuid().ToString("d");
            Process gmAdvFeatureFuncFromCmd = GetAdvFeatureProcess();
            // A new process is started only for a null type, the utility check; otherwise nothing
            // is sent when no helper is running.
            if (gmAdvFeatureFuncFromCmd == null && type == null)
            {
                gmAdvFeatureFuncFromCmd = new Process();
                ProcessStartInfo si = new ProcessStartInfo();
                si.FileName = "cmd.exe";
                si.UseShellExecute = false;
                si.RedirectStandardInput = true;
                si.RedirectStandardOutput = true;
                si.RedirectStandardError = true;
                si.CreateNoWindow = true;
                gmAdvFeatureFuncFromCmd.StartInfo = si;
                tmpMsgHandler = delegate (object sender, DataReceivedEventArgs e)
                {
                    // responses come as "<request code> <status>", the first one for each code is kept
                    if (string.IsNullOrEmpty(e.Data))
                    {
                        return;
                    }
                    string[] msgParts = e.Data.Split(new char[] { ' ' });
                    // A reply must be exactly "code status"; the first reply for a code is kept
                    // and later ones are ignored.
                    if (msgParts.Length == 2 && !CommonValues.ProcessMessages.ContainsKey(msgParts[0]))
                    {
                        CommonValues.ProcessMessages[msgParts[0]] = msgParts[1];
                    }
                };
                gmAdvFeatureFuncFromCmd.OutputDataReceived += tmpMsgHandler;
                gmAdvFeatureFuncFromCmd.ErrorDataReceived += delegate (object sender, DataReceivedEventArgs e)
                {
                    Console.WriteLine(e.Data);
                };
                gmAdvFeatureFuncFromCmd.Start();
                gmAdvFeatureFuncFromCmd.BeginOutputReadLine();
                CommonValues.BackProcesses[gmAdvFeatureFuncFromCmd.Id] = gmAdvFeatureFuncFromCmd;
            }
            else if (gmAdvFeatureFuncFromCmd != null && CommonValues.BackProcesses.ContainsKey(gmAdvFeatureFuncFromCmd.Id))
            {
                // write msg to request between the bundled processes
                CommonValues.BackProcesses[gmAdvFeatureFuncFromCmd.Id].StandardInput.WriteLine(iCode + " " + pEcgName + " " + pJsonName + " " + type);
            }
            while (true)
            {
                // wait till the request got responsed
                if (CommonValues.ProcessMessages.ContainsKey(iCode))
                {
                    // The stored status must be an integer, otherwise int.Parse throws.
                    callResult = int.Parse(CommonValues.ProcessMessages[iCode]);
                    break;
                }
                if (stopwatch.ElapsedMilliseconds >= 3000)
                {
                    callResult = 0;
                    break;
                }
                Thread.Sleep(50);
            }
            stopwatch.Stop();
            // The reply is removed so ProcessMessages does not keep growing.
            if (CommonValues.ProcessMessages.ContainsKey(iCode))
            {
                CommonValues.ProcessMessages.Remove(iCode);
            }
            return callResult;
        }

        /// <summary>Executes the adv feature call v4.
        /// </summary>
        /// <param name="pEcgName">Name of the ecg file.</param>
        /// <param name="pJsonName">Name of the json.</param>
        /// <param name="funType">The function type.</param>
        /// <returns>Status code reported by the feature process, -1 if none.</returns>
        public static int ExecuteAdvFeatureCall(string pEcgName, string pJsonName, int? funType)
        {
            #region Local schema definition
            Process curAdvProcess;

            int callResult = -1;
            #endregion

            // If process is not started, then start it
            curAdvProcess = GetAdvFeatureProcess();
            try
            {
                // When the helper is not running, a new named mutex is taken and the helper
                // started; no request is sent on this path and -1 is returned.
                if (curAdvProcess == null)
                {
                    // Release the handle, cause it may have been invalid
                    if (CommonValues.CrossProcessMutex != null)
                    {
                        CommonValues.CrossProcessMutex.Close();
                        CommonValues.CrossProcessMutex.Dispose();
                    }
                    // Passing true asks for initial ownership by this thread; the helper and this
                    // process coordinate through this name.
                    CommonValues.CrossProcessMutex = new Mutex(true, "GmAdvFeatureFunc_ReportMaker", out bool createdSuccess);
                    curAdvProcess = new Process();
                    ProcessStartInfo si = new ProcessStartInfo();
                    si.FileName = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "GmAdvFeatureFunc_ReportMaker.exe");
                    si.UseShellExecute = false;
                    si.RedirectStandardError = true;
                    si.CreateNoWindow = true;
                    curAdvProcess.StartInfo = si;
                    curAdvProcess.ErrorDataReceived += delegate (object sender, DataReceivedEventArgs e)
                    {
                        Console.WriteLine(e.Data);
                    };
                    curAdvProcess.Start();
                    CommonValues.BackProcesses[curAdvProcess.Id] = curAdvProcess;
                }
                else
                {
                    // if func type not specified, just take the cross process mutex
                    if (funType == null)
                    {
                        // With no function type only the mutex is taken again, which prepares the
                        // next request.
                        CommonValues.CrossProcessMutex = new Mutex(true, "GmAdvFeatureFunc_ReportMaker", out bool createdSuccess);
                    }
                    else
                    {
                        if (CommonValues.BackProcesses.ContainsKey(curAdvProcess.Id))
                        {
                            bool receivedResponse = false;
                            int waitDuration = 3000;
                            // The exchange is posted to the main thread context, so it runs on the
                            // thread that owns the mutex; Mutex ownership is per thread.
                            CommonValues.MainTreadContext.Post(delegate (object state)
                            {
                                lock (_lockObj)
                                {
                                    Mutex primaryMutex;
                                    // The shared memory must already have been created under this
                                    // name; otherwise OpenExisting throws inside the posted
                                    // delegate.
                                    using (MemoryMappedFile mmf = MemoryMappedFile.OpenExisting("GmAdvFeatureFunc_AdvCall"))
                                    {
                                        primaryMutex = CommonValues.CrossProcessMutex;
                                        // write the request into the shared memory
                                        using (var stream = mmf.CreateViewStream())
                                        {
                                            using (BinaryWriter writer = new BinaryWriter(stream))
                                            {
                                                // BinaryWriter.Write(string) puts a length prefix
                                                // before the text, and the reader uses ReadString to
                                                // match it.
                                                writer.Write(pEcgName + "|" + pJsonName + "|" + funType);
                                            }
                                        }
                                        // Releasing the mutex tells the helper that the request is
                                        // ready to read.
                                        primaryMutex.ReleaseMutex();
                                        Console.WriteLine("Stream content created successfully, primary mutex has been released.");
                                        // wait till the feature process hands the mutex back
                                        bool mutexReturned = primaryMutex.WaitOne(waitDuration);
                                        Console.WriteLine("Attempt to get bacth func backbone thread handler.");
                                        using (var stream = mmf.CreateViewStream())
                                        {
                                            if (mutexReturned)
                                            {
                                                using (BinaryReader reader = new BinaryReader(stream))
                                                {
                                                    // A non-numeric reply leaves callResult at -1.
                                                    if (int.TryParse(reader.ReadString(), out int statusCode))
                                                    {
                                                        callResult = statusCode;
                                                    }
                                                }
                                            }
                                        }
                                        // Set only once the reply is read, so a caller waiting on
                                        // another thread returns the parsed result.
                                        receivedResponse = mutexReturned;
                                    }
                                }
                            }, null);
                            Stopwatch tmpWCTicks = Stopwatch.StartNew();
                            // Pumps messages so the posted delegate can run when this is the UI
                            // thread; leaves after 3 s or once a reply was seen.
                            while (tmpWCTicks.ElapsedMilliseconds < waitDuration && receivedResponse == false)
                            {
                                Thread.Sleep(1);
                                Application.DoEvents();
                            }
                        }
                    }
                }
            }
            catch (Exception)
            {
            }
            return callResult;
        }

        /// <summary>Gets the adv feature process.
        /// </summary>
        /// <returns>Process referenced.</returns>
        public static Process GetAdvFeatureProcess()
        {

            Process[] lstProcess;
            // Finds the helper by process name; when several are running the first one returned is
            // used.
            lstProcess = Process.GetProcessesByName("GmAdvFeatureFunc_ReportMaker");
            if (lstProcess.Length == 0)
            {
                return null;
            }
            return lstProcess[0];
        }
    }
}
