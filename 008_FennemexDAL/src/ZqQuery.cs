/*
 * Serves lookup data as static queries: a category's dictionary rows come through the entity
 * context, while case entries and diagnose options come from raw SQL on level_1, filtered by a
 * locale name taken from SysConstants.Locales. Each raw-SQL row is mapped onto a new model by
 * PubFuns.InstantiateModel, and every method returns null rather than an empty list when nothing
 * is found.
 */
using Fennemex.Common;
using Fennemex.Utilities;
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;

namespace Fennemex.DAL
{
    public class ZqQuery
    {
        /// <summary>
        /// Returns null, not an empty list, when no row has the given category, so callers must
        /// check for null.
        /// </summary>
        public static List<basedict> GetBaseDictionary(string dictCode)
        {
            List<basedict> model = null;

            var qry = FennemexEntities.Instance.BaseDict.Where(d => d.category == dictCode);

            if (qry.Any())
            {
                model = qry.ToList();
            }
            return model;
        }

        public static List<caseEntry> GetCaseDictionary(int lcid)
        {
            List<caseEntry> model = null;

            // An lcid missing from SysConstants.Locales skips the query and yields null; otherwise
            // its locale name is placed in the quoted WHERE value.
            if (SysConstants.Locales.ContainsKey(lcid))
            {
                try
                {
                    // The LEFT JOIN keeps level_1 rows with no matching parent, leaving parentName
                    // and parentTitle empty for them.
                    var dt = FennemexEntities.RawQuery("SELECT a.*, b.name AS parentName, b.title AS parentTitle FROM level_1 a LEFT JOIN level_0 b ON a.parentId=b.caseId WHERE a.lcid = '" + SysConstants.Locales[lcid] + "'");

                    if (!PubFuns.DTIsNullOrEmpty(dt))
                    {
                        model = new List<caseEntry>();
                        foreach (DataRow row in dt.Rows)
                        {
                            caseEntry ce = new caseEntry();
                            PubFuns.InstantiateModel(row, ce, true);
                            model.Add(ce);
                        }
                    }
                }catch
                {

                }
            }
            // Null here means an unknown lcid, no rows, or an exception caught before the list was
            // created.
            return model;
        }

        public static List<SimpleResult> GetDiagnoseEntries(int lcid)
        {
            List<SimpleResult> model = null;
            if (SysConstants.Locales.ContainsKey(lcid))
            {
                try
                {
                    string localeName = SysConstants.Locales[lcid];
                    // For lcid 2052 the query always uses "zh-CN", whatever Locales holds for that
                    // key.
                    if (lcid == 2052)
                    {
                        localeName = "zh-CN";
                    }
                    // Only rows with typeMdt equal to 1 become Key/Value options.
                    var dt = FennemexEntities.RawQuery("select caseId as 'Key', title as 'Value' from level_1 where lcid = '" + localeName + "' and typeMdt=1");

                    if (!PubFuns.DTIsNullOrEmpty(dt))
                    {
                        model = new List<SimpleResult>();
                        foreach (DataRow row in dt.Rows)
                        {
                            SimpleResult sr = new SimpleResult();
                            PubFuns.InstantiateModel(row, sr, true);
                            model.Add(sr);
                        }
                    }
                }
                catch (Exception)
                {
                }
            }

            return model;
        }
    }

}
