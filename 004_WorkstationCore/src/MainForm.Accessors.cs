/*
 * Static helpers on MainForm that take loosely typed object arguments, cast each one to a concrete
 * type, and perform a single step on it: a property read or write, an event subscription, or a
 * factory call. The types involved are file watchers, paging objects, LINQ expression trees,
 * report and patient records, ECG file data, viewer forms, and WinForms layout, grid and toolbar
 * controls. The helpers share no state and do not depend on one another, so any call order works.
 * A wrong argument type throws InvalidCastException at the cast, and a null target throws
 * NullReferenceException at the member access.
 */
using Ecg.Sample;
using Newtonsoft.Json;
using System;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Resources;
using System.Text;
using System.Windows.Forms;
using System.Linq.Expressions;
using System.Reflection;
using Workstation.Base;
using Fennemex.Common;
using Fennemex.Component;
using Fennemex.Component.Controls;
using Fennemex.DAL;
using Fennemex.Utilities;
using Ecg.Report;
namespace Workstation.Core
{
    public partial class MainForm : BaseForm
    {
        /// <summary>
        /// While this is true the watcher raises change events; setting it to false stops
        /// monitoring but leaves the watcher usable, so it can be switched back on later.
        /// </summary>
        internal static void SetWatcherEnableRaisingEvents(object watcher, bool value)
        {
            ((FileSystemWatcher)watcher).EnableRaisingEvents = value;
        }

        /// <summary>
        /// When true, changes in nested folders under the watched path are reported as well, which
        /// can raise many more events into the same buffer.
        /// </summary>
        internal static void SetWatcherIncludeSubdirectories(object watcher, bool value)
        {
            ((FileSystemWatcher)watcher).IncludeSubdirectories = value;
        }

        /// <summary>
        /// FileSystemWatcher raises values below 4096 bytes to 4096. A larger buffer holds more
        /// pending notifications before the watcher reports an overflow and drops events.
        /// </summary>
        internal static void SetWatcherBufferSize(object watcher, int value)
        {
            ((FileSystemWatcher)watcher).InternalBufferSize = value;
        }

        /// <summary>
        /// The flags choose which kinds of change (name, size, last write and so on) raise Changed
        /// events; events of any kind left out are never delivered.
        /// </summary>
        internal static void SetWatcherNotifyFilter(object watcher, NotifyFilters value)
        {
            ((FileSystemWatcher)watcher).NotifyFilter = value;
        }

        /// <summary>
        /// The page size is returned unboxed as an int. Any argument that is not a FennemexPage
        /// throws at the cast rather than returning a default.
        /// </summary>
        internal static int GetPagePageSize(object page)
        {
            return ((FennemexPage)page).PageSize;
        }

        /// <summary>
        /// Reads the current page position from the same FennemexPage that SetPageIndex and
        /// SetPageRecordCount update.
        /// </summary>
        internal static int GetPageIndex(object page)
        {
            return ((FennemexPage)page).PageIndex;
        }

        /// <summary>
        /// Stores the value as given, with no check against the page count.
        /// </summary>
        internal static void SetPageIndex(object page, int value)
        {
            ((FennemexPage)page).PageIndex = value;
        }

        /// <summary>
        /// The Text is returned as object, so callers must cast it back. TrimText is one such
        /// caller.
        /// </summary>
        internal static object GetControlText(object control)
        {
            return ((Control)control).Text;
        }

        /// <summary>
        /// A null string throws NullReferenceException here, because the cast of null succeeds and
        /// Trim is then called on null. For example, "  A1 " becomes "A1".
        /// </summary>
        internal static object TrimText(object text)
        {
            return ((string)text).Trim();
        }

        /// <summary>
        /// Expression.NotEqual throws InvalidOperationException if the two operand types have no
        /// inequality operator, so callers may need BuildConvertExpression first to make the types
        /// match.
        /// </summary>
        internal static object BuildNotEqualExpression(object left, object right)
        {
            return Expression.NotEqual((Expression)left, (Expression)right);
        }

        /// <summary>
        /// Passing the declaring type handle lets a method on a generic type resolve to the right
        /// closed type. The MethodBase result is later cast to MethodInfo by BuildCallExpression,
        /// so constructor handles would fail there.
        /// </summary>
        internal static object ResolveMethodFromHandle(RuntimeMethodHandle method, RuntimeTypeHandle declaringType)
        {
            return MethodBase.GetMethodFromHandle(method, declaringType);
        }

        /// <summary>
        /// A null instance is allowed only when the method is static. The argument array must match
        /// the method's parameters in count and type, or Expression.Call throws.
        /// </summary>
        internal static object BuildCallExpression(object instance, object method, object arguments)
        {
            return Expression.Call((Expression)instance, (MethodInfo)method, (Expression[])arguments);
        }

        /// <summary>
        /// The supplied method implements the addition. For example, giving string.Concat(string,
        /// string) lets two string expressions be added, which the plain numeric form of
        /// Expression.Add does not support.
        /// </summary>
        internal static object BuildAddExpression(object left, object right, object method)
        {
            return Expression.Add((Expression)left, (Expression)right, (MethodInfo)method);
        }

        internal static bool IsControlVisible(object control)
        {
            return ((Control)control).Visible;
        }

        /// <summary>
        /// Convert.ToDateTime parses with the current culture. A null string gives
        /// DateTime.MinValue, and text that cannot be parsed throws FormatException.
        /// </summary>
        internal static DateTime ParseDateTime(object text)
        {
            return Convert.ToDateTime((string)text);
        }

        /// <summary>
        /// Returns a negative number, zero or a positive number as first is earlier than, equal to,
        /// or later than second. Only ticks are compared, so DateTimeKind is ignored.
        /// </summary>
        internal static int CompareDates(DateTime first, DateTime second)
        {
            return DateTime.Compare(first, second);
        }

        /// <summary>
        /// Like BuildNotEqualExpression, both operands need a comparison operator defined for their
        /// type, or the factory throws.
        /// </summary>
        internal static object BuildGreaterThanOrEqualExpression(object left, object right)
        {
            return Expression.GreaterThanOrEqual((Expression)left, (Expression)right);
        }

        /// <summary>
        /// Stores the total record count on the paging object; any page count derived from it and
        /// PageSize lies in FennemexPage itself.
        /// </summary>
        internal static void SetPageRecordCount(object page, int value)
        {
            ((FennemexPage)page).RecordCount = value;
        }

        /// <summary>
        /// Report setters take object values and cast them to string, so a null value is stored as
        /// null and a non-string value throws InvalidCastException.
        /// </summary>
        internal static void SetReportGender(object report, object value)
        {
            ((BasicReportInfo)report).Gender = (string)value;
        }

        /// <summary>
        /// Gender and GenderStr are separate fields, so each must be set on its own; writing one
        /// does not update the other.
        /// </summary>
        internal static void SetReportGenderText(object report, object value)
        {
            ((BasicReportInfo)report).GenderStr = (string)value;
        }

        /// <summary>
        /// AgeUnit and AgeUnitStr form the same kind of pair, and SetReportAgeUnitText fills the
        /// second one.
        /// </summary>
        internal static void SetReportAgeUnit(object report, object value)
        {
            ((BasicReportInfo)report).AgeUnit = (string)value;
        }

        internal static void SetReportAgeText(object report, object value)
        {
            ((BasicReportInfo)report).AgeStr = (string)value;
        }

        /// <summary>
        /// Returns AgeStr as object, which suits passing it straight into ResolveAgeUnits.
        /// </summary>
        internal static object GetReportAgeText(object report)
        {
            return ((BasicReportInfo)report).AgeStr;
        }

        /// <summary>
        /// Casts both arguments to string and passes them to CommonFuns.GetAgeUnits; the result
        /// comes back as object for the caller to cast.
        /// </summary>
        internal static object ResolveAgeUnits(object age, object unit)
        {
            return CommonFuns.GetAgeUnits((string)age, (string)unit);
        }

        internal static void SetReportAgeUnitText(object report, object value)
        {
            ((BasicReportInfo)report).AgeUnitStr = (string)value;
        }

        /// <summary>
        /// Writes to PropertyReportInfo, whereas the patient setters above write to
        /// BasicReportInfo. The object passed in must be the type each setter casts to.
        /// </summary>
        internal static void SetExaminationCategoryText(object report, object value)
        {
            ((PropertyReportInfo)report).ExaminationCategoryStr = (string)value;
        }

        internal static void SetExaminationItemText(object report, object value)
        {
            ((PropertyReportInfo)report).ExaminationItemStr = (string)value;
        }

        /// <summary>
        /// Writes the DiagnosticResult property, even though this helper's name speaks of text.
        /// </summary>
        internal static void SetDiagnosticResultText(object report, object value)
        {
            ((PropertyReportInfo)report).DiagnosticResult = (string)value;
        }

        internal static void SetReportDepartment(object report, object value)
        {
            ((BasicReportInfo)report).Department = (string)value;
        }

        internal static void SetReportBedNo(object report, object value)
        {
            ((BasicReportInfo)report).BedNo = (string)value;
        }

        internal static void SetReportRace(object report, object value)
        {
            ((BasicReportInfo)report).Race = (string)value;
        }

        /// <summary>
        /// string.Concat treats null parts as empty. For example, "a", "b", "c" gives "abc", and
        /// null, "b", null gives "b".
        /// </summary>
        internal static object ConcatThreeStrings(object first, object second, object third)
        {
            return string.Concat((string)first, (string)second, (string)third);
        }

        /// <summary>
        /// This setter and the measurement setters below store the given string as it is, with no
        /// parsing or range check.
        /// </summary>
        internal static void SetReportPValue(object report, object value)
        {
            ((PropertyReportInfo)report).P = (string)value;
        }

        internal static void SetReportPrValue(object report, object value)
        {
            ((PropertyReportInfo)report).PR = (string)value;
        }

        internal static void SetReportQrsValue(object report, object value)
        {
            ((PropertyReportInfo)report).QRS = (string)value;
        }

        internal static void SetReportPqrstRatio(object report, object value)
        {
            ((PropertyReportInfo)report).PqrstRatio = (string)value;
        }

        internal static void SetReportRv5sv1Ratio(object report, object value)
        {
            ((PropertyReportInfo)report).Rv5sv1Ratio = (string)value;
        }

        internal static void SetReportRv5sv1Plus(object report, object value)
        {
            ((PropertyReportInfo)report).Rv5sv1Plus = (string)value;
        }

        /// <summary>
        /// Reads back the category text that SetExaminationCategoryText writes, as object.
        /// </summary>
        internal static object GetExaminationCategoryText(object report)
        {
            return ((PropertyReportInfo)report).ExaminationCategoryStr;
        }

        internal static object GetExaminationItemText(object report)
        {
            return ((PropertyReportInfo)report).ExaminationItemStr;
        }

        /// <summary>
        /// Returns the live row collection, so later changes made through it show up in the grid at
        /// once.
        /// </summary>
        internal static object GetGridRows(object grid)
        {
            return ((DataGridView)grid).Rows;
        }

        /// <summary>
        /// Sets PId on the BasicReportInfo with the same string cast as the other setters.
        /// </summary>
        internal static void SetReportPatientId(object report, object value)
        {
            ((BasicReportInfo)report).PId = (string)value;
        }

        internal static void SetReportName(object report, object value)
        {
            ((BasicReportInfo)report).Name = (string)value;
        }

        internal static object GetReportGenderText(object report)
        {
            return ((BasicReportInfo)report).GenderStr;
        }

        internal static object GetReportAgeUnitText(object report)
        {
            return ((BasicReportInfo)report).AgeUnitStr;
        }

        internal static object GetReportAgeUnit(object report)
        {
            return ((BasicReportInfo)report).AgeUnit;
        }

        internal static object GetReportDepartment(object report)
        {
            return ((BasicReportInfo)report).Department;
        }

        internal static object GetReportBedNo(object report)
        {
            return ((BasicReportInfo)report).BedNo;
        }

        /// <summary>
        /// RaceStr is kept apart from Race, which SetReportRace sets.
        /// </summary>
        internal static void SetReportRaceText(object report, object value)
        {
            ((BasicReportInfo)report).RaceStr = (string)value;
        }

        /// <summary>
        /// HR is read and written through this getter and SetReportHr as a string, not as a number.
        /// </summary>
        internal static object GetReportHr(object report)
        {
            return ((PropertyReportInfo)report).HR;
        }

        internal static void SetReportHr(object report, object value)
        {
            ((PropertyReportInfo)report).HR = (string)value;
        }

        internal static object GetReportPrValue(object report)
        {
            return ((PropertyReportInfo)report).PR;
        }

        internal static object GetReportQrsValue(object report)
        {
            return ((PropertyReportInfo)report).QRS;
        }

        /// <summary>
        /// Stores the QtqtcRatio string on the PropertyReportInfo.
        /// </summary>
        internal static void SetReportQtqtcRatio(object report, object value)
        {
            ((PropertyReportInfo)report).QtqtcRatio = (string)value;
        }

        internal static object GetReportPqrstRatio(object report)
        {
            return ((PropertyReportInfo)report).PqrstRatio;
        }

        /// <summary>
        /// A null value is allowed; WinForms shows it as empty text.
        /// </summary>
        internal static void SetControlText(object control, object value)
        {
            ((Control)control).Text = (string)value;
        }

        /// <summary>
        /// Works for both rows and columns because both derive from DataGridViewBand, and returns
        /// the band's position in its grid.
        /// </summary>
        internal static int GetGridBandIndex(object band)
        {
            return ((DataGridViewBand)band).Index;
        }

        /// <summary>
        /// Repaints only the given row. An index outside the grid's rows throws
        /// ArgumentOutOfRangeException.
        /// </summary>
        internal static void InvalidateGridRow(object grid, int rowIndex)
        {
            ((DataGridView)grid).InvalidateRow(rowIndex);
        }

        /// <summary>
        /// Returns the patientInfo field of the ReportContent; the SetPatientInfo helpers then
        /// write into that same object.
        /// </summary>
        internal static object GetReportPatientInfo(object content)
        {
            return ((ReportContent)content).patientInfo;
        }

        internal static object GetReportGender(object report)
        {
            return ((BasicReportInfo)report).Gender;
        }

        /// <summary>
        /// Sets fields directly on the patientInfo object, so changes show through every reference
        /// to the same ReportContent.
        /// </summary>
        internal static void SetPatientInfoGender(object info, object value)
        {
            ((patientInfo)info).gender = (string)value;
        }

        internal static void SetPatientInfoAgeUnit(object info, object value)
        {
            ((patientInfo)info).ageUnit = (string)value;
        }

        internal static void SetPatientInfoBedNo(object info, object value)
        {
            ((patientInfo)info).bedNo = (string)value;
        }

        /// <summary>
        /// Wraps an expression in a type conversion. A typical use is to give an int operand the
        /// same type as a nullable or object operand before comparing them.
        /// </summary>
        internal static object BuildConvertExpression(object expression, Type type)
        {
            return Expression.Convert((Expression)expression, type);
        }

        /// <summary>
        /// Returns the diagnosisInfo field, which the SetDiagnosisInfo helpers fill.
        /// </summary>
        internal static object GetReportDiagnosisInfo(object content)
        {
            return ((ReportContent)content).diagnosisInfo;
        }

        /// <summary>
        /// Reads from an ecgdiagnosis object; SetDiagnosisInfoMinnesotaCode then copies such a
        /// value into a diagnosisInfo.
        /// </summary>
        internal static object GetDiagnosisMinnesotaCode(object diagnosis)
        {
            return ((ecgdiagnosis)diagnosis).minnesotaCode;
        }

        internal static void SetDiagnosisInfoMinnesotaCode(object info, object value)
        {
            ((diagnosisInfo)info).minnesotaCode = (string)value;
        }

        internal static object GetDiagnosisResult(object diagnosis)
        {
            return ((ecgdiagnosis)diagnosis).diagnosticResult;
        }

        /// <summary>
        /// Sets the diagnosis field of diagnosisInfo.
        /// </summary>
        internal static void SetDiagnosisInfoText(object info, object value)
        {
            ((diagnosisInfo)info).diagnosis = (string)value;
        }

        /// <summary>
        /// Casts the report and file info and passes them, with the flag, to AppCode.GetSampleSets,
        /// returning the result as object.
        /// </summary>
        internal static object ResolveSampleSets(object report, object fileInfo, bool flag)
        {
            return AppCode.GetSampleSets((PropertyReportInfo)report, (EcgFileInfo)fileInfo, flag);
        }

        /// <summary>
        /// The WaveSettings value is cast, so null is stored as null and any other type throws.
        /// </summary>
        internal static void SetSampleWaveSettings(object settings, object value)
        {
            ((SampleSettings)settings).WaveSettingInfo = (WaveSettings)value;
        }

        /// <summary>
        /// Each viewer-form setter gives its form the same kind of ReportContent through
        /// ExportInfo; this one is for browse_vcg.
        /// </summary>
        internal static void SetVcgExportInfo(object form, object content)
        {
            ((browse_vcg)form).ExportInfo = (ReportContent)content;
        }

        internal static void SetTvcgExportInfo(object form, object content)
        {
            ((browse_tvcg)form).ExportInfo = (ReportContent)content;
        }

        internal static void SetVlpExportInfo(object form, object content)
        {
            ((browse_vlp)form).ExportInfo = (ReportContent)content;
        }

        internal static void SetHrvExportInfo(object form, object content)
        {
            ((browse_hrv)form).ExportInfo = (ReportContent)content;
        }

        /// <summary>
        /// Same pattern for browse_Rhythm.
        /// </summary>
        internal static void SetRhythmExportInfo(object form, object content)
        {
            ((browse_Rhythm)form).ExportInfo = (ReportContent)content;
        }

        /// <summary>
        /// Control.Refresh invalidates the control and its children and repaints them at once,
        /// instead of waiting for the message loop.
        /// </summary>
        internal static void RefreshControl(object control)
        {
            ((Control)control).Refresh();
        }

        /// <summary>
        /// Passes the path and flag to AppCode.ReadEcgFile and returns its result as object; the
        /// result type is set by that method.
        /// </summary>
        internal static object ReadEcgFileContent(object path, bool flag)
        {
            return AppCode.ReadEcgFile((string)path, flag);
        }

        internal static void SetReportLeadSystem(object report, object value)
        {
            ((PropertyReportInfo)report).LeadSystem = (string)value;
        }

        /// <summary>
        /// Returns the lead system as the Tissues type, while SetReportLeadSystem stores a string,
        /// so callers must convert between the two.
        /// </summary>
        internal static Tissues GetEcgLeadSystem(object fileInfo)
        {
            return ((EcgFileInfo)fileInfo).LeadSystem;
        }

        internal static void SetReportFileTime(object report, object value)
        {
            ((PropertyReportInfo)report).FileTime = (string)value;
        }

        /// <summary>
        /// Unlike the other report setters, this one takes an int and needs no cast of the value.
        /// </summary>
        internal static void SetReportAcquisitionDuration(object report, int value)
        {
            ((PropertyReportInfo)report).AcquisitionDurationVal = value;
        }

        /// <summary>
        /// Returns the sampling frequency stored on EcgFileInfo as an int.
        /// </summary>
        internal static int GetEcgFrequency(object fileInfo)
        {
            return ((EcgFileInfo)fileInfo).Frequency;
        }

        /// <summary>
        /// BaseLine is a double here, but SetReportBaseLine stores a string, so the caller formats
        /// the value in between.
        /// </summary>
        internal static double GetEcgBaseLine(object fileInfo)
        {
            return ((EcgFileInfo)fileInfo).BaseLine;
        }

        internal static void SetReportBaseLine(object report, object value)
        {
            ((PropertyReportInfo)report).BaseLine = (string)value;
        }

        /// <summary>
        /// Myoelect is an int here and a string in SetReportMyoelect.
        /// </summary>
        internal static int GetEcgMyoelect(object fileInfo)
        {
            return ((EcgFileInfo)fileInfo).Myoelect;
        }

        /// <summary>
        /// This overload calls ToString on each argument and treats null as empty. For example, 3,
        /// "x", null gives "3x".
        /// </summary>
        internal static object ConcatThreeObjects(object first, object second, object third)
        {
            return string.Concat(first, second, third);
        }

        internal static void SetReportMyoelect(object report, object value)
        {
            ((PropertyReportInfo)report).Myoelect = (string)value;
        }

        /// <summary>
        /// Attaches the EcgFileInfo object itself to the report.
        /// </summary>
        internal static void SetReportEcgFileInfo(object report, object value)
        {
            ((BasicReportInfo)report).EcgFileInfo = (EcgFileInfo)value;
        }

        /// <summary>
        /// Same call pattern as ResolveSampleSets, but it calls AppCode.GetWaveSets.
        /// </summary>
        internal static object ResolveWaveSets(object report, object fileInfo, bool flag)
        {
            return AppCode.GetWaveSets((PropertyReportInfo)report, (EcgFileInfo)fileInfo, flag);
        }

        /// <summary>
        /// Returns the diagnosisData field, which is separate from diagnosisInfo.
        /// </summary>
        internal static object GetReportDiagnosisData(object content)
        {
            return ((ReportContent)content).diagnosisData;
        }

        /// <summary>
        /// Sets StartPosition on the FileExport object as an int.
        /// </summary>
        internal static void SetFileExportStartPosition(object export, int value)
        {
            ((FileExport)export).StartPosition = value;
        }

        /// <summary>
        /// As a member of MainForm this helper can reach the form's protected Dispose(bool). With
        /// disposing true, managed components are released as well as unmanaged ones.
        /// </summary>
        internal static void ReleaseFormResources(object form, bool disposing)
        {
            ((MainForm)form).Dispose(disposing);
        }

        /// <summary>
        /// SuspendLayout defers layout until a matching ResumeLayout. Calls nest, so each suspend
        /// needs its own resume before layout runs again.
        /// </summary>
        internal static void PauseControlLayout(object control)
        {
            ((Control)control).SuspendLayout();
        }

        /// <summary>
        /// BeginInit marks the component as being initialized until EndInit, so property changes
        /// made in between are not applied one at a time.
        /// </summary>
        internal static void StartComponentInitialization(object component)
        {
            ((System.ComponentModel.ISupportInitialize)component).BeginInit();
        }

        /// <summary>
        /// Does the same as PauseControlLayout.
        /// </summary>
        internal static void PauseChildLayout(object control)
        {
            ((Control)control).SuspendLayout();
        }

        /// <summary>
        /// Returns the index of the new style in the collection. Styles apply to columns in the
        /// order they are added.
        /// </summary>
        internal static int AddColumnStyle(object styles, object style)
        {
            return ((TableLayoutColumnStyleCollection)styles).Add((ColumnStyle)style);
        }

        /// <summary>
        /// Returns the panel's control collection as object so that AddControlToCell can cast it to
        /// TableLayoutControlCollection.
        /// </summary>
        internal static object GetTableLayoutControls(object panel)
        {
            return ((TableLayoutPanel)panel).Controls;
        }

        /// <summary>
        /// Places the control at the given column and row of its TableLayoutPanel.
        /// </summary>
        internal static void AddControlToCell(object controls, object control, int column, int row)
        {
            ((TableLayoutControlCollection)controls).Add((Control)control, column, row);
        }

        /// <summary>
        /// Dock set to Fill or to an edge overrides Location and, in part, Size.
        /// </summary>
        internal static void SetControlDock(object control, DockStyle value)
        {
            ((Control)control).Dock = value;
        }

        internal static void SetControlLocation(object control, Point value)
        {
            ((Control)control).Location = value;
        }

        internal static void SetControlName(object control, object value)
        {
            ((Control)control).Name = (string)value;
        }

        /// <summary>
        /// RowCount should match the number of row styles added with AddRowStyle, and
        /// SetTableColumnCount likewise for column styles.
        /// </summary>
        internal static void SetTableRowCount(object panel, int value)
        {
            ((TableLayoutPanel)panel).RowCount = value;
        }

        internal static object GetTableRowStyles(object panel)
        {
            return ((TableLayoutPanel)panel).RowStyles;
        }

        /// <summary>
        /// Returns the index of the new row style, the same way as AddColumnStyle.
        /// </summary>
        internal static int AddRowStyle(object styles, object style)
        {
            return ((TableLayoutRowStyleCollection)styles).Add((RowStyle)style);
        }

        internal static void SetControlSize(object control, Size value)
        {
            ((Control)control).Size = value;
        }

        internal static void SetControlTabIndex(object control, int value)
        {
            ((Control)control).TabIndex = value;
        }

        internal static void SetTableColumnCount(object panel, int value)
        {
            ((TableLayoutPanel)panel).ColumnCount = value;
        }

        /// <summary>
        /// The span counts rows from the control's own cell; a value less than 1 throws
        /// ArgumentException.
        /// </summary>
        internal static void SetCellRowSpan(object panel, object control, int value)
        {
            ((TableLayoutPanel)panel).SetRowSpan((Control)control, value);
        }

        /// <summary>
        /// AlphaBackColor, DropdownPosition and RoundStyle belong to TextBoxEx, while ReadOnly and
        /// BorderStyle are set through the TextBoxBase base class.
        /// </summary>
        internal static void SetTextBoxAlphaBackColor(object textBox, Color value)
        {
            ((TextBoxEx)textBox).AlphaBackColor = value;
        }

        internal static void SetTextBoxDropdownPosition(object textBox, Point value)
        {
            ((TextBoxEx)textBox).DropdownPosition = value;
        }

        /// <summary>
        /// A read-only box still shows its text and can be selected, but the user cannot edit it.
        /// </summary>
        internal static void SetTextBoxReadOnly(object textBox, bool value)
        {
            ((TextBoxBase)textBox).ReadOnly = value;
        }

        internal static void SetTextBoxRoundStyle(object textBox, RoundStyle value)
        {
            ((TextBoxEx)textBox).RoundStyle = value;
        }

        internal static void SetControlAutoSize(object control, bool value)
        {
            ((Control)control).AutoSize = value;
        }

        /// <summary>
        /// This and the other color getters return fixed or system colors, so the setters can apply
        /// them.
        /// </summary>
        internal static Color GetWhiteColor()
        {
            return Color.White;
        }

        internal static void SetControlForeColor(object control, Color value)
        {
            ((Control)control).ForeColor = value;
        }

        /// <summary>
        /// The Font is cast from object; a null font makes the control use its parent's font.
        /// </summary>
        internal static void SetControlFont(object control, object value)
        {
            ((Control)control).Font = (Font)value;
        }

        /// <summary>
        /// Hides or shows the description panel under the PropertyGrid.
        /// </summary>
        internal static void SetPropertyGridHelpVisible(object grid, bool value)
        {
            ((PropertyGrid)grid).HelpVisible = value;
        }

        internal static void SetPropertyGridToolbarVisible(object grid, bool value)
        {
            ((PropertyGrid)grid).ToolbarVisible = value;
        }

        internal static void SetControlAnchor(object control, AnchorStyles value)
        {
            ((Control)control).Anchor = value;
        }

        internal static void SetControlBackColor(object control, Color value)
        {
            ((Control)control).BackColor = value;
        }

        /// <summary>
        /// Stores any object as the page's OriginalData, with no cast or check.
        /// </summary>
        internal static void SetPageOriginalData(object page, object value)
        {
            ((FennemexPage)page).OriginalData = value;
        }

        /// <summary>
        /// Color.FromArgb with three parts gives full opacity (alpha 255). Each part must be 0 to
        /// 255, or it throws ArgumentException.
        /// </summary>
        internal static Color CreateColorFromRgb(int red, int green, int blue)
        {
            return Color.FromArgb(red, green, blue);
        }

        /// <summary>
        /// These three setters configure a FennemexComboBox with a CheckedListBox, a hosted Control
        /// and a TypeC value.
        /// </summary>
        internal static void SetComboBoxCheckedListBox(object comboBox, object value)
        {
            ((FennemexComboBox)comboBox).CheckedListBox = (CheckedListBox)value;
        }

        internal static void SetComboBoxControl(object comboBox, object value)
        {
            ((FennemexComboBox)comboBox).Control = (Control)value;
        }

        internal static void SetComboBoxControlType(object comboBox, FennemexComboBox.TypeC value)
        {
            ((FennemexComboBox)comboBox).CtlType = value;
        }

        /// <summary>
        /// Set through the ComboBox base type. An owner-draw mode needs a DrawItem handler, or
        /// items are not painted.
        /// </summary>
        internal static void SetComboBoxDrawMode(object comboBox, DrawMode value)
        {
            ((ComboBox)comboBox).DrawMode = value;
        }

        internal static void SetComboBoxDropDownStyle(object comboBox, ComboBoxStyle value)
        {
            ((ComboBox)comboBox).DropDownStyle = value;
        }

        /// <summary>
        /// Returns SystemColors.WindowText, which follows the user's system theme.
        /// </summary>
        internal static Color GetWindowTextColor()
        {
            return SystemColors.WindowText;
        }

        internal static void SetListFormattingEnabled(object list, bool value)
        {
            ((ListControl)list).FormattingEnabled = value;
        }

        internal static void SetComboBoxPlaceHolderText(object comboBox, object value)
        {
            ((FennemexComboBox)comboBox).PlaceHolderStr = (string)value;
        }

        /// <summary>
        /// Event helpers use +=, so subscribing the same handler twice makes it run twice per
        /// event. None of them unsubscribes.
        /// </summary>
        internal static void AddComboBoxSelectedIndexChangedHandler(object comboBox, object handler)
        {
            ((ComboBox)comboBox).SelectedIndexChanged += (EventHandler)handler;
        }

        internal static void SetTextBoxBorderStyle(object textBox, BorderStyle value)
        {
            ((TextBoxBase)textBox).BorderStyle = value;
        }

        /// <summary>
        /// Adds a KeyDown handler, cast to KeyEventHandler.
        /// </summary>
        internal static void AddControlKeyDownHandler(object control, object handler)
        {
            ((Control)control).KeyDown += (KeyEventHandler)handler;
        }

        /// <summary>
        /// CustomFormat applies only while Format is DateTimePickerFormat.Custom, which
        /// SetDateTimePickerFormat sets.
        /// </summary>
        internal static void SetDateTimePickerCustomFormat(object picker, object value)
        {
            ((DateTimePicker)picker).CustomFormat = (string)value;
        }

        internal static void SetControlMargin(object control, Padding value)
        {
            ((Control)control).Margin = value;
        }

        internal static void SetDateTimePickerFormat(object picker, DateTimePickerFormat value)
        {
            ((DateTimePicker)picker).Format = value;
        }

        /// <summary>
        /// Sets the BaseColor, DataFlag, IsHighlight and RoundStyle properties of a RoundButton.
        /// </summary>
        internal static void SetRoundButtonBaseColor(object button, Color value)
        {
            ((RoundButton)button).BaseColor = value;
        }

        /// <summary>
        /// DataFlag takes any object with no cast.
        /// </summary>
        internal static void SetRoundButtonDataFlag(object button, object value)
        {
            ((RoundButton)button).DataFlag = value;
        }

        internal static void SetRoundButtonHighlight(object button, bool value)
        {
            ((RoundButton)button).IsHighlight = value;
        }

        internal static void SetRoundButtonStyle(object button, RoundStyle value)
        {
            ((RoundButton)button).RoundStyle = value;
        }

        internal static void AddControlClickHandler(object control, object handler)
        {
            ((Control)control).Click += (EventHandler)handler;
        }

        /// <summary>
        /// ActionColumnWidth, AlternateRowColor, CustomDateTimeFormat and SpanColumnHeaderBackColor
        /// are DataGridViewEx properties; the other grid setters use the base DataGridView.
        /// </summary>
        internal static void SetGridActionColumnWidth(object grid, int value)
        {
            ((DataGridViewEx)grid).ActionColumnWidth = value;
        }

        internal static void SetGridAllowUserToAddRows(object grid, bool value)
        {
            ((DataGridView)grid).AllowUserToAddRows = value;
        }

        internal static void SetGridAllowUserToDeleteRows(object grid, bool value)
        {
            ((DataGridView)grid).AllowUserToDeleteRows = value;
        }

        internal static void SetGridAllowUserToResizeRows(object grid, bool value)
        {
            ((DataGridView)grid).AllowUserToResizeRows = value;
        }

        internal static void SetGridAlternateRowColor(object grid, bool value)
        {
            ((DataGridViewEx)grid).AlternateRowColor = value;
        }

        /// <summary>
        /// The cell-style setters change a DataGridViewCellStyle object. The grid uses it only
        /// after it is assigned with SetGridColumnHeadersCellStyle or SetGridDefaultCellStyle.
        /// </summary>
        internal static void SetCellStyleAlignment(object style, DataGridViewContentAlignment value)
        {
            ((DataGridViewCellStyle)style).Alignment = value;
        }

        internal static void SetCellStyleBackColor(object style, Color value)
        {
            ((DataGridViewCellStyle)style).BackColor = value;
        }

        internal static void SetCellStyleForeColor(object style, Color value)
        {
            ((DataGridViewCellStyle)style).ForeColor = value;
        }

        internal static Color GetHighlightColor()
        {
            return SystemColors.Highlight;
        }

        internal static void SetCellStyleSelectionBackColor(object style, Color value)
        {
            ((DataGridViewCellStyle)style).SelectionBackColor = value;
        }

        internal static Color GetHighlightTextColor()
        {
            return SystemColors.HighlightText;
        }

        internal static void SetCellStyleSelectionForeColor(object style, Color value)
        {
            ((DataGridViewCellStyle)style).SelectionForeColor = value;
        }

        /// <summary>
        /// WrapMode True lets cell text wrap onto more lines when the row height allows.
        /// </summary>
        internal static void SetCellStyleWrapMode(object style, DataGridViewTriState value)
        {
            ((DataGridViewCellStyle)style).WrapMode = value;
        }

        internal static void SetGridColumnHeadersCellStyle(object grid, object style)
        {
            ((DataGridView)grid).ColumnHeadersDefaultCellStyle = (DataGridViewCellStyle)style;
        }

        /// <summary>
        /// Sets how the column header row's height is chosen.
        /// </summary>
        internal static void SetGridColumnHeadersHeightMode(object grid, DataGridViewColumnHeadersHeightSizeMode value)
        {
            ((DataGridView)grid).ColumnHeadersHeightSizeMode = value;
        }

        internal static void SetGridCustomDateTimeFormat(object grid, object value)
        {
            ((DataGridViewEx)grid).CustomDateTimeFormat = (string)value;
        }

        internal static void SetCellStyleFont(object style, object value)
        {
            ((DataGridViewCellStyle)style).Font = (Font)value;
        }

        internal static Color GetControlTextColor()
        {
            return SystemColors.ControlText;
        }

        internal static void SetGridDefaultCellStyle(object grid, object style)
        {
            ((DataGridView)grid).DefaultCellStyle = (DataGridViewCellStyle)style;
        }

        internal static Color GetGradientActiveCaptionColor()
        {
            return SystemColors.GradientActiveCaption;
        }

        internal static void SetGridColor(object grid, Color value)
        {
            ((DataGridView)grid).GridColor = value;
        }

        /// <summary>
        /// ResourceManager.GetObject returns null when no resource has the given name. A null name
        /// throws ArgumentNullException.
        /// </summary>
        internal static object LookupResourceObject(object resources, object name)
        {
            return ((ResourceManager)resources).GetObject((string)name);
        }

        internal static void SetGridReadOnly(object grid, bool value)
        {
            ((DataGridView)grid).ReadOnly = value;
        }

        internal static void SetGridRowHeadersVisible(object grid, bool value)
        {
            ((DataGridView)grid).RowHeadersVisible = value;
        }

        /// <summary>
        /// Returns the row template; its settings, such as the height from SetGridRowHeight, apply
        /// to rows added afterwards.
        /// </summary>
        internal static object GetGridRowTemplate(object grid)
        {
            return ((DataGridView)grid).RowTemplate;
        }

        /// <summary>
        /// Changes the height of this one row object.
        /// </summary>
        internal static void SetGridRowHeight(object row, int value)
        {
            ((DataGridViewRow)row).Height = value;
        }

        /// <summary>
        /// Sets how clicks select cells, rows or columns.
        /// </summary>
        internal static void SetGridSelectionMode(object grid, DataGridViewSelectionMode value)
        {
            ((DataGridView)grid).SelectionMode = value;
        }

        internal static void SetGridSpanColumnHeaderBackColor(object grid, Color value)
        {
            ((DataGridViewEx)grid).SpanColumnHeaderBackColor = value;
        }

        /// <summary>
        /// Adds a handler for a double-click on a cell.
        /// </summary>
        internal static void AddGridCellMouseDoubleClickHandler(object grid, object handler)
        {
            ((DataGridView)grid).CellMouseDoubleClick += (DataGridViewCellMouseEventHandler)handler;
        }

        /// <summary>
        /// SelectionChanged fires on every selection change, including changes made from code.
        /// </summary>
        internal static void AddGridSelectionChangedHandler(object grid, object handler)
        {
            ((DataGridView)grid).SelectionChanged += (EventHandler)handler;
        }

        /// <summary>
        /// Sets the size item images are scaled to on the ToolStrip.
        /// </summary>
        internal static void SetToolStripImageScalingSize(object toolStrip, Size value)
        {
            ((ToolStrip)toolStrip).ImageScalingSize = value;
        }

        /// <summary>
        /// ItemClicked on the strip fires for any item clicked, in addition to each item's own
        /// Click handler added by AddToolStripItemClickHandler.
        /// </summary>
        internal static void AddToolStripItemClickedHandler(object toolStrip, object handler)
        {
            ((ToolStrip)toolStrip).ItemClicked += (ToolStripItemClickedEventHandler)handler;
        }

        internal static void SetToolStripItemSize(object item, Size value)
        {
            ((ToolStripItem)item).Size = value;
        }

        internal static void AddToolStripItemClickHandler(object item, object handler)
        {
            ((ToolStripItem)item).Click += (EventHandler)handler;
        }

        /// <summary>
        /// The image is cast from object, so a resource from LookupResourceObject can be passed as
        /// it is.
        /// </summary>
        internal static void SetToolStripItemImage(object item, object value)
        {
            ((ToolStripItem)item).Image = (Image)value;
        }

        internal static void SetToolStripGripStyle(object toolStrip, ToolStripGripStyle value)
        {
            ((ToolStrip)toolStrip).GripStyle = value;
        }

        internal static void SetToolStripItemAutoSize(object item, bool value)
        {
            ((ToolStripItem)item).AutoSize = value;
        }

        internal static void SetToolStripItemForeColor(object item, Color value)
        {
            ((ToolStripItem)item).ForeColor = value;
        }

        /// <summary>
        /// ImageScaling decides whether the item image follows the strip's ImageScalingSize.
        /// </summary>
        internal static void SetToolStripItemImageScaling(object item, ToolStripItemImageScaling value)
        {
            ((ToolStripItem)item).ImageScaling = value;
        }

        internal static void SetToolStripItemTextAlign(object item, ContentAlignment value)
        {
            ((ToolStripItem)item).TextAlign = value;
        }

        internal static void SetToolStripItemTextImageRelation(object item, TextImageRelation value)
        {
            ((ToolStripItem)item).TextImageRelation = value;
        }

        internal static void SetToolStripItemBackColor(object item, Color value)
        {
            ((ToolStripItem)item).BackColor = value;
        }

        /// <summary>
        /// Hides or shows the arrow on a ToolStripDropDownButton.
        /// </summary>
        internal static void SetToolStripDropDownArrowVisible(object button, bool value)
        {
            ((ToolStripDropDownButton)button).ShowDropDownArrow = value;
        }

        /// <summary>
        /// AutoScaleMode decides how the form rescales its child controls for font size or DPI.
        /// </summary>
        internal static void SetContainerAutoScaleMode(object container, AutoScaleMode value)
        {
            ((ContainerControl)container).AutoScaleMode = value;
        }

        /// <summary>
        /// ClientSize excludes the title bar and borders, so the outer window ends up larger.
        /// </summary>
        internal static void SetFormClientSize(object form, Size value)
        {
            ((Form)form).ClientSize = value;
        }

        internal static object GetControlChildren(object control)
        {
            return ((Control)control).Controls;
        }

        /// <summary>
        /// Adding a control that already has a parent moves it out of the old parent's collection.
        /// </summary>
        internal static void AddControlToCollection(object controls, object control)
        {
            ((Control.ControlCollection)controls).Add((Control)control);
        }

        internal static void SetFormBorderStyle(object form, FormBorderStyle value)
        {
            ((Form)form).FormBorderStyle = value;
        }

        /// <summary>
        /// Does the same as SetControlName.
        /// </summary>
        internal static void SetControlIdentifier(object control, object value)
        {
            ((Control)control).Name = (string)value;
        }

        /// <summary>
        /// Sets the form's window state, such as normal, minimized or maximized.
        /// </summary>
        internal static void SetFormWindowState(object form, FormWindowState value)
        {
            ((Form)form).WindowState = value;
        }

        /// <summary>
        /// FormClosing handlers can stop the close by setting Cancel on the event arguments.
        /// </summary>
        internal static void AddFormClosingHandler(object form, object handler)
        {
            ((Form)form).FormClosing += (FormClosingEventHandler)handler;
        }
    }
}
