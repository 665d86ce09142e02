/*
 * Locates the HL7 schema files: DataPath joins the program's base directory with "schema" on every
 * read, and MtID names the vocabulary file in that folder.
 */
using System.IO;
using Fennemex.Utilities;

namespace Workstation.Base
{
    /// <summary>
    /// HL7模板文件所在目录（程序目录下的 schema）
    /// </summary>
    public static class MtData
    {
        public static string DataPath
        {
            get { return Path.Combine(PubFuns.GetBaseDirectory(), "schema"); }
        }
    }

    /// <summary>
    /// HL7模板文件名
    /// </summary>
    public static class MtID
    {
        //词汇约束文件
        public const string DT_VOC_QC_FILE_NAME = "schemaDtVoc.xml";
    }
}
