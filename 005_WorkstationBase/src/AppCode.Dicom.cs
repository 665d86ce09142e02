/*
 * Builds a DICOM waveform file from one ECG report and saves it to fileName. ExportToDicom fills
 * one top-level dataset with study, patient and equipment attributes, taken either from the
 * ReportContent or from fixed texts. It then nests the code sequences, 18 waveform annotations and
 * one waveform multiplex group. Measurements and channel definitions are first staged in
 * EcgMeasure1, EcgMeasure2 and EcgWaveform objects, then turned into datasets by writeEcgMeasure1,
 * writeEcgMeasure2 and writeEcgOriginalInfo. The sample words come from writeEcgOriginalData,
 * which is given the report and ecgFilePath. Each call changes the report's createTime and
 * generates fresh UIDs.
 */
using System;
using System.Collections.Generic;
using System.Drawing.Imaging;
using System.Linq;
using System.Text;
using Dicom;
using iTextSharp.text;
using iTextSharp.text.pdf;
using Newtonsoft.Json;
using Fennemex.Common;

namespace Workstation.Base
{
    public partial class AppCode
    {
        /// <summary>导出波形到Dcm</summary>
        public static void ExportToDicom(string fileName, ReportContent fennemex, string ecgFilePath)
        {
            // The report object is changed in place: createTime is overwritten with the export
            // moment and later sliced into StudyDate, StudyTime and AcquisitionDateTime. The "/"
            // and ":" in the format string are the culture's date and time separators, so the
            // 14-digit string only comes out when those separators are "/" and ":". A null
            // DefaultThreadCurrentCulture makes ToString fall back to the current culture.
            fennemex.createTime = DateTime.Now.ToString("yyyy/MM/ddTHH:mm:ss", System.Globalization.CultureInfo.DefaultThreadCurrentCulture);
            // Despite its name, this UID becomes SOPInstanceUID. StudyInstanceUID and
            // SeriesInstanceUID get their own fresh UIDs further down, so each export is a new
            // instance in a new study and series.
            DicomUID studyUID = DicomUIDGenerator.GenerateDerivedFromUUID();

            DicomDataset dataset = new DicomDataset();
            // Joins the three filter settings for StudyDescription; for example baseline 0.5,
            // myoelectricity 35 and frequency 50 give "0.5/35Hz/50Hz".
            string description = fennemex.filterInfo.baseline + "/" + fennemex.filterInfo.myoelectricity + "Hz/" + fennemex.filterInfo.frequency + "Hz";
            // The createTime format "yyyy/MM/ddTHH:mm:ss" loses its separators here, leaving 14
            // digits, for example "2024/03/05T09:07:02" becomes "20240305090702". The date is then
            // the first 8 digits and the time is digits 8 to 13. If the culture yields non-ASCII
            // digits or a different calendar, the Substring offsets no longer line up.
            string studytime = fennemex.createTime.Replace("/", "").Replace("T", "").Replace(":", "");
            // ISO_IR 192 declares UTF-8, which matches the Encoding.UTF8 overloads used below for
            // the name, location and diagnosis text.
            dataset.Add(DicomTag.SpecificCharacterSet, "ISO_IR 192");
            // Creation date and time come from their own DateTime.Now reads, apart from
            // createTime, so they can differ from the study values by the time the export takes.
            // The date uses the thread default culture, while the time uses the invariant culture.
            dataset.Add(DicomTag.InstanceCreationDate, DateTime.Now.ToString("yyyyMMdd", System.Globalization.CultureInfo.DefaultThreadCurrentCulture));
            dataset.Add(DicomTag.InstanceCreationTime, DateTime.Now.ToString("HHmmss", System.Globalization.CultureInfo.InvariantCulture));
            dataset.Add(DicomTag.SOPClassUID, "1.2.840.10008.5.1.4.1.1.9.1.2");
            // SOPInstanceUID is given an array holding the single generated UID.
            dataset.Add(DicomTag.SOPInstanceUID, new DicomUID[] { studyUID });
            dataset.Add(DicomTag.StudyDate, studytime.Substring(0, 8));
            dataset.Add(DicomTag.ContentDate, studytime.Substring(0, 8));
            // AcquisitionDateTime takes all 14 digits, while the date and time tags around it take
            // the 8-digit and 6-digit slices.
            dataset.Add(DicomTag.AcquisitionDateTime, studytime);
            dataset.Add(DicomTag.StudyTime, studytime.Substring(8, 6));
            dataset.Add(DicomTag.ContentTime, studytime.Substring(8, 6));
            dataset.Add(DicomTag.AccessionNumber, "自动生成");
            dataset.Add(DicomTag.Modality, "ECG");
            dataset.Add(DicomTag.Manufacturer, "示例医疗设备有限公司");
            dataset.Add(DicomTag.InstitutionName, "自动生成");
            dataset.Add(DicomTag.InstitutionAddress, "自动生成");
            dataset.Add(DicomTag.ReferringPhysicianName, "自动生成");
            dataset.Add(DicomTag.StudyDescription, description);
            dataset.Add(DicomTag.SeriesDescription, "心电检查");
            dataset.Add(DicomTag.PerformingPhysicianName, "自动生成");
            dataset.Add(DicomTag.NameOfPhysiciansReadingStudy, ":");
            dataset.Add(DicomTag.OperatorsName, ":");
            // The model name is the device id from the report's base info.
            dataset.Add(DicomTag.ManufacturerModelName, fennemex.baseInfo.deviceId);

            string age = string.Empty;
            if (fennemex.patientInfo.age > 0)
            {
                // The age number followed by ageUnit. An age of zero or below leaves PatientAge
                // empty.
                age = string.Format("{0}", fennemex.patientInfo.age) + fennemex.patientInfo.ageUnit;
            }
            // The name is written with an explicit UTF-8 encoding so that non-ASCII names keep
            // their characters.
            dataset.Add(DicomTag.PatientName, Encoding.UTF8, fennemex.patientInfo.name);
            dataset.Add(DicomTag.PatientID, fennemex.patientInfo.pid);
            // A birthdate such as "1980/05/12" becomes "19800512", and a null birthdate becomes an
            // empty value.
            dataset.Add(DicomTag.PatientBirthDate, (fennemex.patientInfo.birthdate == null) ? string.Empty : fennemex.patientInfo.birthdate.Replace("/", ""));
            // Any gender other than "M" is written as "F".
            dataset.Add(DicomTag.PatientSex, fennemex.patientInfo.gender == "M" ? "M" : "F");
            dataset.Add(DicomTag.OtherPatientIDsRETIRED, ":");
            dataset.Add(DicomTag.PatientAge, age);
            dataset.Add(DicomTag.PatientSize, ":");
            dataset.Add(DicomTag.PatientWeight, ":");
            dataset.Add(DicomTag.PatientAddress, "自动生成");
            dataset.Add(DicomTag.PatientTelephoneNumbers, ":");
            dataset.Add(DicomTag.PatientComments, "自动生成");
            dataset.Add(DicomTag.DeviceSerialNumber, string.Empty);
            dataset.Add(DicomTag.SoftwareVersions, "1.0");
            dataset.Add<DicomUID>(DicomTag.StudyInstanceUID, DicomUIDGenerator.GenerateDerivedFromUUID());
            dataset.Add<DicomUID>(DicomTag.SeriesInstanceUID, DicomUIDGenerator.GenerateDerivedFromUUID());
            dataset.Add(DicomTag.StudyID, "心电[波形]");
            dataset.Add(DicomTag.SeriesNumber, "1");
            dataset.Add(DicomTag.InstanceNumber, "1");
            dataset.Add(DicomTag.Laterality, ":");
            // The location is joined with ":" and encoded in UTF-8, as SpecificCharacterSet declares.
            string location = fennemex.patientInfo.department + ":" + fennemex.patientInfo.bedNo;
            dataset.Add(DicomTag.CurrentPatientLocation, Encoding.UTF8, location);
            dataset.Add(DicomTag.PatientInstitutionResidence, "自动生成");
            dataset.Add(DicomTag.PatientState, "自动生成");
            dataset.Add(DicomTag.VisitComments, "自动生成");

            // Builds PerformedProtocolCodeSequence with a single item carrying a fixed code value,
            // scheme, version and meaning.
            DicomDataset protocol = new DicomDataset();
            protocol.Add(DicomTag.CodeValue, "128");
            protocol.Add(DicomTag.CodingSchemeDesignator, "IS0_11073-10101");
            protocol.Add(DicomTag.CodingSchemeVersion, "0.4.1");
            protocol.Add(DicomTag.CodeMeaning, "心电图");
            DicomSequence performedProtocolCodeSequence = new DicomSequence(DicomTag.PerformedProtocolCodeSequence,
                new DicomDataset[] { protocol });
            dataset.Add(performedProtocolCodeSequence);

            // The acquisition context is one item of ValueType CODE. It pairs a concept name
            // (dataset2, code 1000) with a concept code (content, code 240102). Both are built
            // first and then added to dataset3, which becomes the sole item of
            // AcquisitionContextSequence.
            DicomDataset dataset3 = new DicomDataset();
            dataset3.Add(DicomTag.ValueType, "CODE");
            DicomDataset dataset2 = new DicomDataset();
            dataset2.Add(DicomTag.CodeValue, "1000");
            dataset2.Add(DicomTag.CodingSchemeDesignator, "99FenneMex");
            dataset2.Add(DicomTag.CodingSchemeVersion, "0.4.1");
            dataset2.Add(DicomTag.CodeMeaning, "自动生成");
            DicomSequence conceptNameCodeSequence = new DicomSequence(DicomTag.ConceptNameCodeSequence,
                new DicomDataset[] { dataset2 });
            DicomDataset content = new DicomDataset();
            content.Add(DicomTag.CodeValue, "240102");
            content.Add(DicomTag.CodingSchemeDesignator, "99FenneMex");
            content.Add(DicomTag.CodingSchemeVersion, "0.4.1");
            content.Add(DicomTag.CodeMeaning, "静息心电图");
            DicomSequence conceptCodeSequence = new DicomSequence(DicomTag.ConceptCodeSequence,
                new DicomDataset[] { content });
            dataset3.Add(conceptNameCodeSequence);
            dataset3.Add(conceptCodeSequence);
            DicomSequence acquisitionContextSequence = new DicomSequence(DicomTag.AcquisitionContextSequence,
                new DicomDataset[] { dataset3 });
            dataset.Add(acquisitionContextSequence);
            // ReasonForTheRequestedProcedure is present with an empty value.
            dataset.Add(DicomTag.ReasonForTheRequestedProcedure, "");

            // There are exactly 13 measurements, and their index fixes the unit: 0 is bpm, 1 to 6
            // are ms, the three axes at 7 to 9 are degrees, and 10 to 12 are mV. Reordering the
            // switch cases means changing these bounds to match.
            EcgMeasure1[] measures1 = new EcgMeasure1[13];
            for (int i = 0; i < 13; i++)
            {
                EcgMeasure1 measure = new EcgMeasure1();
                measure.measureUnit = new CodeSequence { codeSchemeDesignator = "UCUM", codeSchemeVersion = "1.4" };
                measure.conceptName = new CodeSequence { codeSchemeDesignator = "99FenneMex", codeSchemeVersion = "0.4.1" };
                measure.referencedWaveformChannels = new ushort[2];
                measure.referencedWaveformChannels[0] = 1;
                measure.referencedWaveformChannels[1] = 0;
                measure.annotationGroupNumber = 0;
                if (i == 0)
                {
                    measure.measureUnit.codeValue = "/min";
                    measure.measureUnit.codeMeaning = "bpm";
                }
                else if (i <= 6)
                {
                    measure.measureUnit.codeValue = "ms";
                    measure.measureUnit.codeMeaning = "ms";
                }
                else if (i <= 9)
                {
                    measure.measureUnit.codeValue = "deg";
                    measure.measureUnit.codeMeaning = "deg";
                }
                else
                {
                    measure.measureUnit.codeValue = "mV";
                    measure.measureUnit.codeMeaning = "mV";
                }

                // Most cases format the report value through GetTextForMeasureValue; the three
                // axes pass true as the second argument, while the rate and intervals pass false.
                switch (i)
                {
                    case 0:
                        measure.conceptName.codeValue = "HR";
                        measure.conceptName.codeMeaning = "心率";
                        measure.numericValue = Fennemex.Common.CommonFuns.GetTextForMeasureValue(fennemex.diagnosisInfo.hr, false);
                        break;
                    case 1:
                        measure.conceptName.codeValue = "P";
                        measure.conceptName.codeMeaning = "P波时限";
                        measure.numericValue = Fennemex.Common.CommonFuns.GetTextForMeasureValue(fennemex.diagnosisInfo.p, false);
                        break;
                    case 2:
                        measure.conceptName.codeValue = "RR";
                        measure.conceptName.codeMeaning = "RR间期";
                        measure.numericValue = Fennemex.Common.CommonFuns.GetTextForMeasureValue(fennemex.diagnosisInfo.rr, false);
                        break;
                    case 3:
                        measure.conceptName.codeValue = "PR";
                        measure.conceptName.codeMeaning = "PR间期";
                        measure.numericValue = Fennemex.Common.CommonFuns.GetTextForMeasureValue(fennemex.diagnosisInfo.pr, false);
                        break;
                    case 4:
                        measure.conceptName.codeValue = "QRS";
                        measure.conceptName.codeMeaning = "QRS时限";
                        measure.numericValue = Fennemex.Common.CommonFuns.GetTextForMeasureValue(fennemex.diagnosisInfo.qrs, false);
                        break;
                    case 5:
                        measure.conceptName.codeValue = "QT";
                        measure.conceptName.codeMeaning = "QT间期";
                        // QT alone skips GetTextForMeasureValue and uses the value's own ToString,
                        // so its text can differ in form from its neighbours.
                        measure.numericValue = fennemex.diagnosisInfo.qt.ToString();
                        break;
                    case 6:
                        measure.conceptName.codeValue = "QTc";
                        measure.conceptName.codeMeaning = "QTc间期";
                        measure.numericValue = Fennemex.Common.CommonFuns.GetTextForMeasureValue(fennemex.diagnosisInfo.qtc, false);
                        break;
                    case 7:
                        measure.conceptName.codeValue = "PAxis";
                        measure.conceptName.codeMeaning = "P电轴";
                        measure.numericValue = Fennemex.Common.CommonFuns.GetTextForMeasureValue(fennemex.diagnosisInfo.pAxis, true);
                        break;
                    case 8:
                        measure.conceptName.codeValue = "QRSAxis";
                        measure.conceptName.codeMeaning = "QRS电轴";
                        measure.numericValue = Fennemex.Common.CommonFuns.GetTextForMeasureValue(fennemex.diagnosisInfo.qrsAxis, true);
                        break;
                    case 9:
                        measure.conceptName.codeValue = "TAxis";
                        measure.conceptName.codeMeaning = "T电轴";
                        measure.numericValue = Fennemex.Common.CommonFuns.GetTextForMeasureValue(fennemex.diagnosisInfo.tAxis, true);
                        break;
                    case 10:
                        measure.conceptName.codeValue = "RV5";
                        measure.conceptName.codeMeaning = "RV5";
                        // RV5 and SV1 use the overload with an extra argument of 3, unlike the
                        // other helper calls.
                        measure.numericValue = Fennemex.Common.CommonFuns.GetTextForMeasureValue(fennemex.diagnosisInfo.rv5, 3, true);
                        break;
                    case 11:
                        measure.conceptName.codeValue = "SV1";
                        measure.conceptName.codeMeaning = "SV1";
                        measure.numericValue = Fennemex.Common.CommonFuns.GetTextForMeasureValue(fennemex.diagnosisInfo.sv1, 3, true);
                        break;
                    case 12:
                        measure.conceptName.codeValue = "RV5+SV1";
                        measure.conceptName.codeMeaning = "RV5+SV1";
                        // The sum treats a missing value as 0 and skips the helper: rv5 1.5 with
                        // sv1 null gives "1.5", and both null give "0".
                        measure.numericValue = ((fennemex.diagnosisInfo.sv1 ?? 0) + (fennemex.diagnosisInfo.rv5 ?? 0)).ToString();
                        break;
                }
                measures1[i] = measure;
            }

            // Five point annotations in group 1 get concept codes "1" to "5" from i + 1. Each has
            // temporal range type POINT and a referenced sample position of "0", and they differ
            // only in code meaning.
            EcgMeasure2[] measures2 = new EcgMeasure2[5];
            for (int i = 0; i < 5; i++)
            {
                EcgMeasure2 measure = new EcgMeasure2();
                measure.conceptName = new CodeSequence { codeValue = string.Format("{0}", i + 1), codeSchemeDesignator = "99FenneMex", codeSchemeVersion = "0.4.1" };
                measure.referencedWaveformChannels = new ushort[2];
                measure.referencedWaveformChannels[0] = 1;
                measure.referencedWaveformChannels[1] = 0;
                measure.temporalRangeType = "POINT";
                measure.referencedSamplePositions = "0";
                measure.annotationGroupNumber = 1;
                switch (i)
                {
                    case 0:
                        measure.conceptName.codeMeaning = "P波起点";
                        break;
                    case 1:
                        measure.conceptName.codeMeaning = "P波终点";
                        break;
                    case 2:
                        measure.conceptName.codeMeaning = "QRS起点";
                        break;
                    case 3:
                        measure.conceptName.codeMeaning = "QRS终点";
                        break;
                    case 4:
                        measure.conceptName.codeMeaning = "T波终点";
                        break;
                }
                measures2[i] = measure;
            }

            // The annotation sequence lists the 13 measurements first and the 5 points after them,
            // 18 items in that order. Each item is turned into a dataset by writeEcgMeasure1 or
            // writeEcgMeasure2.
            List<DicomDataset> annotations = new List<DicomDataset>();
            for (int i = 0; i < measures1.Length; i++)
            {
                annotations.Add(writeEcgMeasure1(measures1[i]));
            }
            for (int i = 0; i < measures2.Length; i++)
            {
                annotations.Add(writeEcgMeasure2(measures2[i]));
            }
            DicomSequence waveformAnnotationSequence = new DicomSequence(DicomTag.WaveformAnnotationSequence, annotations.ToArray());
            dataset.Add(waveformAnnotationSequence);

            // Removing carriage returns turns CRLF line ends into bare LF. A null diagnosis is
            // written as an empty text value.
            string diagnosis = fennemex.diagnosisInfo.diagnosis == null ? string.Empty : fennemex.diagnosisInfo.diagnosis.Replace("\r", "");
            dataset.Add(DicomTag.UnformattedTextValue, Encoding.UTF8, diagnosis);

            DicomDataset waveform = new DicomDataset();
            // The report's lead count sets NumberOfWaveformChannels and also how many channel
            // definitions are written below.
            ushort channelCount = (ushort)fennemex.baseInfo.ecgLead;
            // Sample count is sample × second / 1000; for example, sample 500 and second 10000
            // give 5000 samples per channel.
            uint sampleCount = (uint)(fennemex.baseInfo.sample * fennemex.baseInfo.second / 1000);
            string samplingFrequency = fennemex.baseInfo.sample.ToString();
            ushort bitsAllocated = 16;
            // A one-element array left at zero, written later as WaveformPaddingValue.
            ushort[] paddingValue = new ushort[1];

            // Channel definitions for 18 sources are staged here. The code meaning comes from
            // LeadAlias[i], so LeadAlias needs at least 18 entries. The code value suffix is
            // derived from i in five ranges.
            EcgWaveform[] waveforms = new EcgWaveform[18];
            for (int i = 0; i < 18; i++)
            {
                EcgWaveform channel = new EcgWaveform();
                channel.source = new CodeSequence { codeSchemeDesignator = "99FenneMex", codeSchemeVersion = "0.4.1", codeMeaning = Fennemex.Common.SysConstants.LeadAlias[i] };
                channel.sensitivityUnits = new CodeSequence { codeValue = "uV", codeSchemeDesignator = "UCUM", codeSchemeVersion = "1.4", codeMeaning = "microvolt" };
                channel.sensitivity = "1.0";
                channel.sensitivityCorrectionFactor = "1";
                channel.baseline = "0";
                channel.sampleSkew = "0";
                channel.bitsStored = "16";
                // Traced: i 0 and 1 give suffixes 1 and 2; i 2 to 5 append 61 to 64; i 6 to 12
                // give 3 to 9; i 13 and 14 give 66 and 67; i 15 to 17 give 11 to 13. The "6"
                // inside the string is a literal prefix, not arithmetic.
                if (i < 2)
                {
                    channel.source.codeValue = "5.6.3-9-" + (i + 1).ToString();
                }
                else if (i <= 5)
                {
                    channel.source.codeValue = "5.6.3-9-6" + (i - 1).ToString();
                }
                else if (i < 13)
                {
                    channel.source.codeValue = "5.6.3-9-" + (i - 3).ToString();
                }
                else if (i <= 14)
                {
                    channel.source.codeValue = "5.6.3-9-6" + (i - 7).ToString();
                }
                else
                {
                    channel.source.codeValue = "5.6.3-9-" + (i - 4).ToString();
                }
                waveforms[i] = channel;
            }

            // With 15 leads, slots 12 to 14 take the definitions built at 15 to 17, so the written
            // channels are entries 0 to 11 followed by 15, 16 and 17. Any other lead count writes
            // the first ecgLead entries in order, so that count has to stay at or below 18.
            int leadCount = fennemex.baseInfo.ecgLead;
            if (fennemex.baseInfo.ecgLead == 15)
            {
                waveforms[12] = waveforms[15];
                waveforms[13] = waveforms[16];
                waveforms[14] = waveforms[17];
            }

            // The single multiplex group is marked ORIGINAL and RHYTHM. It carries the channel
            // count, samples per channel and sampling frequency computed above.
            waveform.Add(DicomTag.WaveformOriginality, "ORIGINAL");
            waveform.Add(DicomTag.NumberOfWaveformChannels, channelCount);
            waveform.Add(DicomTag.NumberOfWaveformSamples, sampleCount);
            waveform.Add(DicomTag.SamplingFrequency, samplingFrequency);
            waveform.Add(DicomTag.MultiplexGroupLabel, "RHYTHM");

            List<DicomDataset> channels = new List<DicomDataset>();
            for (int i = 0; i < leadCount; i++)
            {
                // Each channel definition dataset is produced by writeEcgOriginalInfo from the
                // staged entry and the report.
                channels.Add(writeEcgOriginalInfo(waveforms[i], fennemex));
            }
            DicomSequence channelDefinitionSequence = new DicomSequence(DicomTag.ChannelDefinitionSequence, channels.ToArray());
            waveform.Add(channelDefinitionSequence);
            // Samples are stored as 16-bit words. The SS interpretation tells readers to take each
            // word as a signed 16-bit value, even though the words are passed as ushort. The
            // padding value is added with an explicit OW VR.
            waveform.Add(DicomTag.WaveformBitsAllocated, bitsAllocated);
            waveform.Add(DicomTag.WaveformSampleInterpretation, "SS");
            waveform.Add(DicomVR.OW, DicomTag.WaveformPaddingValue, paddingValue);

            // The sample words come from writeEcgOriginalData for this report and ecgFilePath. A
            // reader of the file expects channelCount × sampleCount multiplexed words, matching
            // the counts declared above.
            List<ushort> data = writeEcgOriginalData(fennemex, ecgFilePath);
            waveform.Add(DicomVR.OW, DicomTag.WaveformData, data.ToArray());
            // The multiplex group is the only item in WaveformSequence.
            DicomSequence waveformSequence = new DicomSequence(DicomTag.WaveformSequence, new DicomDataset[] { waveform });
            dataset.Add(waveformSequence);

            // DicomFile wraps the finished dataset, and Save writes it to fileName. If any earlier
            // step throws, this method writes nothing.
            DicomFile file = new DicomFile(dataset);
            file.Save(fileName);
        }
    }
}
