/*
 * Keeps per-language entries in CASE_BASECODE that share one fixed parent ID: it checks whether
 * entry text is already taken, adds entries, edits them and soft-deletes them. Each method first
 * looks up the lcid in SysConstants.Locales and returns false for an unknown one. It then builds
 * SQL text with the values inlined. Reads go through FennemexEntities.RawQuery and writes through
 * ExecuteSqlCommand. Every exception is swallowed, so false covers "not found", "nothing changed"
 * and "failed" alike.
 */
using Microsoft.EntityFrameworkCore;
using System;
using System.Data;
using Fennemex.Common;
using Fennemex.Utilities;

namespace Fennemex.DAL
{
    public class DbFuns
    {
        /// <summary>
        /// 患者单位字段的ID值
        /// </summary>
        private static readonly int UserDefineCasePId = 1001;

        /// <summary>
        /// Doubles each single quote so the text can sit inside a quoted SQL literal, e.g. O'Neil
        /// becomes O''Neil; null passes through as null.
        /// </summary>
        private static string EscapeSqlValue(string value)
        {
            return value?.Replace("'", "''");
        }

        public static bool ExistsUserDefineCase(int lcid, string explain, int id)
        {
            if (!SysConstants.Locales.ContainsKey(lcid))
                return false;
            try
            {
                string sql;
                // A negative id means the entry is new, so any active match counts; otherwise the
                // row with that id is excluded, letting an edited entry keep its own text.
                if (id < 0)
                {
                    // Rows with STATUS 0 are the ones DeleteUserDefineCase marks, so they never
                    // count as duplicates.
                    sql = string.Format("SELECT * FROM CASE_BASECODE WHERE LANGID='{0}' AND PARENTID='{1}' AND EXPLAIN='{2}' AND (STATUS IS NULL OR STATUS<>0)", SysConstants.Locales[lcid], UserDefineCasePId, EscapeSqlValue(explain));
                }
                else
                {
                    sql = $"SELECT * FROM CASE_BASECODE WHERE LANGID='{SysConstants.Locales[lcid]}' AND PARENTID='{UserDefineCasePId}' AND EXPLAIN='{EscapeSqlValue(explain)}' AND ID<>'{id}' AND (STATUS IS NULL OR STATUS<>0)";
                }
                DataTable dataTable = FennemexEntities.RawQuery(sql);
                if (dataTable != null && dataTable.Rows.Count > 0)
                {
                    return true;
                }
            }
            catch
            {
            }
            return false;
        }

        public static bool AddUserDefineCase(int lcid, string explain, string pinyin)
        {
            if (!SysConstants.Locales.ContainsKey(lcid))
                return false;
            try
            {
                int baseCode;
                string sql;
                // Sorting by BASECODE descending puts the largest code first. The new code is that
                // value plus one, e.g. 7 gives 8, and an empty group starts at 1. Status is not
                // filtered here, so soft-deleted rows still hold their codes.
                DataTable dataTable = FennemexEntities.RawQuery(sql = $"SELECT * FROM CASE_BASECODE WHERE LANGID='{SysConstants.Locales[lcid]}' AND PARENTID='{UserDefineCasePId}' ORDER BY BASECODE DESC");
                baseCode = 1;
                if (dataTable != null && dataTable.Rows.Count > 0)
                {
                    baseCode = Convert.ToInt32(dataTable.Rows[0]["BASECODE"]) + 1;
                }
                // PINYIN is only in the insert when pinyin is non-empty; otherwise the column is
                // left out.
                sql = ((!string.IsNullOrEmpty(pinyin)) ? $"INSERT INTO CASE_BASECODE (LANGID, PARENTID, BASECODE, EXPLAIN, PINYIN) VALUES ('{SysConstants.Locales[lcid]}', '{UserDefineCasePId}', {baseCode}, '{EscapeSqlValue(explain)}', '{EscapeSqlValue(pinyin)}')" : $"INSERT INTO CASE_BASECODE (LANGID, PARENTID, BASECODE, EXPLAIN) VALUES ('{SysConstants.Locales[lcid]}', '{UserDefineCasePId}', {baseCode}, '{EscapeSqlValue(explain)}')");
                if (FennemexEntities.Instance.Database.ExecuteSqlCommand(sql) > 0)
                {
                    return true;
                }
                return false;
            }
            catch
            {
            }
            return false;
        }

        public static bool UpdateUserDefineCase(int lcid, string explain, string pinyin, int id)
        {
            if (!SysConstants.Locales.ContainsKey(lcid))
                return false;
            try
            {
                string sql = string.Empty;
                // With an empty pinyin only EXPLAIN is set, so the stored PINYIN stays as it was
                // rather than being cleared.
                sql = ((!string.IsNullOrEmpty(pinyin)) ? $"UPDATE CASE_BASECODE SET EXPLAIN='{EscapeSqlValue(explain)}',PINYIN='{EscapeSqlValue(pinyin)}' WHERE LANGID='{SysConstants.Locales[lcid]}' AND ID='{id}'" : $"UPDATE CASE_BASECODE SET EXPLAIN='{EscapeSqlValue(explain)}' WHERE LANGID='{SysConstants.Locales[lcid]}' AND ID='{id}'");
                // True only when a row matched both the language and the id; an id from another
                // language yields false.
                if (FennemexEntities.Instance.Database.ExecuteSqlCommand(sql) > 0)
                {
                    return true;
                }
                return false;
            }
            catch
            {
            }
            return false;
        }

        public static bool DeleteUserDefineCase(int lcid, int id)
        {
            if (!SysConstants.Locales.ContainsKey(lcid))
                return false;
            try
            {
                // Marks the row with STATUS 0 instead of removing it, which hides it from
                // ExistsUserDefineCase.
                if (FennemexEntities.Instance.Database.ExecuteSqlCommand($"UPDATE CASE_BASECODE SET STATUS=0 WHERE LANGID={SysConstants.Locales[lcid]} AND ID={id}") > 0)
                {
                    return true;
                }
                return false;
            }
            catch
            {
            }
            return false;
        }
    }
}
