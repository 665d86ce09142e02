/*
 * Fills an HL7 XML template with the data of one ECG report and writes the result to disk. The
 * dispatchers UpdateHL7DataInfo, UpdateHL7AuthorInfo and UpdateHL7Filter each take one template
 * element and choose a branch by its name. A branch either rewrites that element in place, by
 * pruning children and setting attributes, or appends new subtrees built from the report and from
 * waveform samples read from a binary file. Every element name, attribute name and fixed value is
 * looked up through GetString. Every new node is created from the template element's own
 * OwnerDocument. SetXmlDeclaration has to fill the SchemaMT before SaveHL7, which copies that
 * declaration into a fresh document and writes the imported element as indented UTF-8.
 */
using System;
using System.Collections.Generic;
using System.Xml;
using System.IO;
using Fennemex.Common;
using Fennemex.Utilities;

namespace Workstation.Base
{
    /// <summary>
    /// 将报告数据输出为HL7数据类
    /// </summary>
    public class EcgToHL7
    {
        /// <summary>
        /// The class has no fields and every member is static, so an instance carries no state.
        /// </summary>
        public EcgToHL7()
        {
        }

        /// <summary>
        /// 取字符串表中的文本
        /// </summary>
        /// <param name="id">文本编号</param>
        /// <returns></returns>
        internal static string GetString(int id)
        {
            // All names and fixed texts in this class come through this lookup by numeric id. The
            // same id always gives the same text, so an id used in several methods stands for the
            // same name in each of them.
            return StringTable.Get(id);
        }

        /// <summary>
        /// 读取HL7模板的XML声明
        /// </summary>
        /// <param name="pNode">HL7数据模板XML显示栏</param>
        /// <param name="mt">HL7模板结构</param>
        public static void SetXmlDeclaration(XmlNode pNode, SchemaMT mt)
        {
            // The walk starts at pNode itself, not at its first child, so the caller must pass the
            // first node of the sibling list that may hold the declaration.
            XmlNode node = pNode;
            XmlDeclaration declaration = null;
            //  先找到是否有XML声明
            while (node != null)
            {
                declaration = node as XmlDeclaration;
                if (declaration != null)
                {
                    // Only the first declaration found is copied. If no sibling is a declaration,
                    // the loop runs off the end and mt keeps the values it already had.
                    mt.Version = declaration.Version;
                    mt.Encoding = declaration.Encoding;
                    mt.StandAlone = declaration.Standalone;
                    return;
                }
                // Only siblings are checked, never children, so a declaration must sit at the same
                // level as pNode or after it.
                node = node.NextSibling;
            }
        }

        /// <summary>
        /// 保存HL7数据文件
        /// </summary>
        /// <param name="fileName">保存文件路径</param>
        /// <param name="element">XML元素数据</param>
        /// <param name="mt">XML模板数据结构</param>
        public static void SaveHL7(string fileName, XmlElement element, SchemaMT mt)
        {
            // A fresh document is built instead of saving the template's own, so the file holds
            // only the declaration and this element's subtree.
            XmlDocument xm = new XmlDocument();
            // The declaration comes from mt, so Version, Encoding and StandAlone must be filled
            // first, normally by SetXmlDeclaration on the template.
            XmlDeclaration xmlDeclaration = xm.CreateXmlDeclaration(mt.Version, mt.Encoding, mt.StandAlone);
            xm.AppendChild(xmlDeclaration);
            // ImportNode with deep set to true copies the whole subtree into xm. Appending the
            // element directly would throw, because it belongs to another document.
            xm.AppendChild(xm.ImportNode(element, true));
            // UTF8Encoding(false) writes the file without a byte order mark. The using block
            // closes the file even if Save throws.
            using (XmlTextWriter tw = new XmlTextWriter(fileName, new System.Text.UTF8Encoding(false)))
            {
                // Indentation only takes effect together with Formatting.Indented, set on the next
                // line. Both must be set before Save, which is when the writer uses them.
                tw.Indentation = 4;
                tw.Formatting = Formatting.Indented;
                xm.Save(tw);
            }
        }

        /// <summary>
        /// 将数据输出到HL7模板
        /// </summary>
        /// <param name="element">hl7模板数据</param>
        /// <param name="report">报告数据</param>
        public static void UpdateHL7DataInfo(XmlElement element, ReportContent report, string filePath)
        {
            // Dispatches on the element's own name. An element that matches none of the five names
            // is left unchanged.
            string name = element.Name;
            if (name == GetString(10090))
            {
                // This branch rewrites attributes on the matched element itself and adds no
                // children. SetAttribute replaces an existing value or adds the attribute if it is
                // missing.
                element.SetAttribute(GetString(10090), GetString(8302));
                element.SetAttribute(GetString(10116), GetString(11708));
                element.SetAttribute(GetString(10188), GetString(11754));
                // This attribute is set to an empty string, so it stays present but carries no
                // value.
                element.SetAttribute(GetString(10260), "");
                element.SetAttribute(GetString(10234), GetString(11772));
            }
            else if (name == GetString(10298))
            {
                // The remaining branches hand the element and report to a builder that edits or
                // appends under this same element; only the waveform and average branches also
                // need the file path.
                UpdateHL7DataEffectiveTime(element, report);
            }
            else if (name == GetString(11808))
            {
                UpdateHL7WaveformsInfo(element, report, filePath);
            }
            else if (name == GetString(11830))
            {
                UpdateHL7DiagnosisInfo(element, report);
            }
            else if (name == GetString(11852))
            {
                updateHL7AverageTemplate(element, report, filePath);
            }
        }

        /// <summary>
        /// 将诊断时间输出到hl7模板
        /// </summary>
        /// <param name="element">hl7模板数据</param>
        /// <param name="report">报告数据</param>
        public static void UpdateHL7DataEffectiveTime(XmlElement element, ReportContent report)
        {
            // Holds the node being removed, because the walk has to move on before that node is
            // detached.
            XmlNode oldNode = null;
            // 更新时间节点，删除其余节点
            XmlNode node = element.FirstChild;
            // Children named by ids 11876 and 11886 both get the check time in the attribute from
            // id 3724. Every other child, including text or comment nodes, is removed.
            while (node != null)
            {
                if (node.Name == GetString(11876))
                {
                    ((XmlElement)node).SetAttribute(GetString(3724), report.baseInfo.checkTime);
                    node = node.NextSibling;
                }
                else if (node.Name == GetString(11886))
                {
                    ((XmlElement)node).SetAttribute(GetString(3724), report.baseInfo.checkTime);
                    node = node.NextSibling;
                }
                else
                {
                    // NextSibling is read before RemoveChild because a detached node has no
                    // siblings, and reading it afterwards would end the walk early.
                    oldNode = node;
                    node = node.NextSibling;
                    element.RemoveChild(oldNode);
                }
            }
        }

        /// <summary>
        /// 将电文信息输出到hl7模板
        /// </summary>
        /// <param name="element">hl7模板数据</param>
        /// <param name="report">报告数据</param>
        public static void UpdateHL7WaveformsInfo(XmlElement element, ReportContent report, string filePath)
        {
            // The wrapper is created from the template's document so it can be appended without
            // import. The head goes in before the per-lead entries, and the wrapper is attached to
            // element only once it is full.
            XmlElement xelement = element.OwnerDocument.CreateElement(GetString(11898));
            UpdateHL7WaveformsHeadInfo(xelement, report);
            UpdateHL7WaveformsDataInfo(xelement, report, filePath);
            element.AppendChild(xelement);
        }

        /// <summary>
        /// 将报告数据头输出到HL7模板
        /// </summary>
        /// <param name="element">HL7模板数据</param>
        /// <param name="report">报告数据</param>
        public static void UpdateHL7WaveformsHeadInfo(XmlElement element, ReportContent report)
        {
            // Builds one fixed nested entry: outer, then inner, then a code element and a value
            // element that holds two children. Only the first of those two children takes a value
            // from the report.
            XmlDocument ownerDocument = element.OwnerDocument;
            XmlElement xmlElement = ownerDocument.CreateElement(GetString(11808));
            XmlElement xmlElement2 = ownerDocument.CreateElement(GetString(11924));
            XmlElement xmlElement3 = ownerDocument.CreateElement(GetString(10090));
            XmlElement xmlElement4 = ownerDocument.CreateElement(GetString(3724));
            XmlElement xmlElement5 = ownerDocument.CreateElement(GetString(11944));
            XmlElement xmlElement6 = ownerDocument.CreateElement(GetString(11956));
            // The code element gets four attributes; the ids 10090, 10116, 10188 and 10234 are
            // used for this same attribute set on code elements throughout the class.
            xmlElement3.SetAttribute(GetString(10090), GetString(11978));
            xmlElement3.SetAttribute(GetString(10116), GetString(11708));
            xmlElement3.SetAttribute(GetString(10188), GetString(11754));
            xmlElement3.SetAttribute(GetString(10234), GetString(12008));
            // The value element gets a namespaced type attribute from GetNameSpaceAttribute
            // instead of a plain attribute.
            xmlElement4.SetAttributeNode(GetNameSpaceAttribute(ownerDocument, GetString(12038), GetString(3992)));
            // The check time is copied as the string held in the report, without reformatting.
            xmlElement5.SetAttribute(GetString(3724), report.baseInfo.checkTime);
            xmlElement6.SetAttribute(GetString(3724), GetString(12058));
            xmlElement6.SetAttribute(GetString(10666), GetString(1510));
            // Children are appended in build order, so the two value children appear in this order
            // in the output.
            xmlElement4.AppendChild(xmlElement5);
            xmlElement4.AppendChild(xmlElement6);
            xmlElement2.AppendChild(xmlElement3);
            xmlElement2.AppendChild(xmlElement4);
            xmlElement.AppendChild(xmlElement2);
            element.AppendChild(xmlElement);
        }

        /// <summary>
        /// 将报告数据体输出到HL7模板
        /// </summary>
        /// <param name="element">HL7模板数据</param>
        /// <param name="report">报告数据</param>
        public static void UpdateHL7WaveformsDataInfo(XmlElement element, ReportContent report, string filePath)
        {
            List<string> leadNames = new List<string>();
            List<string> waveformData = new List<string>();
            int ecgLead = report.baseInfo.ecgLead;
            int ecgTypeVal = report.baseInfo.ecgTypeVal;
            int rhyIndex = report.baseInfo.rhyIndex;
            // For type 7, a rhythm index above the lead count makes the method return before any
            // lead entry is added, so the wrapper keeps only the head built earlier.
            if (ecgTypeVal == 7 && rhyIndex > ecgLead)
            {
                return;
            }
            leadNames = EcgLeadName(ecgLead);
            // The file is read here and read again by EcgAverageTemplateData when the average
            // branch runs, since each builder opens the file itself.
            waveformData = EcgWaveFormsData(report, filePath);
            XmlDocument ownerDocument = element.OwnerDocument;
            // The loop indexes both lists by lead number, so each must hold at least ecgLead
            // entries. The name list only adjusts for 6, 15 and 18 leads and otherwise gives 12
            // names. The data list is empty when the file is absent, unreadable or has no waveform
            // block, or when the type is neither 0 nor 7; in those cases each missing data entry
            // is written as the placeholder text, while a missing name in leadNames[i] still
            // throws.
            for (int i = 0; i < ecgLead; i++)
            {
                // Each lead gets an entry with the same element names as the head. The wrapper
                // therefore ends with ecgLead+1 sibling entries, the head first.
                XmlElement newChild = ownerDocument.CreateElement(GetString(11808));
                XmlElement xmlElement = ownerDocument.CreateElement(GetString(11924));
                XmlElement leadNameElement = ownerDocument.CreateElement(GetString(10090));
                XmlElement xmlElement3 = ownerDocument.CreateElement(GetString(3724));
                XmlElement xmlElement4 = ownerDocument.CreateElement(GetString(12072));
                XmlElement xmlElement5 = ownerDocument.CreateElement(GetString(12088));
                XmlElement samplesElement = ownerDocument.CreateElement(GetString(12102));
                // Lead i is paired with name i, so the order of the name list has to match the
                // order in which EcgWaveFormsData extracts the leads.
                leadNameElement.SetAttribute(GetString(10090), leadNames[i]);
                leadNameElement.SetAttribute(GetString(10116), GetString(12118));
                leadNameElement.SetAttribute(GetString(10188), GetString(12166));
                xmlElement3.SetAttributeNode(GetNameSpaceAttribute(ownerDocument, GetString(12176), GetString(3992)));
                // The two fixed children under the value element carry the same values for every
                // lead, with the same unit attribute from id 10666.
                xmlElement4.SetAttribute(GetString(3724), GetString(838));
                xmlElement4.SetAttribute(GetString(10666), GetString(8192));
                xmlElement5.SetAttribute(GetString(3724), GetString(5318));
                xmlElement5.SetAttribute(GetString(10666), GetString(8192));
                // All samples of one lead go into a single text node, as the values joined by the
                // separator that EcgWaveFormsData appends after each sample.
                XmlText samplesText = ownerDocument.CreateTextNode(i < waveformData.Count ? waveformData[i] : GetString(13582));
                samplesElement.AppendChild(samplesText);
                xmlElement3.AppendChild(xmlElement4);
                xmlElement3.AppendChild(xmlElement5);
                xmlElement3.AppendChild(samplesElement);
                xmlElement.AppendChild(leadNameElement);
                xmlElement.AppendChild(xmlElement3);
                newChild.AppendChild(xmlElement);
                element.AppendChild(newChild);
            }
        }

        /// <summary>
        /// 将报告数据诊断栏输出到HL7模板
        /// </summary>
        /// <param name="element">HL7模板数据</param>
        /// <param name="report">报告数据</param>
        public static void UpdateHL7DiagnosisInfo(XmlElement element, ReportContent report)
        {
            // Every element is created from the template's document so the block can be appended
            // under element without import.
            var xmlDoc = element.OwnerDocument;
            XmlElement xmlElement = xmlDoc.CreateElement(GetString(12196));
            XmlElement newChild = xmlDoc.CreateElement(GetString(12226));
            // The first child carries the check time. The output order is this time element, then
            // the measurement entries, then the conclusion block.
            newChild.SetAttribute(GetString(3724), report.baseInfo.checkTime);
            xmlElement.AppendChild(newChild);
            UpdateHL7SignsInfo(xmlElement, report);
            UpdateHL7AdviceInfo(xmlElement, report);
            // The block is attached only after both helpers have appended into it.
            element.AppendChild(xmlElement);
        }

        /// <summary>
        /// 将报告数据分析测量栏输出到HL7模板
        /// </summary>
        /// <param name="element">HL7模板数据</param>
        /// <param name="report">报告数据</param>
        public static void UpdateHL7SignsInfo(XmlElement element, ReportContent report)
        {
            List<string> signNames = new List<string>();
            List<string> signValues = new List<string>();
            List<string> signUnits = new List<string>();
            var xmlDoc = element.OwnerDocument;
            // EcgSigns appends ten entries to each of the three lists, in matching order. The loop
            // counts names and reads the other two lists at the same position, so all three must
            // stay the same length.
            EcgSigns(report, signNames, signValues, signUnits);
            int signIndex = 0;
            while (signIndex < signNames.Count)
            {
                XmlElement xmlElement = xmlDoc.CreateElement(GetString(11808));
                XmlElement xmlElement2 = xmlDoc.CreateElement(GetString(12254));
                XmlElement signNameElement = xmlDoc.CreateElement(GetString(10090));
                XmlElement signValueElement = xmlDoc.CreateElement(GetString(3724));
                // The measurement name goes into the code attribute. The system attributes from
                // ids 12118 and 12166 are the same for every measurement.
                signNameElement.SetAttribute(GetString(10090), signNames[signIndex]);
                signNameElement.SetAttribute(GetString(10116), GetString(12118));
                signNameElement.SetAttribute(GetString(10188), GetString(12166));
                // The namespaced type attribute is set first. The value then goes into the
                // attribute from id 3724 and the unit into the one from id 10666.
                signValueElement.SetAttributeNode(GetNameSpaceAttribute(xmlDoc, GetString(12278), GetString(3992)));
                signValueElement.SetAttribute(GetString(3724), signValues[signIndex]);
                signValueElement.SetAttribute(GetString(10666), signUnits[signIndex]);
                xmlElement2.AppendChild(signNameElement);
                xmlElement2.AppendChild(signValueElement);
                xmlElement.AppendChild(xmlElement2);
                element.AppendChild(xmlElement);
                signIndex++;
            }
        }

        /// <summary>
        /// 将报告数据诊断结论输出到HL7模板
        /// </summary>
        /// <param name="element">HL7模板数据</param>
        /// <param name="report">报告数据</param>
        public static void UpdateHL7AdviceInfo(XmlElement element, ReportContent report)
        {
            var xmlDoc = element.OwnerDocument;
            // A null diagnosis is treated as empty text so that Trim and Split can run.
            var dognosis = report.diagnosisInfo.diagnosis;
            if (dognosis == null)
                dognosis = "";
            // After trimming, every occurrence of the string from id 6568 is replaced by the one
            // from id 3886, and the text is then split at '\n'. Split always returns at least one
            // item, so an empty or null diagnosis still gives one line entry with empty text.
            string[] diagnosisLines = dognosis.Trim().Replace(GetString(6568), GetString(3886)).Split('\n');
            // One header entry holds a fixed code and then one nested entry per line, all inside
            // the same inner element.
            XmlElement xmlElement = xmlDoc.CreateElement(GetString(11808));
            XmlElement xmlElement2 = xmlDoc.CreateElement(GetString(12254));
            XmlElement xmlElement3 = xmlDoc.CreateElement(GetString(10090));
            xmlElement3.SetAttribute(GetString(10090), GetString(12286));
            xmlElement3.SetAttribute(GetString(10116), GetString(12118));
            xmlElement2.AppendChild(xmlElement3);
            for (int i = 0; i < diagnosisLines.Length; i++)
            {
                XmlElement xmlElement4 = xmlDoc.CreateElement(GetString(11808));
                XmlElement xmlElement5 = xmlDoc.CreateElement(GetString(12254));
                XmlElement xmlElement6 = xmlDoc.CreateElement(GetString(10090));
                XmlElement lineElement = xmlDoc.CreateElement(GetString(3724));
                // Every line entry uses the same fixed code from id 12334; lines are told apart
                // only by their order.
                xmlElement6.SetAttribute(GetString(10090), GetString(12334));
                xmlElement6.SetAttribute(GetString(10116), GetString(12118));
                lineElement.SetAttributeNode(GetNameSpaceAttribute(xmlDoc, GetString(12402), GetString(3992)));
                // The line is added as a text node, so XML special characters in it are escaped
                // when the document is written.
                XmlText lineText = xmlDoc.CreateTextNode(diagnosisLines[i]);
                lineElement.AppendChild(lineText);
                xmlElement5.AppendChild(xmlElement6);
                xmlElement5.AppendChild(lineElement);
                xmlElement4.AppendChild(xmlElement5);
                xmlElement2.AppendChild(xmlElement4);
            }
            xmlElement.AppendChild(xmlElement2);
            element.AppendChild(xmlElement);
        }

        /// <summary>
        /// 将平局心拍波形数据输出到hl7模板
        /// </summary>
        /// <param name="element">hl7模板数据</param>
        /// <param name="report">报告数据</param>
        public static void updateHL7AverageTemplate(XmlElement element, ReportContent report, string filePath)
        {
            var document = element.OwnerDocument;
            // Builds the average beat block. Its children are created as empty elements here and
            // filled by the helpers below.
            XmlElement newChild = document.CreateElement(GetString(12410));
            XmlElement xmlElement = document.CreateElement(GetString(10090));
            XmlElement xmlElement2 = document.CreateElement(GetString(10298));
            XmlElement xmlElement3 = document.CreateElement(GetString(11808));
            XmlElement xmlElement4 = document.CreateElement(GetString(11830));
            // The code element's four attributes are fixed values; none comes from the report.
            xmlElement.SetAttribute(GetString(10090), GetString(12440));
            xmlElement.SetAttribute(GetString(10116), GetString(11708));
            xmlElement.SetAttribute(GetString(10188), GetString(11754));
            xmlElement.SetAttribute(GetString(10234), GetString(12482));
            newChild.AppendChild(xmlElement);
            // The time children must be appended before the block is attached, which the next line
            // does.
            UpdateHL7AverageTemplateET(xmlElement2, report);
            newChild.AppendChild(xmlElement2);
            UpdateHL7AverageTemplateData(xmlElement3, report, filePath);
            // The PQRST block is filled before the data block is attached, but the append order
            // below still fixes the output as code, times, data, PQRST.
            updateHL7PQRSTWaveInfo(xmlElement4);
            newChild.AppendChild(xmlElement3);
            newChild.AppendChild(xmlElement4);
            element.AppendChild(newChild);
        }

        /// <summary>
        /// 将平局心拍测试时间输出到hl7模板
        /// </summary>
        /// <param name="element">hl7模板数据</param>
        /// <param name="report">报告数据</param>
        public static void UpdateHL7AverageTemplateET(XmlElement element, ReportContent report)
        {
            var document = element.OwnerDocument;
            XmlElement xmlElement = document.CreateElement(GetString(11876));
            XmlElement xmlElement2 = document.CreateElement(GetString(11886));
            // Both time children get the same check time and are told apart only by the attribute
            // from id 12544.
            xmlElement.SetAttribute(GetString(3724), report.baseInfo.checkTime);
            xmlElement.SetAttribute(GetString(12544), GetString(12566));
            xmlElement2.SetAttribute(GetString(3724), report.baseInfo.checkTime);
            xmlElement2.SetAttribute(GetString(12544), GetString(12578));
            element.AppendChild(xmlElement);
            element.AppendChild(xmlElement2);
        }

        /// <summary>
        /// 将平局心拍数据输出到hl7模板
        /// </summary>
        /// <param name="element">hl7模板数据</param>
        /// <param name="report">报告数据</param>
        public static void UpdateHL7AverageTemplateData(XmlElement element, ReportContent report, string filePath)
        {
            // These initial lists are replaced by the results of the two helper calls below.
            List<string> averageData = new List<string>();
            List<string> leadNames = new List<string>();
            int ecgLead = report.baseInfo.ecgLead;
            leadNames = EcgLeadName(ecgLead);
            averageData = EcgAverageTemplateData(report, filePath);
            var document = element.OwnerDocument;
            XmlElement xmlElement = document.CreateElement(GetString(11898));
            // The head entry is appended to the wrapper first, so it comes before the ecgLead
            // per-lead entries.
            updateHL7AverageTemplateDataHead(xmlElement);
            // As above, both lists must have at least ecgLead entries. The average data list only
            // gets placeholder entries and the skipped leads, so it can easily be shorter than the
            // lead count; each missing entry is written as the placeholder text.
            for (int i = 0; i < ecgLead; i++)
            {
                XmlElement newChild = document.CreateElement(GetString(11808));
                XmlElement xmlElement2 = document.CreateElement(GetString(11924));
                XmlElement leadNameElement = document.CreateElement(GetString(10090));
                XmlElement xmlElement4 = document.CreateElement(GetString(3724));
                XmlElement xmlElement5 = document.CreateElement(GetString(12072));
                XmlElement xmlElement6 = document.CreateElement(GetString(12088));
                XmlElement samplesElement = document.CreateElement(GetString(12102));
                // Lead names come from the same EcgLeadName list as the waveform entries, so lead
                // i has the same name in both blocks.
                leadNameElement.SetAttribute(GetString(10090), leadNames[i]);
                leadNameElement.SetAttribute(GetString(10116), GetString(12118));
                leadNameElement.SetAttribute(GetString(10188), GetString(12166));
                xmlElement4.SetAttributeNode(GetNameSpaceAttribute(document, GetString(12176), GetString(3992)));
                xmlElement5.SetAttribute(GetString(3724), GetString(838));
                xmlElement5.SetAttribute(GetString(10666), GetString(8192));
                xmlElement6.SetAttribute(GetString(3724), GetString(5318));
                xmlElement6.SetAttribute(GetString(10666), GetString(8192));
                XmlText samplesText = document.CreateTextNode(i < averageData.Count ? averageData[i] : GetString(13582));
                samplesElement.AppendChild(samplesText);
                xmlElement4.AppendChild(xmlElement5);
                xmlElement4.AppendChild(xmlElement6);
                xmlElement4.AppendChild(samplesElement);
                xmlElement2.AppendChild(leadNameElement);
                xmlElement2.AppendChild(xmlElement4);
                newChild.AppendChild(xmlElement2);
                xmlElement.AppendChild(newChild);
            }
            element.AppendChild(xmlElement);
        }

        /// <summary>
        /// 将平局心拍数据头输出到hl7模板
        /// </summary>
        /// <param name="element">hl7模板数据</param>
        public static void updateHL7AverageTemplateDataHead(XmlElement element)
        {
            // Builds the same entry shape as UpdateHL7WaveformsHeadInfo, but with fixed values
            // only and nothing from the report.
            var ownerDocument = element.OwnerDocument;
            XmlElement xmlElement = ownerDocument.CreateElement(GetString(11808));
            XmlElement xmlElement2 = ownerDocument.CreateElement(GetString(11924));
            XmlElement xmlElement3 = ownerDocument.CreateElement(GetString(10090));
            XmlElement xmlElement4 = ownerDocument.CreateElement(GetString(3724));
            XmlElement xmlElement5 = ownerDocument.CreateElement(GetString(11944));
            XmlElement xmlElement6 = ownerDocument.CreateElement(GetString(11956));
            xmlElement3.SetAttribute(GetString(10090), GetString(12592));
            xmlElement3.SetAttribute(GetString(10116), GetString(11708));
            xmlElement3.SetAttribute(GetString(10188), GetString(11754));
            xmlElement3.SetAttribute(GetString(10234), GetString(12622));
            // As elsewhere, the value element gets a namespaced type attribute.
            xmlElement4.SetAttributeNode(GetNameSpaceAttribute(ownerDocument, GetString(12652), GetString(3992)));
            // Both value children use the unit attribute from id 1510, the same unit used in the
            // waveform head.
            xmlElement5.SetAttribute(GetString(3724), GetString(12672));
            xmlElement5.SetAttribute(GetString(10666), GetString(1510));
            xmlElement6.SetAttribute(GetString(3724), GetString(12686));
            xmlElement6.SetAttribute(GetString(10666), GetString(1510));
            xmlElement4.AppendChild(xmlElement5);
            xmlElement4.AppendChild(xmlElement6);
            xmlElement2.AppendChild(xmlElement3);
            xmlElement2.AppendChild(xmlElement4);
            xmlElement.AppendChild(xmlElement2);
            element.AppendChild(xmlElement);
        }

        /// <summary>
        /// 将报告数据PQRST波形数据输出到HL7模板
        /// </summary>
        /// <param name="element">HL7模板数据</param>
        public static void updateHL7PQRSTWaveInfo(XmlElement element)
        {
            List<string> waveNames = new List<string>();
            List<string> lowList = new List<string>();
            List<string> highList = new List<string>();
            // Three wave names, one entry each. The third name is handled apart from the others
            // below.
            waveNames.Add(GetString(12700));
            waveNames.Add(GetString(12740));
            waveNames.Add(GetString(12784));
            // The low and high lists are filled here, by position matching waveNames. Any position
            // a list does not reach gets the fallback value.
            ecgPQRSTWaveData(lowList, highList);
            var xmlDoc = element.OwnerDocument;
            XmlElement xmlElement = xmlDoc.CreateElement(GetString(12196));
            int waveIndex = 0;
            while (waveIndex < waveNames.Count)
            {
                XmlElement xmlElement2 = xmlDoc.CreateElement(GetString(11808));
                XmlElement xmlElement3 = xmlDoc.CreateElement(GetString(12254));
                XmlElement xmlElement4 = xmlDoc.CreateElement(GetString(10090));
                XmlElement waveNameElement = xmlDoc.CreateElement(GetString(3724));
                XmlElement xmlElement6 = xmlDoc.CreateElement(GetString(12824));
                XmlElement xmlElement7 = xmlDoc.CreateElement(GetString(12842));
                XmlElement xmlElement8 = xmlDoc.CreateElement(GetString(10090));
                XmlElement xmlElement9 = xmlDoc.CreateElement(GetString(11808));
                XmlElement xmlElement10 = xmlDoc.CreateElement(GetString(12872));
                XmlElement xmlElement11 = xmlDoc.CreateElement(GetString(10090));
                XmlElement xmlElement12 = xmlDoc.CreateElement(GetString(3724));
                XmlElement lowElement = xmlDoc.CreateElement(GetString(11876));
                XmlElement highElement = xmlDoc.CreateElement(GetString(11886));
                // The code element's attributes are the same fixed values for each wave.
                xmlElement4.SetAttribute(GetString(10090), GetString(12892));
                xmlElement4.SetAttribute(GetString(10116), GetString(12118));
                xmlElement4.SetAttribute(GetString(10188), GetString(12166));
                waveNameElement.SetAttributeNode(GetNameSpaceAttribute(xmlDoc, GetString(12920), GetString(3992)));
                // The wave name goes onto the namespaced value element as its code attribute, not
                // as text.
                waveNameElement.SetAttribute(GetString(10090), waveNames[waveIndex]);
                waveNameElement.SetAttribute(GetString(10116), GetString(12118));
                xmlElement8.SetAttribute(GetString(10090), GetString(12928));
                xmlElement8.SetAttribute(GetString(10116), GetString(11708));
                xmlElement11.SetAttribute(GetString(10090), GetString(12592));
                xmlElement11.SetAttribute(GetString(10116), GetString(11708));
                xmlElement12.SetAttributeNode(GetNameSpaceAttribute(xmlDoc, GetString(12942), GetString(3992)));
                // The third wave name gets no low element, only a high one. The first two get
                // both, low first.
                if (waveNames[waveIndex] != GetString(12784))
                {
                    // (waveIndex+1) > Count means there is no value for this wave, so the fixed
                    // fallback is written in its place.
                    if ((waveIndex + 1) > lowList.Count)
                    {
                        lowElement.SetAttribute(GetString(3724), GetString(838));
                    }
                    else
                    {
                        lowElement.SetAttribute(GetString(3724), lowList[waveIndex]);
                    }
                    // Low and high values carry the same unit from id 1544.
                    lowElement.SetAttribute(GetString(10666), GetString(1544));
                    xmlElement12.AppendChild(lowElement);
                }
                if ((waveIndex + 1) > highList.Count)
                {
                    highElement.SetAttribute(GetString(3724), GetString(838));
                }
                else
                {
                    highElement.SetAttribute(GetString(3724), highList[waveIndex]);
                }
                highElement.SetAttribute(GetString(10666), GetString(1544));
                xmlElement12.AppendChild(highElement);
                // Assembly runs from the inside out: the low and high pair goes under the value
                // element, then up through the nested wrappers into one entry, and each wave adds
                // one entry to the block.
                xmlElement10.AppendChild(xmlElement11);
                xmlElement10.AppendChild(xmlElement12);
                xmlElement9.AppendChild(xmlElement10);
                xmlElement7.AppendChild(xmlElement8);
                xmlElement7.AppendChild(xmlElement9);
                xmlElement6.AppendChild(xmlElement7);
                xmlElement3.AppendChild(xmlElement4);
                xmlElement3.AppendChild(waveNameElement);
                xmlElement3.AppendChild(xmlElement6);
                xmlElement2.AppendChild(xmlElement3);
                xmlElement.AppendChild(xmlElement2);
                waveIndex++;
            }
            // The block is attached only once, after all three entries are in it.
            element.AppendChild(xmlElement);
        }


        #region 基础数据
        /// <summary>
        /// 获得导联名称集合
        /// </summary>
        /// <param name="lead">导联数</param>
        /// <returns></returns>
        public static List<string> EcgLeadName(int lead)
        {
            // Starts with the twelve base names; the lead count then trims or extends this list.
            List<string> leadNames = new List<string>();
            leadNames.Add(GetString(12958));
            leadNames.Add(GetString(12990));
            leadNames.Add(GetString(13024));
            leadNames.Add(GetString(13060));
            leadNames.Add(GetString(13096));
            leadNames.Add(GetString(13132));
            leadNames.Add(GetString(13168));
            leadNames.Add(GetString(13202));
            leadNames.Add(GetString(13236));
            leadNames.Add(GetString(13270));
            leadNames.Add(GetString(13304));
            leadNames.Add(GetString(13338));
            // For 6 leads, RemoveRange(6, 6) drops positions 6 to 11, so only the first six names
            // remain.
            if (lead == 6)
            {
                leadNames.RemoveRange(6, 6);
            }
            else if (lead == 15)
            {
                // For 15 leads, three extra names are appended after the twelve, giving fifteen.
                leadNames.Add(GetString(13372));
                leadNames.Add(GetString(13408));
                leadNames.Add(GetString(13444));
            }
            else if (lead == 18)
            {
                // For 18 leads, six extra names are appended. The last three match the three added
                // for 15 leads, giving eighteen.
                leadNames.Add(GetString(13480));
                leadNames.Add(GetString(13514));
                leadNames.Add(GetString(13548));
                leadNames.Add(GetString(13372));
                leadNames.Add(GetString(13408));
                leadNames.Add(GetString(13444));
            }
            // Any other count, 12 included, returns the twelve base names, so callers index
            // leadNames by lead number and need ecgLead within the list's length.
            return leadNames;
        }

        /// <summary>
        /// 获得心电波形数据
        /// </summary>
        /// <param name="report">电文数据编号</param>
        /// <returns></returns>
        public static List<string> EcgWaveFormsData(ReportContent report, string filePath)
        {
            // The lead count, the type and the rhythm index together decide how the sample block
            // is split.
            int ecgLead = report.baseInfo.ecgLead;
            int ecgTypeVal = report.baseInfo.ecgTypeVal;
            int rhyIndex = report.baseInfo.rhyIndex;
            List<string> leadWaveforms = new List<string>();
            // A null or empty path, or a missing file, returns an empty list, and the callers then
            // write the placeholder text for every lead.
            if (!string.IsNullOrEmpty(filePath) && File.Exists(filePath))
            {
                byte[] fileBytes;
                // The whole file is loaded into memory in one read before the block is located.
                using (FileStream fileStream = new FileStream(filePath, FileMode.Open))
                {
                    fileBytes = new byte[fileStream.Length];
                    fileStream.Read(fileBytes, 0, (int)fileStream.Length);
                    fileStream.Close();
                }
                if (fileBytes != null)
                {
                    // GetOpt pulls the block keyed by ECG_NO_WAVEFORM_DATA out of the file. When
                    // it returns null the list stays empty.
                    byte[] opt = TORTEFENParseUtils.GetOpt(TORTEFENConfig.ECG_NO_WAVEFORM_DATA, fileBytes);
                    if (opt != null)
                    {
                        // Samples are 16-bit, two bytes each. For type 0 the count is shared by
                        // ecgLead+1 channels: a 26000-byte block with 12 leads gives 13000 values
                        // and 1000 samples per lead. For other types the whole block is one lead.
                        int shortCount = opt.Length / 2;
                        int samplesPerLead = (ecgTypeVal == 0) ? (shortCount / (ecgLead + 1)) : shortCount;
                        if (ecgTypeVal == 0)
                        {
                            for (int i = 0; i < ecgLead; i++)
                            {
                                var stringBuilder = new System.Text.StringBuilder();
                                for (int j = 0; j < samplesPerLead; j++)
                                {
                                    // Type 0 samples are interleaved in frames of ecgLead+1
                                    // values. The byte offset equals 2*(j*(ecgLead+1)+i): with 12
                                    // leads, lead 2 sample 5 starts at byte 134, which is value
                                    // 67, or 5*13+2. Each value is followed by the separator from
                                    // id 1538.
                                    stringBuilder.Append(string.Concat(ByteUtils.ByteToShort(opt, j * ecgLead * 2 + (i + j) * 2), GetString(1538)));
                                }
                                leadWaveforms.Add(stringBuilder.ToString());
                            }
                        }
                        else if (ecgTypeVal == 7)
                        {
                            // Type 7 gives one entry per lead, but only the lead at rhyIndex holds
                            // data. Every other lead gets the placeholder text from id 13582.
                            for (int k = 0; k < ecgLead; k++)
                            {
                                var stringBuilder2 = new System.Text.StringBuilder();
                                if (rhyIndex != k)
                                {
                                    stringBuilder2.Append(GetString(13582));
                                }
                                else
                                {
                                    for (int j = 0; j < samplesPerLead; j++)
                                    {
                                        // The rhythm lead reads the block from its start as
                                        // consecutive values, without interleaving.
                                        stringBuilder2.Append(string.Concat(ByteUtils.ByteToShort(opt, j * 2), GetString(1538)));
                                    }
                                }
                                leadWaveforms.Add(stringBuilder2.ToString());
                            }
                        }
                    }
                }
            }
            // Types other than 0 and 7 return an empty list.
            return leadWaveforms;
        }

        /// <summary>
        /// 获得心电信息
        /// </summary>
        /// <param name="report">电文数据</param>
        /// <param name="nameList">名称</param>
        /// <param name="dataList">数据</param>
        /// <param name="unitList">单位</param>
        public static void EcgSigns(ReportContent report, List<string> nameList, List<string> dataList, List<string> unitList)
        {
            // Ten measurement names, paired by position with the ten units below and the ten
            // values added at the end.
            string[] signNames = new string[]
            {
                GetString(13616),
                GetString(13656),
                GetString(13696),
                GetString(13738),
                GetString(13778),
                GetString(13820),
                GetString(13866),
                GetString(13916),
                GetString(13962),
                GetString(13996)
            };
            // Several measurements share a unit id, so the units repeat in groups.
            string[] signUnits = new string[]
            {
                GetString(1552),
                GetString(1544),
                GetString(1544),
                GetString(1544),
                GetString(1544),
                GetString(14030),
                GetString(14030),
                GetString(14030),
                GetString(2320),
                GetString(2320)
            };
            // Appends to the caller's lists without clearing them, so callers pass new empty
            // lists, as UpdateHL7SignsInfo does.
            for (int i = 0; i < signNames.Length; i++)
            {
                nameList.Add(signNames[i]);
                unitList.Add(signUnits[i]);
            }
            // Values are added in the same order as the names. Heart rate and the four intervals
            // pass false, the three axes pass true, and the last two pass 3 along with true.
            dataList.Add(CommonFuns.GetTextForMeasureValue(report.diagnosisInfo.hr, false));
            dataList.Add(CommonFuns.GetTextForMeasureValue(report.diagnosisInfo.pr, false));
            dataList.Add(CommonFuns.GetTextForMeasureValue(report.diagnosisInfo.qrs, false));
            dataList.Add(CommonFuns.GetTextForMeasureValue(report.diagnosisInfo.qt, false));
            dataList.Add(CommonFuns.GetTextForMeasureValue(report.diagnosisInfo.qtc, false));
            dataList.Add(CommonFuns.GetTextForMeasureValue(report.diagnosisInfo.pAxis, true));
            dataList.Add(CommonFuns.GetTextForMeasureValue(report.diagnosisInfo.qrsAxis, true));
            dataList.Add(CommonFuns.GetTextForMeasureValue(report.diagnosisInfo.tAxis, true));
            dataList.Add(CommonFuns.GetTextForMeasureValue(report.diagnosisInfo.rv5, 3, true));
            dataList.Add(CommonFuns.GetTextForMeasureValue(report.diagnosisInfo.sv1, 3, true));
        }

        /// <summary>
        /// 获得心电平均心拍波形数据
        /// </summary>
        /// <param name="report">电文数据编号</param>
        /// <returns></returns>
        public static List<string> EcgAverageTemplateData(ReportContent report, string filePath)
        {
            // Reads the same three report values as EcgWaveFormsData and returns one text per
            // lead, or fewer.
            int ecgLead = report.baseInfo.ecgLead;
            int ecgTypeVal = report.baseInfo.ecgTypeVal;
            int rhyIndex = report.baseInfo.rhyIndex;
            List<string> averageData = new List<string>();
            List<short> samples = new List<short>();
            // A missing path or file returns an empty list, and the caller writes the placeholder
            // for every lead.
            if (!string.IsNullOrEmpty(filePath) && File.Exists(filePath))
            {
                byte[] fileBytes;
                using (FileStream fileStream = new FileStream(filePath, FileMode.Open))
                {
                    fileBytes = new byte[fileStream.Length];
                    fileStream.Read(fileBytes, 0, (int)fileStream.Length);
                    fileStream.Close();
                }
                if (fileBytes != null)
                {
                    // Uses the same waveform block as EcgWaveFormsData, found through the same
                    // key.
                    byte[] opt = TORTEFENParseUtils.GetOpt(TORTEFENConfig.ECG_NO_WAVEFORM_DATA, fileBytes);
                    if (opt != null)
                    {
                        int shortCount = opt.Length / 2;
                        // The samples-per-lead split is the same as in EcgWaveFormsData.
                        int samplesPerLead = (ecgTypeVal == 0) ? (shortCount / (ecgLead + 1)) : shortCount;
                        if (ecgTypeVal == 0)
                        {
                            // For type 0 the samples of all leads build up in one shared list that
                            // is never cleared. One placeholder is added per lead whenever the
                            // processing step returns false.
                            for (int i = 0; i < ecgLead; i++)
                            {
                                for (int j = 0; j < samplesPerLead; j++)
                                {
                                    samples.Add(ByteUtils.ByteToShort(opt, j * ecgLead * 2 + (i + j) * 2));
                                }
                                if (!ecgAverageTemplateDataProcess())
                                {
                                    averageData.Add(GetString(13582));
                                }
                            }
                        }
                        else if (ecgTypeVal == 7)
                        {
                            // For type 7, each lead except rhyIndex gets a placeholder and the
                            // rhythm lead adds nothing. With rhyIndex in range the list holds
                            // ecgLead-1 entries, and the caller fills the last position with the
                            // same placeholder.
                            int k = 0;
                            while (k < ecgLead)
                            {
                                if (rhyIndex != k)
                                {
                                    averageData.Add(GetString(13582));
                                }
                                else
                                {
                                    ecgAverageTemplateDataProcess();
                                }
                                k++;
                            }
                        }
                    }
                }
            }
            return averageData;
        }

        /// <summary>
        /// 将报告数据全导连（十二导联）波形数据处理
        /// </summary>
        public static bool ecgAverageTemplateDataProcess()
        {
            return false;
        }

        /// <summary>
        /// 获得心电PQRST波形数据
        /// </summary>
        public static void ecgPQRSTWaveData(List<string> lowList, List<string> highList)
        {
        }
        #endregion

        #region 创建HL7文件
        /// <summary>
        /// 将报告数据作者栏输出到HL7模板
        /// </summary>
        /// <param name="element">HL7模板数据</param>
        /// <param name="report">报告数据</param>
        public static void UpdateHL7AuthorInfo(XmlElement element, ReportContent report)
        {
            // Dispatches on the element's name; any other name leaves the element unchanged.
            string name = element.Name;
            if (name == GetString(14040))
            {
                // The attribute named by id 3992, the same id passed as the type name to
                // GetNameSpaceAttribute, is removed before the element is filled.
                element.RemoveAttribute(GetString(3992));
                UpdateHL7DeviceInfo(element, report);
            }
            else if (name == GetString(14092))
            {
                element.RemoveAttribute(GetString(3992));
                UpdateHL7OrganizationInfo(element);
            }
        }

        /// <summary>
        /// 将报告设备栏输出到HL7模板
        /// </summary>
        /// <param name="element">HL7模板数据</param>
        /// <param name="report">报告数据</param>
        public static void UpdateHL7DeviceInfo(XmlElement element, ReportContent report)
        {
            // Walks the device element's children, keeping two kinds and removing every other
            // child.
            XmlNode node = element.FirstChild;
            XmlNode oldChild = null;
            XmlDocument xmlDoc = element.OwnerDocument;
            XmlText text = null;
            while (node != null)
            {
                string name = node.Name;
                if (name == GetString(14144))
                {
                    XmlElement deviceIdElement = (XmlElement)node;
                    // The device id is appended as a new text node, so any text already in the
                    // element stays in front of it.
                    text = xmlDoc.CreateTextNode(report.baseInfo.deviceId);
                    deviceIdElement.AppendChild(text);
                    // The same three attributes are stripped from both kept children once they
                    // hold report text.
                    deviceIdElement.RemoveAttribute(GetString(14190));
                    deviceIdElement.RemoveAttribute(GetString(14216));
                    deviceIdElement.RemoveAttribute(GetString(14248));
                    node = node.NextSibling;
                }
                else if (name == GetString(14298))
                {
                    XmlElement versionElement = (XmlElement)node;
                    text = xmlDoc.CreateTextNode(report.baseInfo.version);
                    versionElement.AppendChild(text);
                    versionElement.RemoveAttribute(GetString(14190));
                    versionElement.RemoveAttribute(GetString(14216));
                    versionElement.RemoveAttribute(GetString(14248));
                    node = node.NextSibling;
                }
                else
                {
                    // The next sibling is captured before removal, as in
                    // UpdateHL7DataEffectiveTime, so the walk goes on past the removed node.
                    oldChild = node;
                    node = node.NextSibling;
                    element.RemoveChild(oldChild);
                }
            }
            // After pruning, one new child is appended with an empty text node. Because the
            // element has a child, it is written with separate start and end tags instead of as a
            // self-closing tag.
            XmlElement xmlElement = xmlDoc.CreateElement(GetString(14326));
            text = xmlDoc.CreateTextNode(string.Empty);
            xmlElement.AppendChild(text);
            element.AppendChild(xmlElement);
        }

        /// <summary>
        /// 将报告组织栏输出到HL7模板
        /// </summary>
        /// <param name="element">HL7模板数据</param>
        public static void UpdateHL7OrganizationInfo(XmlElement element)
        {
            XmlNode oldChild = null;
            XmlNode xmlNode = element.FirstChild;
            XmlText text = null;
            XmlDocument xmlDoc = element.OwnerDocument;
            while (xmlNode != null)
            {
                // Only children named by id 3750 are kept, and each gets the fixed text from id
                // 14354 appended. All other children are removed.
                if (xmlNode.Name == GetString(3750))
                {
                    text = xmlDoc.CreateTextNode(GetString(14354));
                    xmlNode.AppendChild(text);
                    xmlNode = xmlNode.NextSibling;
                }
                else
                {
                    oldChild = xmlNode;
                    xmlNode = xmlNode.NextSibling;
                    element.RemoveChild(oldChild);
                }
            }
        }
        #endregion

        #region 创建HL7过滤设置
        /// <summary>
        /// 将报告数据筛选器栏输出到HL7模板
        /// </summary>
        /// <param name="element">HL7模板数据</param>
        /// <param name="report">报告数据</param>
        public static void UpdateHL7Filter(XmlNode element, ReportContent report)
        {
            string name = element.Name;
            // The element must have a parent and a grandparent; with no parent,
            // ParentNode.ParentNode throws NullReferenceException before anything is changed.
            XmlNode parentNode = element.ParentNode.ParentNode;
            XmlNode oldNode = element.ParentNode;
            // Four parallel arrays, where position i describes filter entry i. In array3 and
            // array4 the first two positions share an id, so the first two entries carry the same
            // inner code.
            string[] array = new string[3]
            {
                GetString(14448),
                GetString(14524),
                GetString(14602)
            };
            string[] array2 = new string[3]
            {
                GetString(14672),
                GetString(14706),
                GetString(14742)
            };
            string[] array3 = new string[3]
            {
                GetString(14770),
                GetString(14770),
                GetString(14852)
            };
            string[] array4 = new string[3]
            {
                GetString(14932),
                GetString(14932),
                GetString(14968)
            };
            // An element with this name is skipped, after the arrays are built but before the
            // document is touched.
            if (name == GetString(10090))
            {
                return;
            }
            // The three filter values are written with ToString and no formatting, in the same
            // order as the arrays.
            string[] filterValues = new string[3]
            {
                report.filterInfo.myoelectricity.ToString(),
                report.filterInfo.baseline.ToString(),
                report.filterInfo.frequency.ToString()
            };
            XmlDocument xmlDoc = element.OwnerDocument;
            // The loop covers positions 0 and 1 only. Position 2 is built after the loop because
            // it takes the element's place instead of being inserted.
            for (int i = 0; i < array.Length - 1; i++)
            {
                XmlElement entryElement = xmlDoc.CreateElement(GetString(10774));
                XmlElement xmlElement2 = xmlDoc.CreateElement(GetString(10774));
                XmlElement xmlElement3 = xmlDoc.CreateElement(GetString(10090));
                XmlElement xmlElement4 = xmlDoc.CreateElement(GetString(11808));
                XmlElement xmlElement5 = xmlDoc.CreateElement(GetString(10774));
                XmlElement xmlElement6 = xmlDoc.CreateElement(GetString(10090));
                XmlElement valueElement = xmlDoc.CreateElement(GetString(3724));
                xmlElement3.SetAttribute(GetString(10090), array[i]);
                xmlElement3.SetAttribute(GetString(10116), GetString(12118));
                xmlElement3.SetAttribute(GetString(10188), GetString(12166));
                xmlElement3.SetAttribute(GetString(10234), array2[i]);
                xmlElement6.SetAttribute(GetString(10090), array3[i]);
                xmlElement6.SetAttribute(GetString(10116), GetString(12118));
                xmlElement6.SetAttribute(GetString(10188), GetString(12166));
                xmlElement6.SetAttribute(GetString(10234), array4[i]);
                // Each value element gets the namespaced type attribute, the filter value, and the
                // unit from id 6592.
                valueElement.SetAttributeNode(GetNameSpaceAttribute(xmlDoc, GetString(12278), GetString(3992)));
                valueElement.SetAttribute(GetString(3724), filterValues[i]);
                valueElement.SetAttribute(GetString(10666), GetString(6592));
                xmlElement5.AppendChild(xmlElement6);
                xmlElement5.AppendChild(valueElement);
                xmlElement4.AppendChild(xmlElement5);
                xmlElement2.AppendChild(xmlElement3);
                xmlElement2.AppendChild(xmlElement4);
                entryElement.AppendChild(xmlElement2);
                // Each entry is inserted into the grandparent just before the element's parent, so
                // the two new entries come before it in that order.
                parentNode.InsertBefore(entryElement, oldNode);
            }
            // The third entry is built without the outer wrapper the loop entries have, because it
            // goes inside the existing parent rather than beside it.
            XmlElement element2 = xmlDoc.CreateElement(GetString(10090));
            XmlElement xmlElement8 = xmlDoc.CreateElement(GetString(11808));
            XmlElement xmlElement9 = xmlDoc.CreateElement(GetString(10774));
            XmlElement xmlElement10 = xmlDoc.CreateElement(GetString(10090));
            XmlElement lastValueElement = xmlDoc.CreateElement(GetString(3724));
            element2.SetAttribute(GetString(10090), array[2]);
            element2.SetAttribute(GetString(10116), GetString(12118));
            element2.SetAttribute(GetString(10188), GetString(12166));
            element2.SetAttribute(GetString(10234), array2[2]);
            xmlElement10.SetAttribute(GetString(10090), array3[2]);
            xmlElement10.SetAttribute(GetString(10116), GetString(12118));
            xmlElement10.SetAttribute(GetString(10188), GetString(12166));
            xmlElement10.SetAttribute(GetString(10234), array4[2]);
            lastValueElement.SetAttributeNode(GetNameSpaceAttribute(xmlDoc, GetString(12278), GetString(3992)));
            lastValueElement.SetAttribute(GetString(3724), filterValues[2]);
            lastValueElement.SetAttribute(GetString(10666), GetString(6592));
            xmlElement9.AppendChild(xmlElement10);
            xmlElement9.AppendChild(lastValueElement);
            xmlElement8.AppendChild(xmlElement9);
            // This entry has one 10774 level fewer than the loop entries. The existing parent
            // supplies that level.
            XmlElement lastEntryElement = xmlDoc.CreateElement(GetString(10774));
            lastEntryElement.AppendChild(element2);
            lastEntryElement.AppendChild(xmlElement8);
            // ReplaceChild detaches element from its parent. After this call the element passed in
            // is no longer part of the document.
            oldNode.ReplaceChild(lastEntryElement, element);
        }

        /// <summary>
        /// 获取系统标签的命名空间
        /// </summary>
        /// <param name="xmlDoc">文件</param>
        /// <param name="text">文本</param>
        /// <param name="type">类型</param>
        /// <returns></returns>
        public static XmlAttribute GetNameSpaceAttribute(XmlDocument xmlDoc, string text, string type = "type")
        {
            // CreateAttribute(prefix, localName, namespaceURI): the prefix comes from id 15002,
            // the local name is type, and the namespace URI comes from id 8636. Every call in this
            // class passes the text from id 3992 as type, so the default is not used here.
            XmlAttribute xmlAttribute = xmlDoc.CreateAttribute(GetString(15002), type, GetString(8636));
            // InnerText sets the attribute's value. The attribute belongs to xmlDoc and can only
            // be attached to elements of that same document.
            xmlAttribute.InnerText = text;
            return xmlAttribute;
        }
        #endregion
    }
}
