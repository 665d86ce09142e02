/*
 * Maps localized age-unit and ethnicity display strings back to their canonical dictionary keys,
 * returning "未知" when nothing matches, and also handles forced property-grid repaints and disposal
 * of designer components.
 */
namespace Workstation.Base {
	using System;
	using System.Linq;
	using System.Windows.Forms;
	using Newtonsoft.Json.Linq;
	using Fennemex.Common;
	using Fennemex.DAL;

	/// <summary>
	/// 报表浏览
	/// </summary>
	public partial class BaseReportBrowse : BaseDialogForm {
		/// <summary>
		/// 年龄单位
		/// </summary>
		/// <param name="ageUnitStr">年龄类型</param>
		/// <returns>年龄单位</returns>
		private string getAgeUnit(string ageUnitStr) {
			// Under the Russian locale (1049), each age unit has three word forms, and any of the
			// three maps back to the same key.
			if (CommonValues.LanguageID == 1049) {
				string[] months = new string[] { SysConstants.RusAgeUnits0["月"], SysConstants.RusAgeUnits1["月"], SysConstants.RusAgeUnits2["月"] };
				string[] ages = new string[] { SysConstants.RusAgeUnits0["岁"], SysConstants.RusAgeUnits1["岁"], SysConstants.RusAgeUnits2["岁"] };
				string[] years = new string[] { SysConstants.RusAgeUnits0["年"], SysConstants.RusAgeUnits1["年"], SysConstants.RusAgeUnits2["年"] };
				if (months.Contains(ageUnitStr))
					return "月";
				if (ages.Contains(ageUnitStr))
					return "岁";
				if (years.Contains(ageUnitStr))
					return "年";
				return "未知";
			}

			// Otherwise this is a reverse lookup by exact, case-sensitive string equality, and the
			// first matching key wins.
			string display = "未知";
			// 匹配年龄单位
			foreach (string key in SysConstants.AgeUnits.Keys) {
				if (SysConstants.AgeUnits[key] == ageUnitStr) {
					display = key;
					// 找到了
					break;
				}
			}
			return display;
		}

		// 民族字符串转换
		private string getRace(string raceStr) {
			string race = "未知";
			foreach (string key in SysConstants.Races.Keys) {
				if (SysConstants.Races[key] == raceStr) {
					race = key;
					break;
				}
			}
			return race;
		}

		/// <summary>
		/// 手工刷新对象
		/// </summary>
		private void refreshPropertyGrid() {
			// The flag is raised before Refresh and is not cleared here, so code reacting to the
			// refresh can tell it was requested manually.
			_isManualRefresh = true;
			propertyGrid.Refresh();
		}

		protected override void Dispose(bool disposing) {
			// Designer components are released only on explicit disposal, not from the finalizer
			// path.
			if (disposing && components != null) {
				components.Dispose();
			}
			base.Dispose(disposing);
		}
	}
}
