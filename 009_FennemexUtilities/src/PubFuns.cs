/*
 * Static helpers that turn database values into typed CLR values and back, build SQL text, ADO.NET
 * parameters and OleDb insert commands from the public properties of model objects, and cover
 * image effects, icon files, reflection-based copying and cloning, attribute lookup, XML and JSON
 * to DataTable conversion, paths, delayed work, millisecond timestamps and small parsers. The
 * database helpers work as a chain: GetBasicType unwraps Nullable<T> first, then GetMSSQLDbType or
 * GetAccessDbType choose a column type from the type's simple name and GetDbValue converts the
 * value the same way. InstantiateModel reads rows back through GetValueFromDB. The class keeps no
 * mutable state; its only field is the read-only epoch tick count used by the time helpers, so
 * calls may come in any order and from any thread.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Web.Script.Serialization;
using System.Data;
using System.Xml;
using System.Text;
using System.IO;
using System.ComponentModel;
using System.Data.SqlClient;
using System.Timers;
using System.Drawing;
using System.Drawing.Imaging;
using System.Data.OleDb;
using System.Collections;
using Newtonsoft.Json.Linq;
using Newtonsoft.Json;
using System.Globalization;
using System.Threading;
using System.Threading.Tasks;
using System.Net.Sockets;
using System.Net;

namespace Fennemex.Utilities
{
    public class PubFuns
    {
        #region 得到数据库值

        /// <summary>
        /// Converts a raw column value to the CLR type given by type. DBNull and null both become
        /// null, and a Nullable&lt;T&gt; target is reduced to T before the switch. The returned
        /// object is boxed as the case's result type, so the caller must accept that exact type.
        /// </summary>
        public static object GetValueFromDB(object dbValue, Type type)
        {
            if (dbValue == null || dbValue == DBNull.Value)
            {
                return null;
            }

            // Only for Nullable<T> targets is an empty string read as "no value". For a plain
            // Int32 target, "" reaches Convert.ToInt32 and throws a FormatException.
            if (type.IsGenericType && type.GetGenericTypeDefinition().Equals(typeof(Nullable<>)))
            {
                if (dbValue.ToString().Length == 0)
                {
                    return null;
                }

                type = new NullableConverter(type).UnderlyingType;
            }

            string typeName = type.Name;
            // Dispatch uses the type's simple Name, so any type with the same short name from
            // another namespace takes the same branch.
            switch (typeName)
            {
                case "Byte":
                    byte typevaluebyte = (byte)0;
                    // NumberStyles.Any with the current culture accepts surrounding white space,
                    // signs and currency symbols. A value that does not fit 0..255 fails and
                    // yields 0.
                    if (!Byte.TryParse(dbValue.ToString(), NumberStyles.Any, CultureInfo.CurrentCulture, out typevaluebyte))
                    {
                        return 0;
                    }
                    // The parsed byte is returned boxed as an Int32, not as a Byte.
                    return (int)typevaluebyte;
                case "Int32":
                    return Convert.ToInt32(dbValue);
                case "Int16":
                    return Convert.ToInt16(dbValue);
                case "String":
                    return dbValue.ToString();
                case "Boolean":
                    // Non-zero numbers give true and zero gives false. Numeric strings such as "1"
                    // convert too, but text such as "true" makes Convert.ToInt32 throw.
                    return Convert.ToInt32(dbValue) != 0;
                case "Double":
                    double douValue = 0.0;
                    // A failed parse gives 0.0 instead of throwing. Because the current culture
                    // decides the decimal separator, "1,5" reads as 1.5 only under a culture that
                    // uses a comma.
                    if (!Double.TryParse(dbValue.ToString(), NumberStyles.Any, CultureInfo.CurrentCulture, out douValue))
                    {
                        return 0.0;
                    }
                    return douValue;
                case "Decimal":
                    decimal valueDecimal = Decimal.Zero;
                    if (!Decimal.TryParse(dbValue.ToString(), NumberStyles.Any, CultureInfo.CurrentCulture, out valueDecimal))
                    {
                        return Decimal.Zero;
                    }
                    return valueDecimal;
                case "Int64":
                    return Convert.ToInt64(dbValue);
                case "DateTime":
                    return Convert.ToDateTime(dbValue);
                // Types without a case, such as Guid or byte[], come back as null, and
                // InstantiateModel then writes null into the property.
                default:
                    return null;
            }
        }

        /// <summary>
        /// Only DBNull produces defaultValue. Real booleans pass through, and anything else is read
        /// as an integer where non-zero means true.
        /// </summary>
        public static bool? GetBoolValueFromDB(object dbValue, bool? defaultValue = false)
        {
            if (dbValue == DBNull.Value)
            {
                return defaultValue;
            }

            if (dbValue is bool)
            {
                return Convert.ToBoolean(dbValue);
            }
            else
            {
                int intValue = 0;
                // The TryParse result is ignored: a non-numeric string leaves intValue at 0, so
                // "abc" gives false while "2" gives true.
                Int32.TryParse(dbValue.ToString(), out intValue);
                return intValue == 0 ? false : true;
            }
        }

        /// <summary>
        /// Returns defaultValue for DBNull and for text that is not a whole number, rather than
        /// throwing.
        /// </summary>
        public static int? GetIntValueFromDB(object dbValue, int? defaultValue = 0)
        {
            if (dbValue == DBNull.Value)
            {
                return defaultValue;
            }

            int valueInt = 0;
            // NumberStyles.Any allows thousands separators and a decimal point whose fractional
            // part is zero, so "12.00" yields 12 while "12.5" fails and yields defaultValue.
            if (!Int32.TryParse(dbValue.ToString(), NumberStyles.Any, CultureInfo.CurrentCulture, out valueInt))
            {
                return defaultValue;
            }

            return valueInt;
        }

        /// <summary>
        /// Decimal counterpart of GetIntValueFromDB: DBNull or unparsable text gives defaultValue,
        /// and the culture-aware parse accepts separators, signs and currency symbols.
        /// </summary>
        public static decimal? GetDecValueFromDB(object dbValue, decimal? defaultValue = 0)
        {
            if (dbValue == DBNull.Value)
            {
                return defaultValue;
            }

            decimal valueDecimal = 0;
            if (!decimal.TryParse(dbValue.ToString(), NumberStyles.Any, CultureInfo.CurrentCulture, out valueDecimal))
            {
                return defaultValue;
            }

            return valueDecimal;
        }

        /// <summary>
        /// Null, DBNull and any value whose text is empty all map to defaultDate. Everything else
        /// goes through Convert.ToDateTime.
        /// </summary>
        public static DateTime? GetDateTime(object objDateTime, DateTime? defaultDate = null)
        {
            if (objDateTime == null || objDateTime == DBNull.Value || String.IsNullOrEmpty(objDateTime.ToString()))
            {
                return defaultDate;
            }
            else
            {
                // Convert.ToDateTime uses the current culture, so an unparsable string throws
                // instead of returning the default.
                return Convert.ToDateTime(objDateTime);
            }
        }

        /// <summary>
        /// Only null is checked directly. DBNull's text is empty, so it fails the parse and also
        /// yields defaultValue.
        /// </summary>
        public static int? GetIntValue(object obj, int? defaultValue = null)
        {
            if (obj == null)
            {
                return defaultValue;
            }

            int valueInt = 0;
            if (!Int32.TryParse(obj.ToString(), NumberStyles.Any, CultureInfo.CurrentCulture, out valueInt))
            {
                return defaultValue;
            }

            return valueInt;
        }

        /// <summary>
        /// Produces a fragment for hand-built SQL text: a missing value becomes the unquoted
        /// keyword null. Present values use the invariant yyyy-MM-dd HH:mm:ss pattern, so the
        /// output does not depend on the current culture.
        /// </summary>
        public static string GetDateTimeString(object objDateTime, bool forDBUsing = false)
        {
            if (objDateTime == null)
            {
                return "null";
            }
            else if (objDateTime == DBNull.Value)
            {
                return "null";
            }
            else
            {
                DateTime dt = Convert.ToDateTime(objDateTime);
                if (forDBUsing)
                {
                    // With forDBUsing the timestamp is wrapped in single quotes so it can be
                    // inserted directly as a SQL literal.
                    return ("'" + dt.ToString("yyyy-MM-dd HH:mm:ss", CultureInfo.InvariantCulture) + "'");
                }
                else
                {
                    return dt.ToString("yyyy-MM-dd HH:mm:ss", CultureInfo.InvariantCulture);
                }
            }
        }

        /// <summary>
        /// Null and DBNull become the bare keyword null. Other values are returned as text, quoted
        /// only when forDBUsing is true.
        /// </summary>
        public static string GetSQLFieldString(object objFieldValue, bool forDBUsing = false)
        {
            if (objFieldValue == null)
            {
                return "null";
            }
            else if (objFieldValue == DBNull.Value)
            {
                return "null";
            }
            else if (forDBUsing == false)
            {

            }
            else
            {
                // Embedded single quotes are doubled before the value is wrapped, so it's becomes
                // 'it''s'.
                return ("'" + objFieldValue.ToString().Replace("'", "''") + "'");
            }

            // Reached only when forDBUsing is false, whose branch is empty: the value's ToString
            // is returned without quotes or escaping.
            return objFieldValue.ToString();
        }

        #endregion

        #region 得到SQLParameters和OleDbParameters

        /// <summary>
        /// 根据fields得到参数集合
        /// </summary>
        /// <param name="fields"></param>
        /// <returns></returns>
        public static string GetQueryParametersString(string fields)
        {
            // Builds an assignment list for a SET or WHERE clause. For example, "Name,Age" yields
            // "[Name] = @Name,[Age] = @Age".
            string queryString = string.Empty;
            bool isOnce = true;
            string[] NameArray = fields.Split(',');
            for (int i = 0; i < NameArray.Length; i++)
            {
                string name = NameArray[i];

                // isOnce suppresses the comma before the first pair, so the result never starts
                // with a separator.
                if (!isOnce)
                {
                    queryString += ",";
                }

                // Names are used exactly as split, with no trimming, so "Name, Age" yields a
                // column "[ Age]" and a parameter "@ Age".
                queryString += ("[" + name + "] = @" + name);
                isOnce = false;
            }
            return queryString;
        }

        /// <summary>
        /// Prepares a value for a parameter: null becomes DBNull, a DateTime becomes invariant
        /// yyyy-MM-dd HH:mm:ss text, and every other value is returned as is.
        /// </summary>
        public static object ConvertToDbValue(object srcVal)
        {
            if (srcVal == null)
                return DBNull.Value;

            // The check compares the runtime type's simple name; a boxed DateTime has the name
            // DateTime, so this branch catches every DateTime value passed in.
            if (srcVal.GetType().Name == "DateTime")
            {
                var data = Convert.ToDateTime(srcVal);

                return data.ToString("yyyy-MM-dd HH:mm:ss", CultureInfo.InvariantCulture);
            }

            return srcVal;
        }

        /// <summary>
        /// Returns null for null, DBNull or text that Decimal.TryParse rejects under its default
        /// style and the current culture. Otherwise it returns the parsed value.
        /// </summary>
        public static decimal? ConvertToDecimal(object obj)
        {
            decimal? ret = null;
            decimal parsed;
            if (obj != null && obj != DBNull.Value && Decimal.TryParse(obj.ToString(), out parsed))
                ret = parsed;

            return ret;
        }

        #endregion

        #region DataSet和DataRow相关

        /// <summary>
        /// Treats a DataSet as empty when it is null or its first table has no rows. Tables after
        /// the first are not examined.
        /// </summary>
        public static bool DSIsNullOrEmpty(DataSet ds)
        {
            if (ds != null)
            {
                // Tables[0] must exist: a non-null DataSet with no tables throws here instead of
                // reporting empty.
                if (ds.Tables[0].Rows.Count > 0)
                {
                    return false;
                }
            }
            return true;
        }

        /// <summary>
        /// True for a null table or one with zero rows; the table's columns are not considered.
        /// </summary>
        public static bool DTIsNullOrEmpty(DataTable dt)
        {
            if (dt != null)
            {
                if (dt.Rows.Count > 0)
                {
                    return false;
                }
            }
            return true;
        }

        /// <summary>
        /// 实例化model
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="dr"></param>
        /// <param name="source"></param>
        public static void InstantiateModel<T>(DataRow dr, T source, bool hasCommonFields = true) where T : class
        {
            // Properties come from the runtime type of source, not from T, so a derived model also
            // gets its extra properties filled.
            PropertyInfo[] properties = source.GetType().GetProperties();
            foreach (PropertyInfo prop in properties)
            {
                // When hasCommonFields is false, a property named ID in any letter case is left
                // untouched.
                if (!hasCommonFields && (prop.Name.ToUpper() == "ID"))
                {
                    continue;
                }

                if (dr.Table.Columns.Contains(prop.Name))
                {
                    if (prop.CanWrite)
                    {
                        // Only properties that have a matching column and a setter are written. A
                        // DBNull cell writes null; other cells are converted by GetValueFromDB to
                        // the property's declared type.
                        prop.SetValue(source, dr.IsNull(prop.Name) ? null : PubFuns.GetValueFromDB(dr[prop.Name], prop.PropertyType), null);
                    }
                }
            }
        }
        /// <summary>
        /// Copies the public properties of source into dr, adding any missing columns to dt along
        /// the way. The types chosen for the columns match the values that GetDbValue produces, so
        /// dt gains the model's shape as a side effect.
        /// </summary>
        public static void GenerateDataRow<T>(DataTable dt, DataRow dr, T source, bool convertTimeToString = false, string timeFormat = "yyyy-MM-dd HH:mm:ss") where T : class
        {
            // A null table ends the call at once, leaving dr untouched.
            if (dt == null)
            {
                return;
            }

            PropertyInfo[] properties = source.GetType().GetProperties();
            foreach (PropertyInfo prop in properties)
            {
                // columnType starts as the Nullable-unwrapped property type and is changed only
                // for DateTime when timestamps are written as text.
                Type propType = PubFuns.GetBasicType(prop.PropertyType);
                Type columnType = propType;
                // Properties whose type implements IModelData are treated as nested models and
                // skipped, so they get neither a column nor a value.
                if (propType != typeof(string) && prop.PropertyType.GetInterface("IModelData", false) != null)
                {
                    continue;
                }

                // With convertTimeToString, DateTime properties get a string column, so the
                // formatted text is stored instead of a DateTime.
                if (propType.Name == "DateTime")
                {
                    if (convertTimeToString == true)
                    {
                        columnType = typeof(string);
                    }
                }

                // A column is added only the first time a name is seen. An existing column keeps
                // its original type even if it differs from columnType.
                if (!dt.Columns.Contains(prop.Name))
                {
                    dt.Columns.Add(prop.Name, columnType);
                }

                object value = null;
                // The raw property value is read in both branches; only non-null DateTime values
                // in text mode are formatted with timeFormat under the invariant culture.
                if (propType.Name == "DateTime" && convertTimeToString != false)
                {
                    value = prop.GetValue(source, null);
                    if (value != null)
                    {
                        value = ((DateTime?)value).Value.ToString(timeFormat, CultureInfo.InvariantCulture);
                    }
                }
                else
                {
                    value = prop.GetValue(source, null);
                }

                // GetDbValue turns null into DBNull and normalises the value for columnType; for a
                // string column an empty string is also stored as DBNull.
                dr[prop.Name] = PubFuns.GetDbValue(columnType, value);
            }
        }

        #endregion

        #region 生成分页语句及字段相关

        /// <param name="pageSize">页面大小</param>
        /// <param name="strField">要显示的字段</param>
        /// <param name="strTable">要访问的表</param>
        /// <param name="strWhere">检索条件</param>
        /// <param name="strOrdebBy">排序方法</param>
        public static string GetPageQueryString(string strTable, string strFileds, string strWhere, string strOrderBy, int pageSize, int pageIndex)
        {
            // Builds a TOP-based paging query. The caller's fragments are placed verbatim with
            // only spaces between them, so any FROM, WHERE or ORDER BY keyword must be part of the
            // fragments themselves.
            string sqlre = string.Empty;
            // Page indexes of 1 or less, including 0 and negatives, all return the first pageSize
            // rows.
            if (pageIndex <= 1)
            {
                sqlre = string.Format("select top {0} {1} {2} {3} {4}",
                                        pageSize, strFileds, strTable, strWhere, strOrderBy);
            }
            else
            {
                // Later pages exclude the ids of all earlier rows with NOT IN on a column named
                // id. For pageSize 20 and pageIndex 3, the subquery selects the top 40 ids and the
                // outer query takes the next 20.
                sqlre = string.Format(" select top {0} {1} {2} {3} {4}  where id not in" +
                                                    "(select top {5} id from {2} {3} {4}) {4}",
                                                    pageSize, strFileds, strTable, strWhere, strOrderBy,
                                    pageSize * (pageIndex - 1), strFileds, strTable, strWhere, strOrderBy);
            }
            return sqlre;
        }

        //根据一个类和字段以名称标识生成对应的parameters
        public static SqlParameter[] GetParametersByFieldNames<T>(string fields, T source) where T : class
        {
            // Builds one SqlParameter per requested field from the matching public property of
            // source. The order of the result follows the order of fields.
            PropertyInfo[] originProps = source.GetType().GetProperties();
            List<SqlParameter> arrSqlParameter = new List<SqlParameter>();
            // Field names are split on commas and not trimmed, so a name with a leading space
            // matches no property.
            foreach (string name in fields.Split(','))
            {
                foreach (PropertyInfo prop in originProps)
                {
                    // Names match properties without regard to case, but the parameter is named
                    // with the caller's spelling, so "name" gives @name even if the property is
                    // Name.
                    if (prop.Name.ToUpper() == name.ToUpper())
                    {
                        Type type = PubFuns.GetBasicType(prop.PropertyType);
                        // The property type is unwrapped from Nullable first, because
                        // GetMSSQLDbType and GetDbValue match on simple names and would not
                        // recognise Nullable`1.
                        SqlParameter tempSqlParameter = new SqlParameter("@" + name, PubFuns.GetMSSQLDbType(type));
                        tempSqlParameter.Value = PubFuns.GetDbValue(type, prop.GetValue(source, null));
                        arrSqlParameter.Add(tempSqlParameter);
                        // The break keeps at most one parameter per requested name.
                        break;
                    }
                }
            }

            // Requested names that match no property are dropped silently, so the array can be
            // shorter than the field list.
            return arrSqlParameter.ToArray();
        }

        /// <summary>
        /// OleDb twin of GetParametersByFieldNames, using GetAccessDbType for the parameter types.
        /// </summary>
        public static OleDbParameter[] GetAccessParametersByFieldNames<T>(string fields, T source) where T : class
        {
            PropertyInfo[] originProps = source.GetType().GetProperties();
            List<OleDbParameter> arrOleDbParameter = new List<OleDbParameter>();
            foreach (string name in fields.Split(','))
            {
                foreach (PropertyInfo prop in originProps)
                {
                    if (prop.Name.ToUpper() == name.ToUpper())
                    {
                        Type type = PubFuns.GetBasicType(prop.PropertyType);
                        // OleDb binds command parameters by position, so the order in fields must
                        // match the order of the placeholders in the command text.
                        OleDbParameter tempSqlParameter = new OleDbParameter("@" + name, PubFuns.GetAccessDbType(type));
                        tempSqlParameter.Value = PubFuns.GetDbValue(type, prop.GetValue(source, null));
                        arrOleDbParameter.Add(tempSqlParameter);
                        break;
                    }
                }
            }

            return arrOleDbParameter.ToArray();
        }

        /// <summary>
        /// 获得插入式的查询语句
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="source"></param>
        /// <returns></returns>
        public static OleDbCommand GetInsertCommand<T>(T source, bool insertNullValue = false) where T : class
        {
            // Builds a parameterised INSERT for source's runtime type, with one column and one
            // parameter for each public property that is included.
            Type modelType = source.GetType();
            PropertyInfo[] properties = modelType.GetProperties();
            List<OleDbParameter> arrOleDbParameter = new List<OleDbParameter>();

            string sql = string.Empty;
            string sqlValues = string.Empty;
            // The table name is the runtime type's simple name in upper case, so a class Item
            // targets table ITEM.
            sql = "insert into " + modelType.Name.ToUpper() + " (";
            sqlValues = "values (";

            bool isFirst = true;
            foreach (PropertyInfo prop in properties)
            {
                // Any property named ID, in any letter case, is never inserted.
                if (prop.Name.ToUpper() == "ID")
                {
                    continue;
                }

                // By default, properties whose value is null are left out entirely, so the
                // database column default applies to them.
                if (!insertNullValue)
                {
                    object propValue = prop.GetValue(source, null);
                    if (propValue == null)
                    {
                        continue;
                    }
                }

                if (!isFirst)
                {
                    sql += ", ";
                    sqlValues += ", ";
                }

                // The column list and the value list are extended in the same step, which keeps
                // the nth column paired with the nth placeholder.
                sql += ("[" + prop.Name + "]");
                sqlValues += ("@" + prop.Name);
                isFirst = false;

                Type type = PubFuns.GetBasicType(prop.PropertyType);
                // The parameter's name has no @ prefix, but OleDb binds by position and the
                // parameters are added in the same loop order as the placeholders, so they still
                // line up.
                OleDbParameter temp = new OleDbParameter(prop.Name, PubFuns.GetAccessDbType(type));
                temp.Value = PubFuns.GetDbValue(type, prop.GetValue(source, null));
                arrOleDbParameter.Add(temp);
            }

            sql += ") ";
            sqlValues += ") ";
            // For a class Item with ID, Name = null and Qty = 3, the text becomes "insert into
            // ITEM ([Qty]) values (@Qty) ". If every property is skipped, the lists are empty: "()
            // values () ".
            OleDbCommand oleDbCommand = new OleDbCommand()
            {
                CommandText = sql + sqlValues,
                CommandType = CommandType.Text
            };

            oleDbCommand.Parameters.AddRange(arrOleDbParameter.ToArray());
            return oleDbCommand;
        }

        /// <summary>
        /// Expects a type already unwrapped by GetBasicType; Nullable&lt;int&gt; has the name
        /// Nullable`1 and would fall to the VarChar default.
        /// </summary>
        public static OleDbType GetAccessDbType(Type type)
        {
            string typeName = type.Name;
            switch (typeName)
            {
                case "Byte":
                    return OleDbType.UnsignedTinyInt;
                case "Int32":
                    return OleDbType.Integer;
                case "Int16":
                    return OleDbType.SmallInt;
                case "String":
                    return OleDbType.VarChar;
                case "Boolean":
                    return OleDbType.Boolean;
                case "Double":
                    return OleDbType.Double;
                case "Decimal":
                    return OleDbType.Decimal;
                case "Int64":
                    return OleDbType.BigInt;
                case "DateTime":
                    // DateTime maps to DBTimeStamp. GetDbValue supplies the value as invariant
                    // text, which the provider has to convert.
                    return OleDbType.DBTimeStamp;
                default:
                    return OleDbType.VarChar;
            }
        }

        /// <summary>
        /// SQL Server counterpart of GetAccessDbType, keyed on the same simple type names; unlisted
        /// types default to VarChar.
        /// </summary>
        public static SqlDbType GetMSSQLDbType(Type type)
        {
            string typeName = type.Name;
            switch (typeName)
            {
                case "Byte":
                    return SqlDbType.TinyInt;
                case "Int32":
                    return SqlDbType.Int;
                case "Int16":
                    return SqlDbType.SmallInt;
                case "String":
                    return SqlDbType.VarChar;
                case "Boolean":
                    return SqlDbType.Bit;
                case "Double":
                    // Double maps to SQL float, which is an eight-byte double, so no precision is
                    // lost.
                    return SqlDbType.Float;
                case "Decimal":
                    return SqlDbType.Decimal;
                case "Int64":
                    return SqlDbType.BigInt;
                case "DateTime":
                    return SqlDbType.DateTime;
                default:
                    return SqlDbType.VarChar;
            }
        }


        /// <summary>
        /// Normalises a property value for a parameter or DataRow cell according to its unwrapped
        /// type; null always becomes DBNull.
        /// </summary>
        public static object GetDbValue(Type baseType, object value)
        {
            if (value == null)
            {
                return DBNull.Value;
            }

            string typeName = baseType.Name;
            switch (typeName)
            {
                case "Byte":
                    byte bytevalue = 0;
                    // An unparsable or out-of-range byte becomes 0, and the result is boxed as an
                    // Int32, as in GetValueFromDB.
                    if (!Byte.TryParse(value.ToString(), NumberStyles.Any, CultureInfo.CurrentCulture, out bytevalue))
                    {
                        return 0;
                    }
                    return (int)bytevalue;
                case "Int32":
                    return Convert.ToInt32(value);
                case "Int16":
                    return Convert.ToInt16(value);
                case "String":
                    // An empty string is stored as DBNull, so an empty string written through
                    // these helpers reads back as a missing value.
                    if (String.IsNullOrEmpty(value.ToString()))
                    {
                        return DBNull.Value;
                    }
                    return value.ToString();
                case "Boolean":
                    // Numeric and boolean inputs map to true when non-zero; text that is not a
                    // number makes Convert.ToInt32 throw.
                    return Convert.ToInt32(value) != 0;
                case "Double":
                    // Double values pass through a decimal parse. "1.5" becomes 1.5m and then 1.5,
                    // while a value outside decimal's range, such as 1E+30, fails the parse and
                    // yields 0.0.
                    decimal douValue = Decimal.Zero;
                    if (!Decimal.TryParse(value.ToString(), NumberStyles.Any, CultureInfo.CurrentCulture, out douValue))
                    {
                        return 0.0;
                    }
                    return (double)douValue;
                case "Decimal":
                    decimal valueDecimal = Decimal.Zero;
                    if (!Decimal.TryParse(value.ToString(), NumberStyles.Any, CultureInfo.CurrentCulture, out valueDecimal))
                    {
                        return Decimal.Zero;
                    }
                    return valueDecimal;
                case "Int64":
                    return Convert.ToInt64(value);
                case "DateTime":
                    // DateTime values are sent as invariant yyyy-MM-dd HH:mm:ss text; sub-second
                    // parts are dropped.
                    DateTime dtInput = Convert.ToDateTime(value);
                    return dtInput.ToString("yyyy-MM-dd HH:mm:ss", CultureInfo.InvariantCulture);
                default:
                    // Types without a case, such as Guid, are written as DBNull regardless of
                    // their value.
                    return DBNull.Value;
            }
        }
        #endregion
        #region 图像变换处理
        /// <summary>
        /// 获取一个透明度的image对象
        /// </summary>
        /// <param name="image">传入的image对象</param>
        /// <param name="opacity">透明度,范围为0-1,其中1为不透明,0为全透明</param>
        /// <returns>image</returns>
        public static Image GetTransparentImage(Image image, float opacity)
        {
            //检验透明度的合法性
            if (opacity <= 0)
                return image;
            // Opacity values outside the open range between 0 and 1 return the same Image instance
            // untouched. Only values strictly between them produce a new bitmap.
            if (opacity >= 1)
                return image;

            Bitmap transparentImage = null;
            // The copy has the source's pixel size and the Bitmap default 32-bit ARGB format, so
            // it can hold an alpha channel.
            transparentImage = new Bitmap(image.Width, image.Height);

            using (Graphics g = Graphics.FromImage(transparentImage))
            {
                // Matrix33 multiplies each pixel's alpha. With opacity 0.5 an opaque pixel's alpha
                // 255 becomes about 128, and the colour channels are unchanged.
                ColorMatrix colorMatrix = new ColorMatrix()
                {
                    Matrix33 = opacity
                };

                //获取一个imageAttribute对象
                ImageAttributes imgAttributes = new ImageAttributes();

                //将colorMatrix 设置到 ImageAttributes上
                imgAttributes.SetColorMatrix(colorMatrix, ColorMatrixFlag.Default, ColorAdjustType.Bitmap);

                Rectangle rect = new Rectangle(0, 0, transparentImage.Width, transparentImage.Height);
                // The whole source is drawn into the whole target rectangle at the same size, so
                // only alpha changes.
                g.DrawImage(image, rect, 0, 0, image.Width, image.Height, GraphicsUnit.Pixel, imgAttributes);
            }
            return transparentImage;
        }

        /// <summary>
        /// 获取灰度图， 通过遍历bitmap的像素，将原先的RGB色值变换成灰度值
        /// </summary>
        /// <param name="sourceBmp"></param>
        /// <returns></returns>
        public static System.Drawing.Bitmap GetGrayScaleImage0(System.Drawing.Bitmap sourceBmp)
        {
            // Builds a grey copy by reading both bitmaps as raw 32-bit ARGB bytes and writing
            // luminance into every colour channel. The output always uses Format32bppArgb,
            // whatever the source format is.
            System.Drawing.Bitmap grayscaleBmp = new System.Drawing.Bitmap(sourceBmp.Width, sourceBmp.Height, System.Drawing.Imaging.PixelFormat.Format32bppArgb);
            Rectangle rect = new Rectangle(0, 0, grayscaleBmp.Width, grayscaleBmp.Height);

            //原始图像bitmapdate与新图像bitmapdata，几乎一样
            System.Drawing.Imaging.BitmapData sourceBmpdata = sourceBmp.LockBits(rect, System.Drawing.Imaging.ImageLockMode.ReadOnly, System.Drawing.Imaging.PixelFormat.Format32bppArgb);
            // Both bitmaps are locked with the same rectangle and pixel format. Since their widths
            // match, their strides are equal and one index addresses the same pixel in both
            // buffers.
            System.Drawing.Imaging.BitmapData grayscaleBmpdata = grayscaleBmp.LockBits(rect, System.Drawing.Imaging.ImageLockMode.ReadWrite, System.Drawing.Imaging.PixelFormat.Format32bppArgb);

            //取首地址
            IntPtr sourceBmpScan = sourceBmpdata.Scan0;
            IntPtr grayscaleBmpScan = grayscaleBmpdata.Scan0;

            // The buffer length is stride times height; the stride can exceed width times four
            // because rows may be padded.
            int sourbytes = sourceBmpdata.Stride * sourceBmpdata.Height; //Note: 两个原bitmap相同
            int grayscalebytes = grayscaleBmpdata.Stride * grayscaleBmpdata.Height;

            int padding = grayscaleBmpdata.Stride - grayscaleBmp.Width * 4;

            byte[] sourceBmpbytes = new byte[sourbytes];
            byte[] grayscaleBmpbytes = new byte[grayscalebytes];

            System.Runtime.InteropServices.Marshal.Copy(sourceBmpScan, sourceBmpbytes, 0, sourbytes);
            // The target's current bytes are copied in as well, so any row padding is preserved
            // when the buffer is written back.
            System.Runtime.InteropServices.Marshal.Copy(grayscaleBmpScan, grayscaleBmpbytes, 0, grayscalebytes);

            int p;

            for (int y = 0; y < grayscaleBmp.Height; y++) //逐行，逐列，用当前像素的RBG基础上算灰度值
            {
                p = 0;
                while (p < grayscaleBmp.Width * 4)
                {
                    // Each row starts at stride * y, and p walks four bytes per pixel across the
                    // row's width, skipping the padding.
                    int i = sourceBmpdata.Stride * y + p;

                    // In memory a Format32bppArgb pixel is ordered blue, green, red, alpha, so i +
                    // 2 is red. The weights are BT.601 luma; for R 200, G 100, B 50 the sum is
                    // 124.2, stored as 124.
                    byte Value = (byte)((sourceBmpbytes[i + 2] * 0.299) + (sourceBmpbytes[i + 1] * 0.587) + (sourceBmpbytes[i] * 0.114));
                    grayscaleBmpbytes[i] = Value;
                    grayscaleBmpbytes[i + 1] = Value;
                    grayscaleBmpbytes[i + 2] = Value;
                    // The source alpha is copied unchanged, so transparent areas stay transparent
                    // in the grey image.
                    grayscaleBmpbytes[i + 3] = sourceBmpbytes[i + 3];

                    p += 4;
                }
            }

            System.Runtime.InteropServices.Marshal.Copy(sourceBmpbytes, 0, sourceBmpScan, sourbytes);
            // Only the grey buffer carries new data; UnlockBits then commits the locked memory
            // back to each bitmap.
            System.Runtime.InteropServices.Marshal.Copy(grayscaleBmpbytes, 0, grayscaleBmpScan, grayscalebytes);

            sourceBmp.UnlockBits(sourceBmpdata);
            // Both bitmaps must be unlocked before any further drawing or saving; the returned
            // bitmap is usable only after this step.
            grayscaleBmp.UnlockBits(grayscaleBmpdata);

            return grayscaleBmp;
        }

        /// <summary>
        /// 裁剪原始图像
        /// </summary>
        /// <param name="originImage">原始图像</param>
        /// <param name="region">截取区域大小</param>
        public static Bitmap CropImage(Image originImage, Rectangle region)
        {
            // The result is exactly region-sized. The source pixels inside region are drawn at the
            // origin at a one-to-one pixel scale.
            Bitmap destBmp = new Bitmap(region.Width, region.Height);
            // The Graphics object is disposed before the bitmap is returned, so all drawing is
            // flushed first.
            using (Graphics g = Graphics.FromImage(destBmp))
            {
                //绘制magewidth,imgeheight的图像，开始的采样位置为region中，对应长宽
                g.DrawImage(originImage, new Rectangle(0, 0, region.Width, region.Height), region, GraphicsUnit.Pixel);
            }
            return destBmp;
        }


        /// <summary> 
        /// 将图片转换为Icon 
        /// </summary> 
        /// <param name="origin">原始图像，这个是磁盘中的一个文件（bmp,png,jpg等）</param> 
        /// <param name="destination">要返回的文件名称</param> 
        /// <param name="iconSize">原始图像将缩放到多大</param> 
        public static bool ConvertImageToIcon(string origin, string destination, Size iconSize)
        {
            // Sizes above 255 are refused because an icon directory entry stores width and height
            // in one byte each.
            if (iconSize.Width > 255 || iconSize.Height > 255)
                return false;

            // The source file is loaded and scaled to iconSize, and the scaled bitmap is what gets
            // embedded.
            Image img = new Bitmap(new Bitmap(origin), iconSize);

            MemoryStream imgMS = new MemoryStream();
            MemoryStream icoMS = new MemoryStream();
            // The icon's image data is a complete PNG stream, which the ICO format allows as an
            // entry payload.
            img.Save(imgMS, System.Drawing.Imaging.ImageFormat.Png);
            BinaryWriter writer = new BinaryWriter(icoMS);
            // The six-byte ICO header: reserved 0, image type 1 meaning icon, and an image count
            // of 1.
            writer.Write((short)0);
            writer.Write((short)1);
            writer.Write((short)1);
            // The sixteen-byte directory entry follows. Width and height take one byte each, the
            // next short fills the palette-count and reserved bytes, then come planes 0 and 32
            // bits per pixel.
            writer.Write((byte)img.Width);
            writer.Write((byte)img.Height);
            writer.Write((short)0);
            writer.Write((short)0);
            writer.Write((short)32);
            writer.Write((Int32)imgMS.Length);
            // The payload size comes first, then its offset: 22 is the 6-byte header plus the
            // 16-byte entry, which is where the PNG starts.
            writer.Write(22);
            writer.Write(imgMS.ToArray());
            writer.Flush();
            // The stream is rewound so the Icon constructor reads the file from its header.
            writer.Seek(0, System.IO.SeekOrigin.Begin);
            // FileMode.Create overwrites any existing file at destination.
            Stream fs = new FileStream(destination, FileMode.Create);
            Icon ico = new Icon(icoMS);
            ico.Save(fs);
            fs.Close();
            writer.Close();
            icoMS.Close();
            imgMS.Close();
            ico.Dispose();
            img.Dispose();
            // Success is reported as whether the destination file now exists; a failure earlier in
            // the method throws instead of returning false.
            return File.Exists(destination);
        }

        /// <summary> 
        ///  将图片转换为Icon 
        /// </summary> 
        /// <param name="originImage">原始图像(Image类型)</param> 
        /// <param name="iconSize">原始图像将缩放到多大</param> 
        public static Icon ConvertImageToIcon(Image originImage, Size iconSize)
        {
            // In-memory variant: it writes the same single-entry ICO layout into a stream and
            // returns the Icon, or null when either requested side exceeds 255.
            if (iconSize.Width > 255 || iconSize.Height > 255)
                return null;

            Image img;
            // Size.Empty keeps the source's own dimensions; any other size rescales the copy.
            if (iconSize == Size.Empty)
            {
                img = new Bitmap(originImage);
            }
            else
            {
                img = new Bitmap(originImage, iconSize);
            }

            MemoryStream imgMS = new MemoryStream();
            try
            {
                // The PNG bytes are captured first because the directory entry needs their length
                // before the payload is written.
                img.Save(imgMS, System.Drawing.Imaging.ImageFormat.Png);

                using (var ms = new MemoryStream())
                {
                    using (BinaryWriter writer = new BinaryWriter(ms))
                    {

                        // The header and entry layout match the file-based overload: type 1, one
                        // image, 32 bits per pixel, payload at offset 22.
                        writer.Write((short)0);
                        writer.Write((short)1);
                        writer.Write((short)1);
                        writer.Write((byte)img.Width);
                        writer.Write((byte)img.Height);
                        writer.Write((short)0);
                        writer.Write((short)0);
                        writer.Write((short)32);
                        writer.Write((Int32)imgMS.Length);
                        writer.Write(22);
                        writer.Write(imgMS.ToArray());
                        writer.Flush();
                        writer.Seek(0, SeekOrigin.Begin);

                        // The working bitmap is disposed once the icon has been built from the
                        // stream; the caller owns and must dispose the returned Icon.
                        var icon = new Icon(ms);
                        img.Dispose();
                        return icon;
                    }
                }

            }
            finally
            {
                // The PNG buffer is released on every path, including when Save or the Icon
                // constructor throws.
                imgMS?.Dispose();
            }
        }


        /// <summary>
        /// 取得比最强 rgb r, g, b
        /// </summary>
        /// <returns></returns>
        public static Color GetColorPlus(Color colorBase, int a, int r, int g, int b)
        {
            // Adds the signed offsets a, r, g and b to colorBase's channels, clamping each result
            // to 0..255.
            int rb, rBase, gBase, bBase;
            rb = colorBase.A;

            rBase = colorBase.R;
            gBase = colorBase.G;
            bBase = colorBase.B;

            // For example, a base of 200 plus 80 clamps to 255, and a base of 10 plus -30 clamps
            // to 0 through Math.Max.
            if (a + rb > 255)
            {
                a = 255;
            }
            else
            {
                a = Math.Max(a + rb, 0);
            }

            if (r + rBase > 255)
            {
                r = 255;
            }
            else
            {
                r = Math.Max(r + rBase, 0);
            }

            if (g + gBase > 255)
            {
                g = 255;
            }
            else
            {
                g = Math.Max(g + gBase, 0);
            }

            if (b + bBase > 255)
            {
                b = 255;
            }
            else
            {
                b = Math.Max(b + bBase, 0);
            }

            // FromArgb receives only clamped values, so it cannot throw for channels out of range.
            return Color.FromArgb(a, r, g, b);
        }

        #endregion

        #region 通用方法
        /// <summary>
        /// Returns T for Nullable&lt;T&gt; and any other type unchanged; int? becomes int, while
        /// string and int stay as they are.
        /// </summary>
        public static Type GetBasicType(Type srcType)
        {
            if (srcType.IsGenericType && srcType.GetGenericTypeDefinition().Equals(typeof(Nullable<>)))
            {
                NullableConverter nullableConverter = new NullableConverter(srcType);
                srcType = nullableConverter.UnderlyingType;
            }


            return srcType;
        }

        /// <summary>
        /// 判断类型是否为泛型列表
        /// </summary>
        /// <param name="type"></param>
        /// <returns></returns>
        public static bool IsGenericList(Type type)
        {
            // Non-generic types, including arrays, return false at once.
            if (!type.IsGenericType)
            {
                return false;
            }

            Type genericType = type.GetGenericTypeDefinition();
            // Only the exact definitions List<> and IList<> count; a class deriving from List<int>
            // or an ObservableCollection<T> returns false.
            if (genericType != typeof(List<>) && genericType != typeof(IList<>))
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// 从 XML 文件反序列化对象
        /// </summary>
        public static T DeserializeXMLFile<T>(string fileName)
        {
            // The file stream is closed even if deserialization throws. The XmlSerializer result
            // is cast to T, so the root element must map to T.
            using (var fs = File.OpenRead(fileName))
                return (T)new System.Xml.Serialization.XmlSerializer(typeof(T)).Deserialize(fs);
        }


        /// <summary>
        /// 复制属性值
        /// </summary>
        /// <param name="src"></param>
        /// <param name="dest"></param>
        public static void CopyPropertyValues(object src, object dest)
        {
            // Walks dest's public properties and copies values from src properties with the same
            // name and type.
            PropertyInfo[] destProps = dest.GetType().GetProperties();
            for (int i = 0; i < destProps.Length; i++)
            {
                PropertyInfo destProp = destProps[i];
                // The lookup needs both name and exact type to match; a src property with the same
                // name but another type is skipped.
                PropertyInfo srcProp = src.GetType().GetProperty(destProp.Name, destProp.PropertyType);
                if (srcProp == null)
                {
                    continue;
                }

                // For reference types other than string, the existing destination object is filled
                // recursively rather than replaced. Dictionaries are skipped, and a null on either
                // side is left as it is.
                if (!destProp.PropertyType.IsValueType && destProp.PropertyType.FullName != typeof(String).FullName)
                {
                    object srcValue = srcProp.GetValue(src, null);
                    object destValue = destProp.GetValue(dest, null);
                    // Dictionaries on the destination are left as they are, with no recursion and
                    // no assignment.
                    if (destValue is IDictionary)
                    {
                        continue;
                    }

                    if (srcValue != null && destValue != null)
                    {
                        CopyPropertyValues(srcValue, destValue);
                    }

                    if (destProp.CanWrite)
                    {
                        // destValue is the object that was already there, filled in place by the
                        // recursion, so this write keeps dest's reference rather than taking
                        // src's.
                        destProp.SetValue(dest, destValue, null);
                    }
                }
                else
                {
                    if (!destProp.CanWrite)
                    {
                        continue;
                    }

                    // Value types and strings are copied directly from src when dest has a setter.
                    destProp.SetValue(dest, srcProp.GetValue(src, null), null);
                }
            }

        }

        #region 克隆源对象至目标对象的属性相关方法，很常用

        /// <summary>
        /// 克隆对象，用于get/set方法名称不一致的相同的类的取值赋值
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="FromObject"></param>
        /// <param name="ignoreProperties"></param>
        /// <returns></returns>
        public static T CloneObject<T>(T FromObject, params string[] ignoreProperties) where T : new()
        {
            // Makes a shallow copy: a new T is created with its parameterless constructor, then
            // each writable property is assigned from FromObject.
            T toObject = new T();
            //使用反射，获取当前类型的属性s
            PropertyInfo[] props = FromObject.GetType().GetProperties();
            // ignoreProperties is compared without regard to case, so "name" skips a property
            // called Name.
            foreach (PropertyInfo prop in props)
            {
                //如果是需要忽略的属性则直接返回
                if (ignoreProperties.Contains(prop.Name, StringComparer.InvariantCultureIgnoreCase))
                {
                    continue;
                }
                if (!prop.CanWrite)
                {
                    continue;
                }

                // Reference-typed properties are assigned by reference, so the clone and the
                // original share those objects.
                prop.SetValue(toObject, prop.GetValue(FromObject, null), null);
            }
            return toObject;
        }

        /// <summary>
        /// 泛型方法，深度克隆对象
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="obj">被克隆的对象</param>
        /// <returns>克隆后已经脱离引用关系的新对象</returns>
        public static T DeepClone<T>(T obj)
        {
            //如果是字符串或值类型则直接返回
            if (obj == null || obj is string || obj.GetType().IsValueType)
                return obj;
            // A null, strings and value types are returned as is. Arrays are copied element by element.
            object retval;
            // Arrays are rebuilt with the same element type and length, and each element is
            // deep-cloned in turn.
            if (obj.GetType().IsArray)
            {
                //类型为数组
                Type elementType = obj.GetType().GetElementType();
                var array = obj as Array;
                // Array.CreateInstance makes a one-dimensional array from the element type and the
                // total length.
                Array copied = Array.CreateInstance(elementType, array.Length);
                for (int i = 0; i < array.Length; i++)
                    copied.SetValue(DeepClone(array.GetValue(i)), i);
                return (T)(object)copied;
            }
            else if (obj is IEnumerable && !(obj is string))
            {
                //类型为集合
                IList collection = Activator.CreateInstance(obj.GetType()) as IList;
                // Other enumerables are recreated through their parameterless constructor and
                // filled through IList.Add, so the collection type needs such a constructor and
                // must implement IList.
                foreach (object elem in (IEnumerable)obj)
                {
                    collection.Add(DeepClone(elem));
                }
                return (T)collection;
            }
            else
            {
                //使用对象自身的构造函数
                retval = Activator.CreateInstance(obj.GetType());
                //重载后的GetFields方法，确保无论是何种访问级别都可获取
                foreach (var field in obj.GetType().GetFields(BindingFlags.Public |
                    BindingFlags.NonPublic | BindingFlags.Static | BindingFlags.Instance))
                {
                    // All fields at any access level, including static ones, are cloned
                    // recursively into the new instance, which is created with its parameterless
                    // constructor.
                    var fieldValue = field.GetValue(obj);
                    field.SetValue(retval, DeepClone(fieldValue));
                }
            }
            return (T)retval;
        }
        #endregion

        /// <summary>
        /// /// <para>判断两个同类型对象的属性是否相同</para>
        /// 注意：该方法会抛出异常，需要捕获处理。
        /// </summary>
        /// <param name="referenceObj"></param>
        /// <param name="obj"></param>
        /// <param name="referenceProps"></param>
        /// <returns></returns>
        public static Boolean HaveSameProperties(Object obj, Object referenceObj, PropertyInfo[] referenceProps, bool compareValue = true)
        {
            // Checks that obj has every property in referenceProps with the same name and type
            // and, when compareValue is set, the same value; a null on either side counts as
            // different.
            if (obj == null)
            {
                return false;
            }
            if (referenceObj == null)
            {
                return false;
            }

            PropertyInfo reference;
            PropertyInfo[] refProps = referenceProps;
            // Only the listed reference properties are checked, so extra properties on obj do not
            // affect the result.
            for (int i = 0; i < refProps.Length; i++)
            {
                reference = refProps[i];
                // Presence alone fails the check when obj lacks a property with the matching name
                // and type.
                PropertyInfo objProp = obj.GetType().GetProperty(reference.Name, reference.PropertyType);
                if (objProp == null)
                {
                    return false;
                }
                if (compareValue)
                {
                    // Value types are compared boxed through Object.Equals, so two ints 5 are
                    // equal.
                    if (objProp.PropertyType.IsValueType)
                    {
                        if (!Object.Equals(objProp.GetValue(obj), reference.GetValue(referenceObj)))
                        {
                            return false;
                        }
                    }
                    else
                    {
                        if (objProp.PropertyType.FullName == typeof(String).FullName)
                        {
                            if (!Object.Equals(objProp.GetValue(obj), reference.GetValue(referenceObj)))
                            {
                                return false;
                            }

                        }
                        else
                        {
                            // Other reference types are compared recursively over their own public
                            // properties. If both nested values are null, the recursive call
                            // returns false, so the whole comparison fails.
                            if (!HaveSameProperties(objProp.GetValue(obj), reference.GetValue(referenceObj), reference.PropertyType.GetProperties(), true))
                            {
                                return false;
                            }
                        }
                    }
                }
            }

            // When compareValue is false, only the presence of the properties is checked.
            return true;
        }
        #endregion

        #region 类型的Attribute相关
        /// <summary>
        /// True when attributeTarget, or source's runtime type by default, carries an attribute of
        /// exactly defType with a positional constructor argument equal to defValue.
        /// </summary>
        public static bool IsAttributeDefined<T>(T source, Type defType, object defValue, MemberInfo attributeTarget = null) where T : class
        {
            bool isMatched = false;
            if (attributeTarget == null)
            {
                attributeTarget = source.GetType();
            }
            foreach (CustomAttributeData attr in CustomAttributeData.GetCustomAttributes(attributeTarget))
            {
                // The attribute's constructor must be declared on defType itself, so an attribute
                // derived from defType does not match.
                if (attr.Constructor.DeclaringType.Equals(defType))
                {
                    // Only positional constructor arguments are compared; named arguments set as
                    // properties are ignored.
                    foreach (var constructorArgument in attr.ConstructorArguments)
                    {
                        if (Equals(constructorArgument.Value, defValue))
                        {
                            isMatched = true;
                            break;
                        }
                    }
                }

                if (isMatched)
                {
                    break;
                }
            }

            return isMatched;
        }

        //获取类型上带指定类型特性
        public static CustomAttributeData GetAttribute<T>(T source, Type defType) where T : class
        {
            // Returns the first attribute on source's runtime type whose constructor belongs to
            // defType, or null if there is none.
            CustomAttributeData attribute = null;
            foreach (CustomAttributeData attr in CustomAttributeData.GetCustomAttributes(source.GetType()))
            {
                if (attr.Constructor.DeclaringType.Equals(defType))
                {
                    attribute = attr;
                    break;
                }
            }
            return attribute;
        }

        //获取类型或者属性上带指定指定特性和值的特性
        public static CustomAttributeData GetAttribute<T>(T source, Type defType, object defValue) where T : class
        {
            // Like the two-argument overload, but also requires a positional constructor argument
            // equal to defValue. It searches only the type itself, not its members.
            CustomAttributeData attribute = null;
            foreach (CustomAttributeData attr in CustomAttributeData.GetCustomAttributes(source.GetType()))
            {
                if (attr.Constructor.DeclaringType.Equals(defType))
                {
                    foreach (var constructorArgument in attr.ConstructorArguments)
                    {
                        if (Equals(constructorArgument.Value, defValue))
                        {
                            attribute = attr;
                            break;
                        }
                    }
                    if (attribute != null)
                    {
                        break;
                    }
                }
            }
            return attribute;
        }

        //获取类型或者属性上带指定指定特性和值的特性
        public static object GetAttributeValue(CustomAttributeData attribute, string attrMemberName)
        {
            // Looks only among named arguments, such as Name = value in the attribute usage;
            // positional arguments are not searched, and a null attribute gives null.
            object value = null;
            if (attribute != null)
            {
                foreach (CustomAttributeNamedArgument att in attribute.NamedArguments)
                {
                    if (att.MemberInfo.Name == attrMemberName)
                    {
                        value = att.TypedValue.Value;
                        break;
                    }
                }
            }
            return value;
        }
        #endregion

        #region 类型的XML/JSON等的转换
        /// <summary>
        /// 将XML转换为DataTable
        /// </summary>
        /// <param name="xmlData"></param>
        /// <returns></returns>
        public static DataTable ConvertXMLToDataTable(string xmlData)
        {
            // Parses XML into a DataSet and returns its first table, or null when there is no
            // table or anything fails.
            StringReader stream = null;
            XmlTextReader reader = null;
            DataTable dt = null;
            try
            {
                DataSet xmlDS = new DataSet();
                stream = new StringReader(xmlData);
                reader = new XmlTextReader(stream);
                // DTD processing is prohibited and no resolver is set, so external entities or
                // documents are not loaded.
                reader.DtdProcessing = DtdProcessing.Prohibit;
                reader.XmlResolver = null;
                xmlDS.ReadXml(reader);
                // ReadXml can create several tables for nested elements; only the first one is
                // returned.
                if (xmlDS != null && xmlDS.Tables.Count > 0)
                {
                    dt = xmlDS.Tables[0];
                }
            }
            catch
            {
                // Any exception, such as malformed XML or DTD content, is swallowed and reported
                // as a null table.
                dt = null;
            }
            finally
            {
                if (reader != null)
                    reader.Close();
                if (stream != null)
                    stream.Close();
            }
            return dt;
        }

        /// <summary>
        /// 将json array转换为DataTable
        /// </summary>
        /// <param name="jsonText"></param>
        /// <returns></returns>
        public static DataTable ConvertJsonArrayToDataTable(string jsonText)
        {
            // Turns a JSON array of objects into a DataTable whose columns come from the first
            // object's keys.
            DataTable dt = new DataTable();
            JavaScriptSerializer jsonSerializer = new JavaScriptSerializer();
            // The length limit is lifted so large payloads do not hit the serializer's default
            // maximum.
            jsonSerializer.MaxJsonLength = Int32.MaxValue;
            // The top level must be an array, or deserialization throws.
            ArrayList jsonArray = jsonSerializer.Deserialize<ArrayList>(jsonText);

            if (jsonArray.Count > 0)
            {
                // Each element is cast to a dictionary; an element that is not a JSON object
                // throws an InvalidCastException.
                foreach (Dictionary<string, object> jsonObject in jsonArray)
                {
                    // The first empty object ends the conversion, returning the rows built so far.
                    if (jsonObject.Keys.Count == 0)
                    {
                        return dt;
                    }

                    // Columns are created only from the first object's keys and take the default
                    // string type, so values are stored as text.
                    if (dt.Columns.Count == 0)
                    {
                        foreach (var key in jsonObject.Keys)
                        {
                            dt.Columns.Add(key);
                        }
                    }

                    DataRow newRow = dt.NewRow();

                    foreach (var key in jsonObject.Keys)
                    {
                        // A key missing from the first object throws because there is no such
                        // column; keys missing from a later object leave their cells null.
                        newRow[key] = jsonObject[key];
                    }

                    dt.Rows.Add(newRow);
                }
            }

            return dt;
        }

        #endregion

        #region 处理错误
        /// <summary>
        /// 异常处理
        /// </summary>
        /// <param name="ex"></param>
        /// <returns></returns>
        public static string GetErrors(Exception ex)
        {
            // Collects the outer message followed by every inner exception's message, one per
            // line, each with the same prefix.
            StringBuilder sb = new StringBuilder();
            sb.AppendLine(ex.Message);
            Exception inner = ex.InnerException;
            while (inner != null)
            {
                sb.AppendLine("内部异常" + inner.Message);
                inner = inner.InnerException;
            }

            return sb.ToString();
        }
        #endregion

        #region 文件和文件夹操作
        /// <summary>
        /// 获取Bin目录的绝对物理路径
        /// </summary>
        /// <returns></returns>
        public static string GetBaseDirectory()
        {
            // The trailing separator is removed, so callers join paths with an explicit separator.
            return AppDomain.CurrentDomain.BaseDirectory.TrimEnd(Path.DirectorySeparatorChar);
        }

        /// <summary>
        /// 根据指定路径取得绝对路径.
        /// 注意指定路径不能使用绝对路径
        /// </summary>
        /// <param name="relativePath">指定路径</param>
        /// <param name="createDirectory">是否自动创建路径，如果路径参数为路径+文件名，那么将创建文件所在的路径</param>
        /// <param name="isDirectory">传入参数指定的路径是否为目录，true表示为目录，否则为文件路径.根据此属性，当createDirectory为true的时候，判断指定的路径中是否包含文件名</param>
        /// <returns>绝对路径</returns>
        public static string GetAbsolutePath(string relativePath, bool createDirectory = false, bool isDirectory = false)
        {
            // The path is resolved against the application base directory, not the process's
            // current directory.
            string path = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, relativePath);
            try
            {
                DirectoryInfo dir = null;

                if (isDirectory)
                {
                    // For a directory path the path itself is the folder to check; for a file path
                    // its parent folder is used.
                    dir = new DirectoryInfo(path);
                }
                else
                {
                    FileInfo file = new FileInfo(path);
                    dir = file.Directory;
                    // FileInfo normalises the combined path, resolving segments such as "..".
                    path = file.FullName;
                }

                if (createDirectory)
                {
                    if (!dir.Exists)
                    {
                        dir.Create();
                    }
                }
            }
            catch
            {
                // Any failure, such as an invalid path or a denied directory creation, gives an
                // empty string instead of an exception.
                path = "";
            }
            return path;
        }

        /// <summary>
        /// 获得传入的文件夹名称在该程序相同盘符下的完整路径
        /// </summary>
        /// <param name="folderName"></param>
        /// <param name="createIfNotExist"></param>
        /// <returns></returns>
        public static string GetBaseDiskFolder(string folderName, bool createIfNotExist = true)
        {
            // Builds a folder path at the root of the drive the application runs from and creates
            // it by default.
            string baseDirectory = AppDomain.CurrentDomain.BaseDirectory.TrimEnd(Path.DirectorySeparatorChar);

            // The volume is everything before the first volume separator. For a base directory
            // D:\app\bin, diskVolumn is D, and without a separator Substring throws.
            string diskVolumn = baseDirectory.Substring(0, baseDirectory.IndexOf(Path.VolumeSeparatorChar));
            // The result is the drive root joined with folderName, for example D:\ plus logs.
            string path = diskVolumn + Path.VolumeSeparatorChar + Path.DirectorySeparatorChar + folderName;

            DirectoryInfo dir = new DirectoryInfo(path);
            // Creation happens only when requested and the folder is missing; an existing folder
            // is left alone.
            if (createIfNotExist && !dir.Exists)
            {
                dir.Create();
            }

            return path;
        }
        #endregion

        #region Async Method, Task...

        /// <summary>
        /// 安全，异步运行代码
        /// </summary>
        public static async Task AsyncDoWork(ThreadStart action, int duration = -1)
        {
            // Runs action on the thread pool and completes when it finishes or when duration
            // milliseconds pass, whichever is first.
            var t = Task.Run(() => action());
            // A duration of -1 makes Task.Delay infinite, so the wait lasts as long as the action.
            // WhenAny's result is not awaited, so an exception from the action is not rethrown
            // here and a timed-out action keeps running.
            await Task.WhenAny(t, Task.Delay(duration));
        }

        /// <summary>
        /// 延时指定时间过后再执行指定方法
        /// </summary>
        public static void DelayDoWork(Func<bool> fun, int dueTime, int tryTimes, Action callback)
        {
            // Polls fun on a dedicated thread, waiting dueTime milliseconds before each attempt,
            // for at most tryTimes attempts, then runs callback.
            Thread thTimer = new Thread(new ThreadStart(() =>
            {
                int i = 0;
                while (i < tryTimes)
                {
                    // With dueTime 500 and tryTimes 3, a condition that never becomes true is
                    // checked three times over about 1500 ms.
                    Thread.Sleep(dueTime); // 指定的线程暂停指定的时间
                    if (fun())
                        break;

                    i++;
                }

                // callback runs after success or after the attempts run out; the caller cannot
                // tell which. If tryTimes is 0 or less, fun is never called and callback runs at
                // once.
                Action inner = callback;
                if (inner is null)
                    return;

                inner();
            })
            );
            // The thread is created as a foreground thread, so the process does not exit until
            // polling and callback finish.
            thTimer.Start();
        }
        #endregion

        #region 获取本机IP地址
        /// <summary>
        /// Returns the first IPv4 address of the local host, or null.
        /// </summary>
        public static IPAddress GetLocalIP()
        {
            IPAddress localIP = null;

            try
            {
                // First throws when no IPv4 address exists; the empty catch turns that and any DNS
                // failure into null.
                localIP = Dns.GetHostAddresses(Dns.GetHostName())
                    .First(ip => ip.AddressFamily == AddressFamily.InterNetwork);
            }
            catch (Exception)
            {
            }

            return localIP;
        }
        #endregion

        #region 时间相关
        /// <summary>
        /// 获得本机UTC时间
        /// </summary>
        /// <returns></returns>
        public static long GetCurrentTimeMillis()
        {
            // Milliseconds since the Unix epoch in UTC: the difference in 100-nanosecond ticks
            // from the static epoch field, divided by 10000 ticks per millisecond.
            return (DateTime.UtcNow.Ticks - Jan1st1970ns) / 10000;
        }

        public static long GetUTCTimeMillis(DateTime dt)
        {
            // dt.Kind is ignored, so a local DateTime gives the local wall-clock count, not a true
            // UTC one.
            return (dt.Ticks - Jan1st1970ns) / 10000;
        }

        /// <summary>
        /// Converts epoch milliseconds back to a DateTime, shifting it by the local offset when
        /// isUTC is false.
        /// </summary>
        public static DateTime GetDateTime(long timeMillis, bool isUTC = true)
        {
            long offset = 0;
            if (!isUTC)
            {
                // The offset is the one in effect now, not at the given instant; a +08:00 offset
                // adds eight hours of ticks.
                DateTimeOffset time = DateTimeOffset.Now;
                TimeSpan offsetTime = time.Offset;
                offset = offsetTime.Ticks;
            }

            // The result has DateTimeKind.Unspecified in both modes, even though the epoch field
            // comes from a UTC value.
            return new DateTime(Jan1st1970ns + timeMillis * 10000 + offset);
        }

        //本机纪年开始时间
        private static readonly long Jan1st1970ns = new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc).Ticks;
        #endregion

        #region Others

        /// <summary>
        /// 根据本机系统大小端来生成指定的字节数组
        /// </summary>
        public static byte[] GetBySystemEndian(byte[] arrByte, bool isLittleEndian = false)
        {
            //本地系统是小端，但要求返回大端
            if (BitConverter.IsLittleEndian)
            {
                // Returns the bytes in the requested order: when the system's byte order already
                // matches isLittleEndian, the same array is returned untouched.
                if (isLittleEndian)
                {
                    return arrByte;
                }
                else
                {
                    // Array.Reverse works in place, so the caller's array is changed and returned
                    // as the same instance.
                    Array.Reverse(arrByte);
                    return arrByte;
                }
            }
            else
            {
                if (isLittleEndian)
                {
                    Array.Reverse(arrByte);
                    return arrByte;
                }
                else
                {
                    return arrByte;
                }
            }
        }

        /// <summary>
        /// 得到数字的小数位数
        /// </summary>
        /// <param name="decimalV"></param>
        /// <returns></returns>
        public static int GetNumberOfDecimalPlaces(double decimalV)
        {
            // Counts significant decimal places in the number's text form. The text uses the
            // current culture, and only a '.' separator is recognised; other text yields 0.
            string[] strArray = decimalV.ToString().Split('.');
            if (strArray.Length == 2)
            {
                if (strArray[1].Length <= 0)
                    return 0;

                // Trailing zeros are stripped from the right. For a fractional part "2300" the
                // index moves from 3 to 1, giving 2.
                int lastDigitIndex = strArray[1].Length - 1;
                while (strArray[1][lastDigitIndex] == '0')
                {
                    if (lastDigitIndex-- > 0)
                        continue;
                    else
                        return 0;
                }

                // If every fractional digit is zero, the loop returns 0 when the index would drop
                // below zero.
                return lastDigitIndex + 1;
            }

            return 0;
        }

        /// <summary>
        /// return如果是0是整数，其他为小数位数
        /// </summary>
        /// <param name="valString"></param>
        /// <returns></returns>
        public static int GetNumberOfDecimalPlaces(string valString)
        {
            // String version of the count, so trailing zeros written in the text are ignored:
            // "1.2300" gives 2, "10." gives 0, and text without exactly one '.' gives 0.
            string[] strArray = valString.Split('.');
            if (strArray.Length == 2)
            {
                if (strArray[1].Length <= 0)
                    return 0;

                int lastDigitIndex = strArray[1].Length - 1;
                while (strArray[1][lastDigitIndex] == '0')
                {
                    if (lastDigitIndex-- > 0)
                        continue;
                    else
                        return 0;
                }

                return lastDigitIndex + 1;
            }

            return 0;
        }

        /// <summary>
        /// Takes the first run of digits and sign characters and parses it as an integer, so
        /// "abc-12x5" gives -12.
        /// </summary>
        public static int? ParseInt(string input)
        {
            string numberString = String.Empty;
            foreach (var c in input)
            {
                // Signs are accepted anywhere in the run, so "+-3" or "1-2" fails int.TryParse and
                // yields null, as does input with no digits.
                if (Char.IsDigit(c) || c == '-' || c == '+')
                {
                    numberString += c.ToString();
                }
                else
                {
                    if (numberString.Length > 0)
                    {
                        break;
                    }
                }
            }

            // The run is parsed with the current culture; a run too large for int fails and gives
            // null.
            int parsed;  //定义不能为空为int类型
            if (int.TryParse(numberString, out parsed))
            {
                return parsed;
            }
            else
            {
                return null;
            }
        }

        /// <summary>
        /// Like ParseInt but the run may contain '.', so "v1.5kg" yields 1.5 while "1.2.3" fails
        /// the parse and gives null.
        /// </summary>
        public static float? ParseFloat(string input)
        {
            string numberString = String.Empty;
            foreach (var c in input)
            {
                if (Char.IsDigit(c) || c == '.' || c == '-' || c == '+')
                {
                    numberString += c.ToString();
                }
                else
                {
                    if (numberString.Length > 0)
                    {
                        break;
                    }
                }
            }

            float parsed;
            if (float.TryParse(numberString, out parsed))
            {
                return parsed;
            }
            else
            {
                return null;
            }
        }

        #region 是否为有效的IP
        /// <summary>
        /// Null or empty text is rejected first; anything else is valid exactly when
        /// IPAddress.TryParse accepts it, either IPv4 or IPv6.
        /// </summary>
        public static bool IsValidIP(string ipAddress)
        {
            if (String.IsNullOrEmpty(ipAddress))
                return false;

            return IPAddress.TryParse(ipAddress, out var parsedIP);
        }
        #endregion

        /// <summary>
        /// Accepts only a JSON object or array: the trimmed text must be wrapped in braces or
        /// brackets and then parse fully.
        /// </summary>
        public static bool IsValidJson(string strInput)
        {
            if (String.IsNullOrWhiteSpace(strInput))
                return false;

            strInput = strInput.Trim();
            // Top-level scalars such as 5 or "text" are rejected here without parsing.
            if (strInput.StartsWith("{") && strInput.EndsWith("}") || //For object
                strInput.StartsWith("[") && strInput.EndsWith("]")) //For array
            {
                try
                {
                    // JToken.Parse is used only as a validator. On failure the error is written to
                    // the console and false is returned.
                    JToken.Parse(strInput);
                    return true;
                }
                catch (JsonReaderException jex)
                {
                    //Exception in parsing json
                    Console.WriteLine(jex.Message);
                    return false;
                }
                catch (Exception ex) //some other exception
                {
                    Console.WriteLine(ex.ToString());
                    return false;
                }
            }
            else
            {
                return false;
            }
        }

        /// <summary>
        /// Returns the index in sourceList of the first occurrence of subArray at or after offset,
        /// or -1. For source {1,2,3,2,3} with subArray {2,3}, offset 0 gives 1 and offset 2 gives
        /// 3.
        /// </summary>
        public static int FindSubArray(IList<byte> sourceList, byte[] subArray, int offset = 0) 
        {
            // Exits early when the pattern is longer than the remaining elements; an empty
            // subArray matches at offset itself.
            if (subArray.Length > sourceList.Count - offset)
                return -1;

            // Every start position up to Count minus the pattern length is tried with an
            // element-by-element comparison.
            for (int i = offset; i <= sourceList.Count - subArray.Length; i++)
            {
                bool found = true;
                for (int j = 0; j < subArray.Length; j++)
                {
                    if (sourceList[i + j] != subArray[j])
                    {
                        found = false;
                        break;
                    }
                }

                // The first full match wins, so overlapping later matches are not reported.
                if (found)
                {
                    return i;
                }
            }
            
            return -1;
        }

        #endregion
    }
}
