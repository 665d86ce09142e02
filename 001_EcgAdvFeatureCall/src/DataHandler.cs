/*
 * Turns request strings into calls to six native routines. Each routine takes an input path and an
 * output path and returns an int status. ProcessMessage handles the "input|output|code" form that
 * AnalysisService passes and returns the reply string. ProcessMessage2 handles a space-separated
 * "id input output code" form and only prints to the console. In both, codes 1..6 run one routine
 * into the given output path, and code -1 runs all six into sibling files and reports every
 * status.
 */
using System;
using System.IO;
using System.Runtime.ExceptionServices;
using System.Runtime.InteropServices;
using System.Security;

namespace Ecg.AdvFeatureCall
{
    public class DataHandler
    {
        [DllImport("lib\\unmanaged\\x64\\vector.dll", CallingConvention = CallingConvention.StdCall, CharSet = CharSet.Ansi)]
        public static extern int zq_vcg_file_to_json(string pEcgName, string pJsonName);
        [DllImport("lib\\unmanaged\\x64\\vlp.dll", CallingConvention = CallingConvention.StdCall, CharSet = CharSet.Ansi)]
        public static extern int zq_vlp_file_to_json(string pEcgName, string pJsonName);
        [DllImport("lib\\unmanaged\\x64\\fcg.dll", CallingConvention = CallingConvention.StdCall, CharSet = CharSet.Ansi)]
        public static extern int zq_fcg_file_to_json(string pEcgName, string pJsonName);
        [DllImport("lib\\unmanaged\\x64\\qtd.dll", CallingConvention = CallingConvention.StdCall, CharSet = CharSet.Ansi)]
        public static extern int zq_qtd_file_to_json(string pEcgName, string pJsonName);
        [DllImport("lib\\unmanaged\\x64\\hrv.dll", CallingConvention = CallingConvention.StdCall, CharSet = CharSet.Ansi)]
        public static extern int zq_hrv_file_to_json(string pEcgName, string pJsonName);
        [DllImport("lib\\unmanaged\\x64\\tecg.dll", CallingConvention = CallingConvention.StdCall, CharSet = CharSet.Ansi)]
        public static extern int zq_tecg_file_to_json(string pEcgName, string pJsonName);

        /// <summary>
        /// Where the runtime honours this attribute, the catch below also receives corrupted-state
        /// exceptions such as access violations raised inside the native routines, so they produce
        /// "0" instead of ending the process.
        /// </summary>
        [HandleProcessCorruptedStateExceptions]
        [SecurityCritical]
        public static string ProcessMessage(string msgString)
        {
            string rtnVaule = string.Empty;
            try
            {
                // Exactly three parts are required, so a path containing '|' yields "0"; for
                // example "C:\d\a.ecg|C:\o\b.json|3" splits into input, output and code 3, which
                // runs zq_vlp_file_to_json.
                string[] msgParts = msgString.Split('|');
                if (msgParts.Length != 3)
                    return "0";
                string strFileEcg = msgParts[0];
                string strFileJson = msgParts[1];
                // A non-numeric code throws FormatException and ends in the catch with reply "0";
                // a null message likewise throws at Split and lands there.
                int funcCode = int.Parse(msgParts[2]);
                // Codes 7 and above fall to default and reply "-1" because status keeps its
                // initial value; 0 and negative codes other than -1 match neither branch and
                // return the empty string.
                if (funcCode >= 1)
                {
                    int status = -1;
                    switch (funcCode)
                    {
                        case 1:
                            status = zq_vcg_file_to_json(strFileEcg, strFileJson);
                            break;
                        case 2:
                            status = zq_tecg_file_to_json(strFileEcg, strFileJson);
                            break;
                        case 3:
                            status = zq_vlp_file_to_json(strFileEcg, strFileJson);
                            break;
                        case 4:
                            status = zq_fcg_file_to_json(strFileEcg, strFileJson);
                            break;
                        case 5:
                            status = zq_qtd_file_to_json(strFileEcg, strFileJson);
                            break;
                        case 6:
                            status = zq_hrv_file_to_json(strFileEcg, strFileJson);
                            break;
                        default:
                            break;
                    }
                    Console.WriteLine(status);
                    rtnVaule = status.ToString();
                }
                else if (funcCode == -1)
                {
                    int[] rst = new int[6];
                    // Only the folder of the second part is used, and it is created if absent; a
                    // bare file name gives an empty folder, so CreateDirectory throws and the
                    // reply is "0".
                    string dir = Path.GetDirectoryName(strFileJson);
                    if (!Directory.Exists(dir))
                    {
                        Directory.CreateDirectory(dir);
                    }

                    // Outputs take the input's base name plus a per-routine extension: input
                    // C:\d\a.ecg with output C:\o\x.json writes C:\o\a.vector, C:\o\a.tecg,
                    // C:\o\a.vlp and so on.
                    string filename = Path.GetFileNameWithoutExtension(strFileEcg);
                    rst[0] = zq_vcg_file_to_json(strFileEcg, Path.Combine(dir, filename) + ".vector");
                    rst[1] = zq_tecg_file_to_json(strFileEcg, Path.Combine(dir, filename) + ".tecg");
                    rst[2] = zq_vlp_file_to_json(strFileEcg, Path.Combine(dir, filename) + ".vlp");
                    rst[3] = zq_fcg_file_to_json(strFileEcg, Path.Combine(dir, filename) + ".fcg");
                    rst[4] = zq_qtd_file_to_json(strFileEcg, Path.Combine(dir, filename) + ".qtd");
                    rst[5] = zq_hrv_file_to_json(strFileEcg, Path.Combine(dir, filename) + ".hrv");
                    // Statuses are joined with no separator, in the order vector, tecg, vlp, fcg,
                    // qtd, hrv; statuses 0,0,1,0,0,0 give "###***000100".
                    string rstStr = "###***" + string.Join("", rst);
                    Console.WriteLine(rstStr);
                    rtnVaule = rstStr;
                }
            }
            catch (Exception)
            {
                // An exception in either branch replies "0"; files already written by earlier
                // routines in the -1 branch stay on disk.
                Console.WriteLine(0);
                rtnVaule = "0";
            }
            return rtnVaule;
        }

        /// <summary>
        /// Same dispatch as ProcessMessage for a message like "7 a.ecg b.json 1", but it prints "7
        /// &lt;status&gt;" instead of returning; when the part count is not four, for example
        /// because a path contains spaces, the message is ignored silently.
        /// </summary>
        public static void ProcessMessage2(string msgStr)
        {
            string[] msgParts = msgStr.Split(' ');
            if (msgParts.Length != 4)
                return;
            string msgId = msgParts[0];
            string strFileEcg = msgParts[1];
            string strFileJson = msgParts[2];
            try
            {
                // Parsing happens inside the try after the id is split off, so a bad code still
                // prints "<id> 0".
                int funcCode = int.Parse(msgParts[3]);
                int status = -1;
                if (funcCode >= 1)
                {
                    switch (funcCode)
                    {
                        case 1:
                            status = zq_vcg_file_to_json(strFileEcg, strFileJson);
                            break;
                        case 2:
                            status = zq_tecg_file_to_json(strFileEcg, strFileJson);
                            break;
                        case 3:
                            status = zq_vlp_file_to_json(strFileEcg, strFileJson);
                            break;
                        case 4:
                            status = zq_fcg_file_to_json(strFileEcg, strFileJson);
                            break;
                        case 5:
                            status = zq_qtd_file_to_json(strFileEcg, strFileJson);
                            break;
                        case 6:
                            status = zq_hrv_file_to_json(strFileEcg, strFileJson);
                            break;
                        default:
                            break;
                    }
                    Console.WriteLine(msgId + " " + status);
                }
                else if (funcCode == -1)
                {
                    int[] rst = new int[6];
                    string dir = Path.GetDirectoryName(strFileJson);
                    if (!Directory.Exists(dir))
                    {
                        Directory.CreateDirectory(dir);
                    }

                    string filename = Path.GetFileNameWithoutExtension(strFileEcg);
                    rst[0] = zq_vcg_file_to_json(strFileEcg, Path.Combine(dir, filename) + ".vector");
                    rst[1] = zq_tecg_file_to_json(strFileEcg, Path.Combine(dir, filename) + ".tecg");
                    rst[2] = zq_vlp_file_to_json(strFileEcg, Path.Combine(dir, filename) + ".vlp");
                    rst[3] = zq_fcg_file_to_json(strFileEcg, Path.Combine(dir, filename) + ".fcg");
                    rst[4] = zq_qtd_file_to_json(strFileEcg, Path.Combine(dir, filename) + ".qtd");
                    rst[5] = zq_hrv_file_to_json(strFileEcg, Path.Combine(dir, filename) + ".hrv");
                    string rstStr = "###***" + string.Join("", rst);
                    // Unlike the single-routine branch, this line carries no message id.
                    Console.WriteLine(rstStr);
                }
            }
            catch (Exception)
            {
                Console.WriteLine(msgId + " " + 0);
            }
        }
    }
}
