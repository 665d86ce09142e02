/*
 * Reacts to report-list and report-file events on the main form, and gives the rest of the form
 * one-line static forwarders to framework and library members. The eight RefreshReports methods
 * are interchangeable: each asks refreshReportList for page 1. OnReportFileCreated wraps the
 * watcher's event arguments and a reference back to this form in a FileChangeHandler, then runs
 * that handler's wait on the thread pool. That keeps the watcher callback from blocking. The
 * static members hold no state and add no checks, so their behaviour on null, missing or
 * out-of-range input is exactly that of the member they call.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.Drawing;
using System.Drawing.Printing;
using System.Globalization;
using System.IO;
using System.Linq.Expressions;
using System.Reflection;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;
using System.Windows.Forms.Layout;

using Ecg.Report;
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.ChangeTracking;
using Microsoft.EntityFrameworkCore.Infrastructure;
using Microsoft.EntityFrameworkCore.Storage;
using Newtonsoft.Json;
using Workstation.Base;
using Workstation.Base.comm;
using Workstation.Base.ecg_algorithm;
using Fennemex.Common;
using Fennemex.Component.Controls;
using Fennemex.Utilities;

namespace Workstation.Core
{
    /// <summary>
    /// 主窗体
    /// </summary>
    public partial class MainForm : BaseForm
    {
        #region 上传按钮移动
        /// <summary>
        /// The parameters match EventHandler, so this can be attached to a mouse-leave event. It
        /// restores the default cursor and sets the upload button's background to the tool strip's
        /// own colour, so the button no longer stands out after the pointer leaves.
        /// </summary>
        private void ApplyToolStripState(object sender, System.EventArgs args)
        {
            toolStrip1.Cursor = Cursors.Default;
            btnUpload.BackColor = toolStrip1.BackColor;
        }
        #endregion

        /// <summary>
        /// Every method in this group calls refreshReportList with 1 and reads no state of its own.
        /// The condition in each name is not tested here, so any one of them can stand in for
        /// another.
        /// </summary>
        private void RefreshReportsOnce()
        {
            refreshReportList(1);
        }

        private void RefreshReportsWhenReady()
        {
            refreshReportList(1);
        }

        private void RefreshReportsWhileBusy()
        {
            refreshReportList(1);
        }

        private void RefreshReportsUntilIdle()
        {
            refreshReportList(1);
        }

        private void RefreshReportsUntilActive()
        {
            refreshReportList(1);
        }

        private void RefreshReportsIfActive()
        {
            refreshReportList(1);
        }

        private void RefreshReportsWhenIdle()
        {
            refreshReportList(1);
        }

        private void RefreshReportsIfInactive()
        {
            refreshReportList(1);
        }

        /// <summary>
        /// FileChangeHandler is given both this form and the event arguments before the task
        /// starts, because WaitForFileAsync runs on a pool thread and only sees what was set
        /// beforehand. The returned Task is not kept, so this method returns at once and any
        /// failure inside the wait is not observed here.
        /// </summary>
        private void OnReportFileCreated(object sender, FileSystemEventArgs e)
        {
            var handler = new FileChangeHandler();
            handler.Owner = this;
            handler.Args = e;
            Task.Run(new Func<Task>(handler.WaitForFileAsync));
        }

        internal static object GetBaseDirectoryPath()
        {
            return PubFuns.GetBaseDirectory();
        }

        /// <summary>
        /// string.Concat treats a null argument as empty, so ConcatStrings(null, "x") gives "x"
        /// rather than throwing.
        /// </summary>
        internal static string ConcatStrings(string first, string second)
        {
            return string.Concat(first, second);
        }

        internal static bool FileExists(string path)
        {
            return File.Exists(path);
        }

        internal static void SetFormIcon(Form form, Icon icon) => form.Icon = icon;

        internal static ColumnStyle GetColumnStyleAt(TableLayoutColumnStyleCollection styles, int index) => styles[index];

        internal static void SetColumnStyleWidth(ColumnStyle style, float width) => style.Width = width;

        internal static TableLayoutColumnStyleCollection GetColumnStyles(TableLayoutPanel panel) => panel.ColumnStyles;

        internal static void SetControlVisible(Control control, bool visible) => control.Visible = visible;

        internal static void InitEcgPreprocess(EcgSettings settings)
        {
            ECG_preprocess.Init(settings);
        }

        internal static int InitEcgDiagnose(EcgSettings settings, int mode)
        {
            return ECG_diagnose.Init(settings, mode);
        }

        internal static int InitEcgRhythmDiagnose(EcgSettings settings)
        {
            return ECG_diagnose_rhythm.Init(settings);
        }

        internal static void LoadAdvancedFeatures()
        {
            AppCode.LoadAdvanceFeature();
        }

        internal static SynchronizationContext GetSyncContext()
        {
            return SynchronizationContext.Current;
        }

        /// <summary>
        /// Uses += on the event, so attaching the same handler twice makes it run twice on each
        /// change.
        /// </summary>
        internal static void AddPropertyGridSelectionChanged(PropertyGrid grid, SelectedGridItemChangedEventHandler handler) => grid.SelectedGridItemChanged += handler;

        /// <summary>
        /// Delegate.Combine returns the other argument when one is null, and null when both are. A
        /// caller can therefore start from a null field and combine repeatedly. Both delegates must
        /// be of the same type.
        /// </summary>
        internal static Delegate CombineDelegates(Delegate first, Delegate second)
        {
            return Delegate.Combine(first, second);
        }

        internal static void CreateExceptionLog(Exception ex, string message, bool flag)
        {
            Logger.CreateLog(ex, message, flag);
        }

        internal static bool GetToolStripItemVisible(ToolStripItem item) => item.Visible;

        internal static void AddToolStripItemMouseMove(ToolStripItem item, MouseEventHandler handler) => item.MouseMove += handler;

        internal static void AddToolStripItemMouseLeave(ToolStripItem item, EventHandler handler) => item.MouseLeave += handler;

        /// <summary>
        /// This returns true for null, for "" and for text made only of spaces, tabs or line
        /// breaks. IsNullOrEmptyText further down treats "  " as non-empty, so choose between the
        /// two deliberately.
        /// </summary>
        internal static bool IsWhiteSpaceText(string text)
        {
            return string.IsNullOrWhiteSpace(text);
        }

        internal static object GetSampleSetting()
        {
            return EcgSample.GetSampleSetting();
        }

        internal static object GetSampleOutputPath(SampleSettings settings) => settings.OutputPath;

        internal static DialogResult PromptMessage(string message, int icon, MessageBoxButtons buttons, object[] args)
        {
            return CommonFuns.PromptMessage(message, icon, buttons, args);
        }

        internal static void DisposeRemoteDataComm(RemoteDataComm comm) => comm.Dispose();

        internal static void DeinitEcgDiagnose()
        {
            ECG_diagnose.Deinit();
        }

        internal static void DeinitEcgRhythmDiagnose()
        {
            ECG_diagnose_rhythm.Deinit();
        }

        internal static void KillProcess(Process process) => process.Kill();

        internal static void ExitApplication()
        {
            Application.Exit();
        }

        /// <summary>
        /// TextBoxBase.Clear empties the text. MaxLength and the placeholder set by SetPlaceHolder
        /// are left as they are.
        /// </summary>
        internal static void ClearTextBox(TextBoxBase textBox) => textBox.Clear();

        internal static object GetSelectedValue(ListControl control) => control.SelectedValue;

        /// <summary>
        /// The == operator on strings compares ordinal values, not references. Two nulls are equal,
        /// and null never equals "". StringNotEquals is its exact negation.
        /// </summary>
        internal static bool StringEquals(string first, string second)
        {
            return first == second;
        }

        internal static void SetSizeType(TableLayoutStyle style, SizeType sizeType) => style.SizeType = sizeType;

        internal static void SetMaxLength(TextBoxBase textBox, int maxLength) => textBox.MaxLength = maxLength;

        internal static void SetPlaceHolder(TextBoxEx textBox, string placeHolder) => textBox.PlaceHolderStr = placeHolder;

        internal static DataGridViewSelectedRowCollection GetSelectedRows(DataGridView grid) => grid.SelectedRows;

        internal static int GetCollectionCount(BaseCollection collection) => collection.Count;

        internal static void SetSelectedObject(PropertyGrid grid, object selected) => grid.SelectedObject = selected;

        /// <summary>
        /// ContainsFocus is true when the control itself or any child control has input focus,
        /// which differs from Focused.
        /// </summary>
        internal static bool HasFocusState(Control control) => control.ContainsFocus;

        internal static IEnumerator GetEnumeratorOf(IEnumerable items) => items.GetEnumerator();

        internal static object GetCurrentItem(IEnumerator enumerator) => enumerator.Current;

        internal static bool IsBandSelected(DataGridViewBand band) => band.Selected;

        internal static object GetEcgFileInfo(BasicReportInfo report) => report.EcgFileInfo;

        internal static int GetExaminationCategory(PropertyReportInfo report) => report.ExaminationCategory;

        internal static int GetAcquisitionDuration(EcgFileInfo fileInfo) => fileInfo.AcquisitionDuration;

        internal static void SetMeasureItemVisible(PropertyReportInfo report, bool visible)
        {
            CommonFuns.SetMeasureItemVisible(report, visible);
        }

        internal static object SyncLangs(object target)
        {
            return FunctionExtensions.SyncLangs(target);
        }

        internal static object GetDiagnosticResult(PropertyReportInfo report) => report.DiagnosticResult;

        internal static MouseButtons GetMouseButton(MouseEventArgs args) => args.Button;

        internal static ToolStripItemCollection GetToolStripItems(ToolStrip toolStrip) => toolStrip.Items;

        internal static IEnumerator GetArrangedElements(ArrangedElementCollection elements) => elements.GetEnumerator();

        internal static void SetToolStripItemVisible(ToolStripItem item, bool visible) => item.Visible = visible;

        /// <summary>
        /// IEnumerator.MoveNext must return true before GetCurrentItem is called. Calling Current
        /// before the first MoveNext, or after it returns false, is invalid for the framework's
        /// enumerators.
        /// </summary>
        internal static bool MoveNextItem(IEnumerator enumerator) => enumerator.MoveNext();

        internal static void DisposeObject(IDisposable disposable) => disposable.Dispose();

        internal static int GetCellMouseRowIndex(DataGridViewCellMouseEventArgs args) => args.RowIndex;

        /// <summary>
        /// Control.MousePosition is in screen coordinates. Pass it through ConvertPointToClient
        /// before comparing it with a control's client area or item bounds.
        /// </summary>
        internal static Point GetMousePosition()
        {
            return Control.MousePosition;
        }

        /// <summary>
        /// ToolStripDropDown.Show(int, int) places the menu at screen coordinates, so a point from
        /// GetMousePosition or GetCursorPosition can be passed straight in.
        /// </summary>
        internal static void ShowDropDown(ToolStripDropDown dropDown, int x, int y) => dropDown.Show(x, y);

        internal static IEnumerator GetBaseCollectionEnumerator(BaseCollection collection) => collection.GetEnumerator();

        internal static DataGridViewColumnCollection GetGridColumns(DataGridView grid) => grid.Columns;

        internal static int GetFormattingColumnIndex(DataGridViewCellFormattingEventArgs args) => args.ColumnIndex;

        /// <summary>
        /// The indexer throws ArgumentOutOfRangeException for a bad index, whereas lookup by name
        /// in GetColumnByName returns null when no column has that name.
        /// </summary>
        internal static DataGridViewColumn GetColumnByIndex(DataGridViewColumnCollection columns, int index) => columns[index];

        internal static object GetConvertValue(ConvertEventArgs args) => args.Value;

        internal static string ReplaceText(string text, string oldValue, string newValue) => text.Replace(oldValue, newValue);

        internal static DataGridViewRow GetRowByIndex(DataGridViewRowCollection rows, int index) => rows[index];

        /// <summary>
        /// DataBoundItem is null for rows that are not bound, such as the new-row placeholder, so
        /// check it before casting.
        /// </summary>
        internal static object GetDataBoundItem(DataGridViewRow row) => row.DataBoundItem;

        internal static void SetAgeAndUnit(BasicReportInfo report, string ageAndUnit) => report.AgeAndUnit = ageAndUnit;

        internal static DialogResult ShowCommonDialog(CommonDialog dialog) => dialog.ShowDialog();

        internal static string[] GetFileNames(FileDialog dialog) => dialog.FileNames;

        internal static object GetAbsolutePath(string path, bool first, bool second)
        {
            return PubFuns.GetAbsolutePath(path, first, second);
        }

        /// <summary>
        /// Stopwatch.StartNew returns a watch that is already running. GetElapsedTime can read it
        /// at any point without stopping it.
        /// </summary>
        internal static Stopwatch StartStopwatch()
        {
            return Stopwatch.StartNew();
        }

        /// <summary>
        /// EF Core's DatabaseFacade is the entry point for BeginTransaction2. The returned
        /// transaction stays open until it is committed or rolled back, for example through
        /// RollbackTransaction, and it should then be disposed.
        /// </summary>
        internal static DatabaseFacade GetDatabase(DbContext context) => context.Database;

        internal static IDbContextTransaction BeginTransaction2(DatabaseFacade database) => database.BeginTransaction();

        internal static long GetStreamLength(Stream stream) => stream.Length;

        /// <summary>
        /// Path.Combine drops the first path when the second is rooted. CombinePath(@"C:\a",
        /// @"D:\b") gives "D:\b", not a nested path.
        /// </summary>
        internal static string CombinePath(string first, string second)
        {
            return Path.Combine(first, second);
        }

        /// <summary>
        /// The Expression helpers from here to CreateOrElseExpression build a lambda body piece by
        /// piece. A parameter plus property or field access gives the operands, and Equal compares
        /// them. AndAlso and OrElse join the comparisons with short-circuit logic and require bool
        /// operands, so a non-bool side throws when the node is built.
        /// </summary>
        internal static ParameterExpression CreateParameterExpression(Type type, string name)
        {
            return Expression.Parameter(type, name);
        }

        /// <summary>
        /// The reflection helpers here turn runtime handles into Type, MethodBase and FieldInfo
        /// objects. Those objects are the accessor and field arguments that
        /// CreatePropertyExpression and CreateFieldExpression expect.
        /// </summary>
        internal static MethodBase GetMethodFromHandle(RuntimeMethodHandle handle)
        {
            return MethodBase.GetMethodFromHandle(handle);
        }

        /// <summary>
        /// Expression.Property with a MethodInfo requires that method to be a property accessor. A
        /// plain method throws ArgumentException.
        /// </summary>
        internal static MemberExpression CreatePropertyExpression(Expression expression, MethodInfo accessor)
        {
            return Expression.Property(expression, accessor);
        }

        internal static Type GetTypeFromHandle(RuntimeTypeHandle handle)
        {
            return Type.GetTypeFromHandle(handle);
        }

        /// <summary>
        /// The value must be assignable to the given type. Passing the type explicitly keeps a null
        /// constant typed, which Expression.Equal needs to match the other side.
        /// </summary>
        internal static ConstantExpression CreateConstantExpression(object value, Type type)
        {
            return Expression.Constant(value, type);
        }

        internal static MemberExpression CreateFieldExpression(Expression expression, FieldInfo field)
        {
            return Expression.Field(expression, field);
        }

        internal static BinaryExpression CreateEqualExpression(Expression left, Expression right)
        {
            return Expression.Equal(left, right);
        }

        internal static FieldInfo GetFieldFromHandle(RuntimeFieldHandle handle)
        {
            return FieldInfo.GetFieldFromHandle(handle);
        }

        internal static BinaryExpression CreateAndAlsoExpression(Expression left, Expression right)
        {
            return Expression.AndAlso(left, right);
        }

        internal static BinaryExpression CreateOrElseExpression(Expression left, Expression right)
        {
            return Expression.OrElse(left, right);
        }

        /// <summary>
        /// With overwrite false, File.Copy throws IOException when the destination already exists.
        /// With true, it replaces the file.
        /// </summary>
        internal static void CopyFile(string source, string destination, bool overwrite)
        {
            File.Copy(source, destination, overwrite);
        }

        internal static object GetEcgDiagnosisResult(byte[] data)
        {
            return AppCode.GetEcgdiagnosis(data);
        }

        internal static long GetReportId(Fennemex.DAL.ecgreport report) => report.id;

        internal static void SetDiagnosisRid(Fennemex.DAL.ecgdiagnosis diagnosis, long rid) => diagnosis.recordId = rid;

        /// <summary>
        /// SaveChanges writes every pending tracked change, including states set through
        /// SetEntityState. It returns the number of entries written, so 0 means nothing was
        /// pending.
        /// </summary>
        internal static int SaveDatabaseChanges(DbContext context) => context.SaveChanges();

        internal static bool IsNullOrEmptyText(string text)
        {
            return string.IsNullOrEmpty(text);
        }

        internal static void PromptErrorWithOwner(IWin32Window owner, string message, string title, bool flag)
        {
            CommonFuns.PromptError(owner, message, title, flag);
        }

        /// <summary>
        /// string.Join writes null elements as empty text. Join(",", {"a", null, "b"}) gives
        /// "a,,b".
        /// </summary>
        internal static string JoinStrings(string separator, string[] values)
        {
            return string.Join(separator, values);
        }

        internal static Fennemex.DAL.user GetLoginer()
        {
            return Fennemex.DAL.user.Loginer;
        }

        internal static string GetUsername(Fennemex.DAL.user user) => user.username;

        internal static void LogParameters(string first, string second, string third, double value, string fourth, string fifth, string sixth, string seventh, string eighth)
        {
            Fennemex.DAL.log.logParam(first, second, third, value, fourth, fifth, sixth, seventh, eighth);
        }

        internal static void RollbackTransaction(IDbContextTransaction transaction) => transaction.Rollback();

        internal static string ConcatFourStrings(string first, string second, string third, string fourth)
        {
            return string.Concat(first, second, third, fourth);
        }

        internal static void CreateLogMessage(string message, string category)
        {
            Logger.CreateLog(message, category);
        }

        /// <summary>
        /// Setting State only marks the entity. Nothing reaches the database until
        /// SaveDatabaseChanges runs, and a rolled-back transaction discards what was written inside
        /// it.
        /// </summary>
        internal static void SetEntityState(EntityEntry entry, EntityState state) => entry.State = state;

        internal static int GetReportListCount(List<Fennemex.DAL.ecgreport> reports) => reports.Count;

        internal static int GetDiagnosisListCount(List<Fennemex.DAL.ecgdiagnosis> diagnoses) => diagnoses.Count;

        internal static DataGridViewRow GetSelectedRowAt(DataGridViewSelectedRowCollection rows, int index) => rows[index];

        internal static object GetFilePath(PropertyReportInfo report) => report.FilePath;

        internal static void PromptErrorSimple(string message, string title, bool flag)
        {
            CommonFuns.PromptError(message, title, flag);
        }

        internal static object GetPatientId(BasicReportInfo report) => report.PId;

        internal static void SetFileExporting(PrintPreview preview, FileExport handler) => preview.FileExporting = handler;

        internal static void SetReportInfo(PrintPreview preview, PropertyReportInfo report) => preview.ReportInfo = report;

        internal static void SetExportInfo(PrintPreview preview, ReportContent content) => preview.ExportInfo = content;

        internal static string GetExceptionMessage(Exception ex) => ex.Message;

        internal static PageSettings GetDefaultPageSettings(PrinterSettings settings) => settings.DefaultPageSettings;

        internal static bool IsLandscape(PageSettings settings) => settings.Landscape;

        internal static bool PrintReport(ReportPrint print, IWin32Window owner) => print.Print(owner);

        internal static bool DirectoryExists(string path)
        {
            return Directory.Exists(path);
        }

        /// <summary>
        /// Directory.CreateDirectory also creates missing parent folders and does nothing when the
        /// folder already exists, so a DirectoryExists check first is optional.
        /// </summary>
        internal static DirectoryInfo CreateDirectory(string path)
        {
            return Directory.CreateDirectory(path);
        }

        internal static int GetStringBuilderLength(StringBuilder builder) => builder.Length;

        internal static int GetPropertyReportCount(List<PropertyReportInfo> reports) => reports.Count;

        internal static TimeSpan GetElapsedTime(Stopwatch stopwatch) => stopwatch.Elapsed;

        /// <summary>
        /// string.Concat over an array joins the items without a separator, and null items count as
        /// empty.
        /// </summary>
        internal static string ConcatStringArray(string[] values)
        {
            return string.Concat(values);
        }

        internal static StringBuilder AppendLineText(StringBuilder builder, string text) => builder.AppendLine(text);

        /// <summary>
        /// On Windows Environment.NewLine is "\r\n". AppendLineText ends each line with the same
        /// value.
        /// </summary>
        internal static string GetNewLine()
        {
            return Environment.NewLine;
        }

        internal static int GetDictionaryCount(Dictionary<string, string> dictionary) => dictionary.Count;

        internal static long GetBasicReportId(BasicReportInfo report) => report.Id;

        /// <summary>
        /// File.Delete does not throw when the file is missing, but it throws
        /// DirectoryNotFoundException when the folder in the path does not exist.
        /// </summary>
        internal static void DeleteFile(string path)
        {
            File.Delete(path);
        }

        internal static void SetPatientPid(patientInfo patient, string pid) => patient.pid = pid;

        internal static object GetBasicReportName(BasicReportInfo report) => report.Name;

        internal static void SetPatientName(patientInfo patient, string name) => patient.name = name;

        /// <summary>
        /// JsonConvert.SerializeObject runs with Json.NET's default settings here: no indentation,
        /// and null members are included.
        /// </summary>
        internal static string SerializeToJson(object value)
        {
            return JsonConvert.SerializeObject(value);
        }

        /// <summary>
        /// Disposing a component releases its resources. The same object should not be shown or
        /// used again afterwards.
        /// </summary>
        internal static void DisposeComponent(System.ComponentModel.Component component) => component.Dispose();

        internal static void BringControlToFront(Control control) => control.BringToFront();

        internal static DialogResult ShowDialogEx2(BaseDialogForm form, IWin32Window owner, bool first, bool second) => form.ShowDialogEx(owner, first, second);

        internal static object GetDeviceSn(EcgFileInfo fileInfo) => fileInfo.DeviceSN;

        internal static Rectangle GetToolStripItemBounds(ToolStripItem item) => item.Bounds;

        /// <summary>
        /// Cursor.Position and GetMousePosition both report the pointer in screen coordinates, so
        /// either works as input to ConvertPointToClient.
        /// </summary>
        internal static Point GetCursorPosition()
        {
            return Cursor.Position;
        }

        /// <summary>
        /// PointToClient maps a screen point into the control's client area. The result can be
        /// tested against a ToolStripItem's Bounds from GetToolStripItemBounds, which are in that
        /// strip's client coordinates.
        /// </summary>
        internal static Point ConvertPointToClient(Control control, Point point) => control.PointToClient(point);

        internal static void CloseForm(Form form) => form.Close();

        internal static ToolStripItem GetClickedItem(ToolStripItemClickedEventArgs args) => args.ClickedItem;

        internal static bool StringNotEquals(string first, string second)
        {
            return first != second;
        }

        internal static ToolStripItem GetRenderItem(ToolStripItemRenderEventArgs args) => args.Item;

        internal static object GetUploadSettingsResource()
        {
            return Properties.Resources.uploadSettings;
        }

        internal static Graphics GetRenderGraphics(ToolStripItemRenderEventArgs args) => args.Graphics;

        internal static bool CheckUsbDogStatus(IWin32Window owner)
        {
            return AppCode.CheckUsbDogStatus(owner);
        }

        internal static PropertyDescriptor GetPropertyDescriptor(GridItem item) => item.PropertyDescriptor;

        /// <summary>
        /// The name lookup on PropertyDescriptorCollection returns null when no property has that
        /// name, so check the descriptor before calling GetMemberAttributes.
        /// </summary>
        internal static PropertyDescriptor GetPropertyDescriptorByName(PropertyDescriptorCollection descriptors, string name) => descriptors[name];

        internal static AttributeCollection GetMemberAttributes(MemberDescriptor descriptor) => descriptor.Attributes;

        internal static Keys GetKeyCode(KeyEventArgs args) => args.KeyCode;

        /// <summary>
        /// CreateGraphics returns a new Graphics that the caller owns and must dispose. Its
        /// measurements use the control's current device, which is why GetMaxWidth takes it
        /// together with the control's Font.
        /// </summary>
        internal static Graphics CreateGraphicsContext(Control control) => control.CreateGraphics();

        internal static Font GetFont(Control control) => control.Font;

        internal static float GetMaxWidth(string[] texts, Graphics graphics, Font font)
        {
            return ReportHandler.GetMaxWidth(texts, graphics, font);
        }

        internal static void SetToolStripItemName(ToolStripItem item, string name) => item.Name = name;

        internal static void SetToolStripItemText(ToolStripItem item, string text) => item.Text = text;

        internal static ToolStripItemCollection GetDropDownItems(ToolStripDropDownItem item) => item.DropDownItems;

        /// <summary>
        /// ToolStripItemCollection.Add returns the index the new item took. Set the item's Name and
        /// Text first so the entry is complete when it appears.
        /// </summary>
        internal static int AddToolStripItem(ToolStripItemCollection items, ToolStripItem item) => items.Add(item);

        internal static void SetColumnName(DataGridViewColumn column, string name) => column.Name = name;

        internal static void SetBandVisible(DataGridViewBand band, bool visible) => band.Visible = visible;

        internal static void SetDataPropertyName(DataGridViewColumn column, string propertyName) => column.DataPropertyName = propertyName;

        internal static void SetHeaderText(DataGridViewColumn column, string headerText) => column.HeaderText = headerText;

        internal static void SetSortMode(DataGridViewTextBoxColumn column, DataGridViewColumnSortMode sortMode) => column.SortMode = sortMode;

        /// <summary>
        /// AddRange adds columns in array order, which sets their initial display order. Call
        /// GetColumnByName only after they have been added.
        /// </summary>
        internal static void AddColumnRange(DataGridViewColumnCollection columns, DataGridViewColumn[] range) => columns.AddRange(range);

        internal static DataGridViewColumn GetColumnByName(DataGridViewColumnCollection columns, string name) => columns[name];

        internal static DataGridViewCellStyle GetDefaultCellStyle(DataGridViewBand band) => band.DefaultCellStyle;

        /// <summary>
        /// Using the invariant culture for a column's FormatProvider makes numbers and dates in
        /// that column format the same whatever the user's regional settings are.
        /// </summary>
        internal static CultureInfo GetInvariantCulture()
        {
            return CultureInfo.InvariantCulture;
        }

        internal static void SetFormatProvider(DataGridViewCellStyle style, IFormatProvider provider) => style.FormatProvider = provider;

        internal static void SetAutoSizeColumnsMode(DataGridView grid, DataGridViewAutoSizeColumnsMode mode) => grid.AutoSizeColumnsMode = mode;

        /// <summary>
        /// Set ValueMember before SetSelectedValue. When ValueMember is empty, the SelectedValue
        /// setter throws InvalidOperationException.
        /// </summary>
        internal static void SetValueMember(ListControl control, string member) => control.ValueMember = member;

        internal static void SetDisplayMember(ListControl control, string member) => control.DisplayMember = member;

        internal static void SetSelectedValue(ListControl control, object value) => control.SelectedValue = value;

        /// <summary>
        /// Filter matches file names only, with wildcards such as "*.ext". The handler added
        /// through AddCreatedHandler fires only once the watcher's EnableRaisingEvents is true.
        /// </summary>
        internal static void SetFilter(FileSystemWatcher watcher, string filter) => watcher.Filter = filter;

        internal static void AddCreatedHandler(FileSystemWatcher watcher, FileSystemEventHandler handler) => watcher.Created += handler;
    }
}
