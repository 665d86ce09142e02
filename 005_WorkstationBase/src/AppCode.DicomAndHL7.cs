/*
 * Builds fo-dicom datasets for an ECG waveform export and loads the MT schema that drives HL7
 * generation. writeEcgOriginalInfo turns a channel's code tables and the report's filter settings
 * into one channel-definition item. writeEcgOriginalData reads a raw ECG file into 16-bit samples,
 * and the two measure writers each produce one annotation item. ExportToHL7 parses the MT schema
 * and the DT vocabulary, stamps the report with its creation time, then passes all of them to
 * GeneralHL7, while SchemaMtParse fills a SchemaMT from schema/schemaMT.xml in one pass over the
 * root's children.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Windows.Forms;
using System.Xml;
using Dicom;
using iTextSharp.text.pdf;
using Fennemex.Common;
using Fennemex.DAL;
using Fennemex.Utilities;

namespace Workstation.Base
{
    /// <summary>
    /// 代码复用方式写入DICOM节点数据
    /// </summary>
    public partial class AppCode
    {
        #region Hl7 data

        /// <summary>
        ///     写入dicom心电原始数据信息
        /// </summary>
        /// <param name="ecgInfo"></param>
        /// <param name="fennemex"></param>
        /// <returns></returns>
        public static DicomDataset writeEcgOriginalInfo(EcgWaveform ecgInfo, ReportContent fennemex)
        {
            // Channel-definition item returned to the caller; the two code datasets built next
            // each become the only item of a nested sequence.
            var subItem = new DicomDataset();
            var codeSeq1 = new DicomDataset();
            codeSeq1.Add<string>(DicomTag.CodeValue, ecgInfo.source.codeValue);
            codeSeq1.Add<string>(DicomTag.CodingSchemeDesignator, ecgInfo.source.codeSchemeDesignator);
            codeSeq1.Add<string>(DicomTag.CodingSchemeVersion, ecgInfo.source.codeSchemeVersion);
            codeSeq1.Add<string>(DicomTag.CodeMeaning, ecgInfo.source.codeMeaning);

            // Units code item for ChannelSensitivityUnitsSequence, filled from sensitivityUnits
            // the same way codeSeq1 is filled from source.
            var codeSeq = new DicomDataset();
            codeSeq.Add<string>(DicomTag.CodeValue, ecgInfo.sensitivityUnits.codeValue);
            codeSeq.Add<string>(DicomTag.CodingSchemeDesignator, ecgInfo.sensitivityUnits.codeSchemeDesignator);
            codeSeq.Add<string>(DicomTag.CodingSchemeVersion, ecgInfo.sensitivityUnits.codeSchemeVersion);
            codeSeq.Add<string>(DicomTag.CodeMeaning, ecgInfo.sensitivityUnits.codeMeaning);

            // Channel status is a fixed string, identical for every channel item this method
            // builds.
            subItem.Add<string>(DicomTag.ChannelStatus, "8326");
            // The three filter tags take the report-wide filter settings as text, so every channel
            // item built from one report carries the same filter values: baseline goes to the low
            // cutoff, myoelectricity to the high cutoff and frequency to the notch.
            subItem.Add<string>(DicomTag.FilterLowFrequency, fennemex.filterInfo.baseline.ToString());
            subItem.Add<string>(DicomTag.FilterHighFrequency, fennemex.filterInfo.myoelectricity.ToString());
            subItem.Add<string>(DicomTag.NotchFilterFrequency, fennemex.filterInfo.frequency.ToString());

            var sequence1 = new DicomSequence(DicomTag.ChannelSourceSequence, codeSeq1);
            subItem.Add(sequence1);

            // The remaining channel attributes are copied as strings from the EcgWaveform without
            // conversion.
            subItem.Add<string>(DicomTag.ChannelSensitivity, ecgInfo.sensitivity);
            var sequence = new DicomSequence(DicomTag.ChannelSensitivityUnitsSequence, codeSeq);
            subItem.Add(sequence);
            subItem.Add<string>(DicomTag.ChannelSensitivityCorrectionFactor, ecgInfo.sensitivityCorrectionFactor);
            subItem.Add<string>(DicomTag.ChannelBaseline, ecgInfo.baseline);
            subItem.Add<string>(DicomTag.ChannelSampleSkew, ecgInfo.sampleSkew);
            subItem.Add<string>(DicomTag.WaveformBitsStored, ecgInfo.bitsStored);
            return subItem;
        }

        /// <summary>
        /// 写入心电原始数据
        /// </summary>
        /// <param name="fennemex"></param>
        /// <param name="filePath"></param>
        /// <returns></returns>
        public static List<ushort> writeEcgOriginalData(ReportContent fennemex, string filePath)
        {
            // delay holds the report's ecgLead value and sets how many samples are kept between
            // dropped ones; type gates decoding, so only ecgTypeVal 0 yields any samples.
            var delay = fennemex.baseInfo.ecgLead;
            var type = fennemex.baseInfo.ecgTypeVal;
            var result = new List<ushort>();
            // An empty path or a missing file yields an empty list rather than an exception.
            if (!string.IsNullOrEmpty(filePath) && File.Exists(filePath))
            {
                var bytes = new byte[0];
                using (FileStream fs = new FileStream(filePath, FileMode.Open))
                {
                    bytes = new byte[fs.Length];
                    fs.Read(bytes, 0, (int) fs.Length);
                    fs.Close();
                }
                if (bytes != null)
                {
                    // Waveform bytes are pulled out of the whole file under the
                    // ECG_NO_WAVEFORM_DATA option; a null result leaves the list empty.
                    var cbytes=TORTEFENParseUtils.GetOpt(TORTEFENConfig.ECG_NO_WAVEFORM_DATA,bytes);
                    if (type == 0 && cbytes != null)
                    {
                        var count = 0;
                        // Steps through the bytes two at a time, one 16-bit sample per step,
                        // converted by ByteUtils.ByteToShort and stored as ushort.
                        for (int i = 0; i < cbytes.Length; i+=2)
                        {
                            count++;
                            // After delay kept samples the next one is skipped and the counter
                            // restarts, so one sample in every delay+1 is dropped. With delay 3
                            // and samples s0 to s7: s0, s1, s2 kept, s3 dropped, s4, s5, s6 kept,
                            // s7 dropped. With delay 0 or less every sample is dropped.
                            if (count>delay)
                            {
                                count = 0;
                            }
                            else
                            {
                                result.Add((ushort)ByteUtils.ByteToShort(cbytes, i));
                            }
                        }
                        
                    }
                }
            }
            // Empty when the path is empty, the file is absent, the type is not 0 or no waveform
            // bytes were found.
            return result;
        }

        /// <summary>
        ///     写入心电诊断数据1
        /// </summary>
        /// <param name="measure"></param>
        /// <returns></returns>
        public static DicomDataset writeEcgMeasure1(EcgMeasure1 measure)
        {
            // Annotation item carrying a numeric measurement: units, concept name, target
            // channels, annotation group and the value itself.
            var subItem = new DicomDataset();

            var unitsCodeSeq = new DicomDataset();
            unitsCodeSeq.Add<string>(DicomTag.CodeValue, measure.measureUnit.codeValue);
            unitsCodeSeq.Add<string>(DicomTag.CodingSchemeDesignator, measure.measureUnit.codeSchemeDesignator);
            unitsCodeSeq.Add<string>(DicomTag.CodingSchemeVersion, measure.measureUnit.codeSchemeVersion);
            unitsCodeSeq.Add<string>(DicomTag.CodeMeaning, measure.measureUnit.codeMeaning);
            // Units and concept name each go in as a sequence holding a single code item.
            var unitsCodeSeqSequence = new DicomSequence(DicomTag.MeasurementUnitsCodeSequence, unitsCodeSeq);

            var codeSeq = new DicomDataset();
            codeSeq.Add<string>(DicomTag.CodeValue, measure.conceptName.codeValue);
            codeSeq.Add<string>(DicomTag.CodingSchemeDesignator, measure.conceptName.codeSchemeDesignator);
            codeSeq.Add<string>(DicomTag.CodingSchemeVersion, measure.conceptName.codeSchemeVersion);
            codeSeq.Add<string>(DicomTag.CodeMeaning, measure.conceptName.codeMeaning);
            var sequence = new DicomSequence(DicomTag.ConceptNameCodeSequence, codeSeq);

            subItem.Add(unitsCodeSeqSequence);
            subItem.Add(sequence); // +ConceptNameCodeSequence
            subItem.Add<ushort>(DicomTag.ReferencedWaveformChannels, measure.referencedWaveformChannels);
            subItem.Add<ushort>(DicomTag.AnnotationGroupNumber, measure.annotationGroupNumber);
            // The numeric value is stored as the text produced by its ToString.
            subItem.Add(DicomTag.NumericValue, measure.numericValue.ToString());

            return subItem;
        }

        /// <summary>
        ///     写入心电诊断数据2
        /// </summary>
        /// <param name="measure"></param>
        /// <returns></returns>
        public static DicomDataset writeEcgMeasure2(EcgMeasure2 measure)
        {
            // Annotation item marking a time range rather than a value: it has no units or numeric
            // value, only the concept name, channels, range type, sample positions and group.
            var subItem = new DicomDataset();
            var codeSeq = new DicomDataset();

            codeSeq.Add<string>(DicomTag.CodeValue, measure.conceptName.codeValue);
            codeSeq.Add<string>(DicomTag.CodingSchemeDesignator, measure.conceptName.codeSchemeDesignator);
            codeSeq.Add<string>(DicomTag.CodingSchemeVersion, measure.conceptName.codeSchemeVersion);
            codeSeq.Add<string>(DicomTag.CodeMeaning, measure.conceptName.codeMeaning);

            var sequence = new DicomSequence(DicomTag.ConceptNameCodeSequence, codeSeq);
            subItem.Add(sequence);
            subItem.Add<ushort>(DicomTag.ReferencedWaveformChannels, measure.referencedWaveformChannels);
            // Range type goes in as the text of its ToString; sample positions are already a
            // string and are copied as given.
            subItem.Add<string>(DicomTag.TemporalRangeType, measure.temporalRangeType.ToString());
            subItem.Add<string>(DicomTag.ReferencedSamplePositions, measure.referencedSamplePositions);
            subItem.Add<ushort>(DicomTag.AnnotationGroupNumber, measure.annotationGroupNumber);

            return subItem;
        }
        #endregion
        #region Main Convert
        /// <summary>
        /// 获取可以转换的信息
        /// </summary>
        /// <param name="fileName"></param>
        /// <param name="fennemex"></param>
        /// <param name="filePath"></param>
        public static void ExportToHL7(string fileName,ReportContent fennemex,string filePath)
        {
            // The MT schema is parsed fresh on each export; GeneralHL7 receives it together with
            // the DT vocabulary.
            var schemaMT = (SchemaMT)SchemaMtParse();
            var schemaDtVoc = SchemaDtVocParse();
            // The creation time is set on the report before generation, as a 14-digit local
            // timestamp formatted with the invariant culture, so GeneralHL7 reads it from
            // fennemex.
            fennemex.createTime = DateTime.Now.ToString("yyyyMMddHHmmss", System.Globalization.DateTimeFormatInfo.InvariantInfo);
            GeneralHL7(fileName,schemaMT,schemaDtVoc,fennemex,filePath);
        }
        #endregion
        #region schemaTm SchemaDtVocparse
        /// <summary>
        /// Reads schema/schemaMT.xml under the base directory and fills RootType, RootName, SmtMap,
        /// MtFileList, NodeMap and MtTypeMap. Any exception while loading or walking is caught, and
        /// the partly filled SchemaMT is returned as it stands.
        /// </summary>
        public static SchemaMT SchemaMtParse()
        {
            var schemaMT = new SchemaMT();
            var listTmp = string.Empty;
            var options = string.Empty;
            try
            {
                var doc = new XmlDocument();
                doc.Load(Path.Combine(PubFuns.GetBaseDirectory(), "schema", "schemaMT.xml"));
                EcgToHL7.SetXmlDeclaration(doc.FirstChild, schemaMT);
                // Only the direct children of the document element are visited at this level; each
                // complexType's own children are walked in the inner loops.
                var theMain = doc.DocumentElement?.FirstChild;
                while (theMain != null)
                {
                    var flagInt = string.Empty;
                    if (theMain.Name == @"element")
                    {
                        // A top-level element node records its type as RootType; the node itself,
                        // with its children, is the message template GeneralHL7 fills.
                        schemaMT.RootType = theMain.Attributes?["type"].Value;
                        schemaMT.RootName = theMain.Attributes?["name"].Value;
                        schemaMT.SmtMap[schemaMT.RootType] = (XmlElement)theMain;
                    }
                    else if (theMain.Name == @"complexType")
                    {
                        // Children of a complexType are handled by name: all, simpleType, or any
                        // other node treated as a container of enumeration values.
                        var nodePoint = theMain.FirstChild;
                        while (nodePoint != null)
                        {
                            if (nodePoint.Name == @"all")
                            {
                                var nodeList = nodePoint.FirstChild;
                                while (nodeList != null)
                                {
                                    var tmpList = new List<string>();
                                    // Each child of all contributes its name as a NodeMap key and
                                    // its full type to MtFileList. A child lacking a name or type
                                    // attribute makes .Value throw, which ends the whole parse at
                                    // the catch.
                                    var name = nodeList.Attributes?["name"].Value;
                                    listTmp = nodeList.Attributes?["type"].Value;
                                    schemaMT.MtFileList.Add(listTmp);
                                    // Drops everything up to the first dot, then splits on
                                    // underscores: "p.A_B" becomes ["A","B"] and "p.A" becomes
                                    // ["A"]. With no dot IndexOf gives -1, so the whole type
                                    // string is kept.
                                    listTmp = listTmp.Substring(listTmp.IndexOf(".", StringComparison.Ordinal) + 1);
                                    if (listTmp.Contains("_"))
                                    {
                                        var loops = listTmp.Split('_');
                                        foreach (var loop in loops)
                                        {
                                            tmpList.Add(loop);
                                        }
                                    }
                                    else
                                    {
                                        tmpList.Add(listTmp);
                                    }
                                    // A repeated name replaces the earlier list.
                                    schemaMT.NodeMap[name] = tmpList;

                                    nodeList = nodeList.NextSibling;
                                }
                            }
                            else if (nodePoint.Name == @"simpleType")
                            {
                                // flagInt remembers the simpleType name so enumeration values
                                // found later in the same complexType are keyed by it; it is reset
                                // for each top-level node.
                                flagInt = nodePoint.Attributes?[@"name"].Value;
                            }
                            else
                            {
                                var nodeValue = nodePoint.FirstChild;
                                while (nodeValue != null)
                                {
                                    if (nodeValue.Name == @"enumeration")
                                    {
                                        // Each enumeration overwrites the previous one under the
                                        // same key, so only the last value of a group is kept.
                                        options = nodeValue.Attributes?[@"value"].Value;
                                        schemaMT.MtTypeMap[flagInt] = options;
                                    }
                                    nodeValue = nodeValue.NextSibling;
                                }
                            }
                            nodePoint = nodePoint.NextSibling;
                        }
                        // 复杂类型的元素定义存入SmtMap
                        MtComplexTypeParse(doc, schemaMT, theMain);
                    }
                    theMain = theMain.NextSibling;
                }
            }
            catch (Exception)
            {
            }
            // Returned even when loading failed, in which case some or all of its maps may be
            // empty.
            return schemaMT;
        }
        #endregion
	}
}
