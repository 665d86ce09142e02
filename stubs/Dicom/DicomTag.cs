// Stand-in for the DICOM library fo-dicom (namespace Dicom), which is not served here.
// DicomTag: the tags 005 AppCode.ExportToDicom and its helpers name, each with its group,
// element and VR from the DICOM data dictionary (PS3.6), and the file meta tags DicomFile writes.
namespace Dicom
{
    /// <summary>
    /// This stub overrides neither Equals, GetHashCode nor the == operator, so two tags are equal
    /// only when they are the same instance. fo-dicom compares tags by their group and element.
    /// Code here must use the static fields below rather than build tags of its own.
    /// </summary>
    public sealed class DicomTag : System.IComparable<DicomTag>
    {
        /// <summary>
        /// fo-dicom exposes Group and Element as public properties. Here they are internal fields,
        /// seen only inside this assembly.
        /// </summary>
        internal readonly ushort Group;
        internal readonly ushort Element;
        internal readonly DicomVR DictionaryVR;

        /// <summary>
        /// fo-dicom's constructor is public and takes only a group and an element (optionally a
        /// private creator). This one is internal and stores whatever VR it is given, so only the
        /// tags listed below exist.
        /// </summary>
        internal DicomTag(ushort group, ushort element, DicomVR vr)
        {
            Group = group;
            Element = element;
            DictionaryVR = vr;
        }

        public int CompareTo(DicomTag other)
        {
            return ((uint)Group << 16 | Element).CompareTo((uint)other.Group << 16 | other.Element);
        }

        public override string ToString()
        {
            return string.Format("({0:X4},{1:X4})", Group, Element);
        }

        // File meta information (group 0002)
        internal static readonly DicomTag FileMetaInformationGroupLength = new DicomTag(0x0002, 0x0000, DicomVR.UL);
        internal static readonly DicomTag FileMetaInformationVersion = new DicomTag(0x0002, 0x0001, DicomVR.OB);
        internal static readonly DicomTag MediaStorageSOPClassUID = new DicomTag(0x0002, 0x0002, DicomVR.UI);
        internal static readonly DicomTag MediaStorageSOPInstanceUID = new DicomTag(0x0002, 0x0003, DicomVR.UI);
        internal static readonly DicomTag TransferSyntaxUID = new DicomTag(0x0002, 0x0010, DicomVR.UI);
        internal static readonly DicomTag ImplementationClassUID = new DicomTag(0x0002, 0x0012, DicomVR.UI);

        public static readonly DicomTag AccessionNumber = new DicomTag(0x0008, 0x0050, DicomVR.SH);
        public static readonly DicomTag AcquisitionContextSequence = new DicomTag(0x0040, 0x0555, DicomVR.SQ);
        public static readonly DicomTag AcquisitionDateTime = new DicomTag(0x0008, 0x002A, DicomVR.DT);
        public static readonly DicomTag AnnotationGroupNumber = new DicomTag(0x0040, 0xA180, DicomVR.US);
        public static readonly DicomTag ChannelBaseline = new DicomTag(0x003A, 0x0213, DicomVR.DS);
        public static readonly DicomTag ChannelDefinitionSequence = new DicomTag(0x003A, 0x0200, DicomVR.SQ);
        public static readonly DicomTag ChannelSampleSkew = new DicomTag(0x003A, 0x0215, DicomVR.DS);
        public static readonly DicomTag ChannelSensitivity = new DicomTag(0x003A, 0x0210, DicomVR.DS);
        public static readonly DicomTag ChannelSensitivityCorrectionFactor = new DicomTag(0x003A, 0x0212, DicomVR.DS);
        public static readonly DicomTag ChannelSensitivityUnitsSequence = new DicomTag(0x003A, 0x0211, DicomVR.SQ);
        public static readonly DicomTag ChannelSourceSequence = new DicomTag(0x003A, 0x0208, DicomVR.SQ);
        public static readonly DicomTag ChannelStatus = new DicomTag(0x003A, 0x0205, DicomVR.CS);
        public static readonly DicomTag CodeMeaning = new DicomTag(0x0008, 0x0104, DicomVR.LO);
        public static readonly DicomTag CodeValue = new DicomTag(0x0008, 0x0100, DicomVR.SH);
        public static readonly DicomTag CodingSchemeDesignator = new DicomTag(0x0008, 0x0102, DicomVR.SH);
        public static readonly DicomTag CodingSchemeVersion = new DicomTag(0x0008, 0x0103, DicomVR.SH);
        public static readonly DicomTag ConceptCodeSequence = new DicomTag(0x0040, 0xA168, DicomVR.SQ);
        public static readonly DicomTag ConceptNameCodeSequence = new DicomTag(0x0040, 0xA043, DicomVR.SQ);
        public static readonly DicomTag ContentDate = new DicomTag(0x0008, 0x0023, DicomVR.DA);
        public static readonly DicomTag ContentTime = new DicomTag(0x0008, 0x0033, DicomVR.TM);
        public static readonly DicomTag CurrentPatientLocation = new DicomTag(0x0038, 0x0300, DicomVR.LO);
        public static readonly DicomTag DeviceSerialNumber = new DicomTag(0x0018, 0x1000, DicomVR.LO);
        public static readonly DicomTag FilterHighFrequency = new DicomTag(0x003A, 0x0221, DicomVR.DS);
        public static readonly DicomTag FilterLowFrequency = new DicomTag(0x003A, 0x0220, DicomVR.DS);
        public static readonly DicomTag InstanceCreationDate = new DicomTag(0x0008, 0x0012, DicomVR.DA);
        public static readonly DicomTag InstanceCreationTime = new DicomTag(0x0008, 0x0013, DicomVR.TM);
        public static readonly DicomTag InstanceNumber = new DicomTag(0x0020, 0x0013, DicomVR.IS);
        public static readonly DicomTag InstitutionAddress = new DicomTag(0x0008, 0x0081, DicomVR.ST);
        public static readonly DicomTag InstitutionName = new DicomTag(0x0008, 0x0080, DicomVR.LO);
        public static readonly DicomTag Laterality = new DicomTag(0x0020, 0x0060, DicomVR.CS);
        public static readonly DicomTag Manufacturer = new DicomTag(0x0008, 0x0070, DicomVR.LO);
        public static readonly DicomTag ManufacturerModelName = new DicomTag(0x0008, 0x1090, DicomVR.LO);
        public static readonly DicomTag MeasurementUnitsCodeSequence = new DicomTag(0x0040, 0x08EA, DicomVR.SQ);
        public static readonly DicomTag Modality = new DicomTag(0x0008, 0x0060, DicomVR.CS);
        public static readonly DicomTag MultiplexGroupLabel = new DicomTag(0x003A, 0x0020, DicomVR.SH);
        public static readonly DicomTag NameOfPhysiciansReadingStudy = new DicomTag(0x0008, 0x1060, DicomVR.PN);
        public static readonly DicomTag NotchFilterFrequency = new DicomTag(0x003A, 0x0222, DicomVR.DS);
        public static readonly DicomTag NumberOfWaveformChannels = new DicomTag(0x003A, 0x0005, DicomVR.US);
        public static readonly DicomTag NumberOfWaveformSamples = new DicomTag(0x003A, 0x0010, DicomVR.UL);
        public static readonly DicomTag NumericValue = new DicomTag(0x0040, 0xA30A, DicomVR.DS);
        public static readonly DicomTag OperatorsName = new DicomTag(0x0008, 0x1070, DicomVR.PN);
        public static readonly DicomTag OtherPatientIDsRETIRED = new DicomTag(0x0010, 0x1000, DicomVR.LO);
        public static readonly DicomTag PatientAddress = new DicomTag(0x0010, 0x1040, DicomVR.LO);
        public static readonly DicomTag PatientAge = new DicomTag(0x0010, 0x1010, DicomVR.AS);
        public static readonly DicomTag PatientBirthDate = new DicomTag(0x0010, 0x0030, DicomVR.DA);
        public static readonly DicomTag PatientComments = new DicomTag(0x0010, 0x4000, DicomVR.LT);
        public static readonly DicomTag PatientID = new DicomTag(0x0010, 0x0020, DicomVR.LO);
        public static readonly DicomTag PatientInstitutionResidence = new DicomTag(0x0038, 0x0400, DicomVR.LO);
        public static readonly DicomTag PatientName = new DicomTag(0x0010, 0x0010, DicomVR.PN);
        public static readonly DicomTag PatientSex = new DicomTag(0x0010, 0x0040, DicomVR.CS);
        public static readonly DicomTag PatientSize = new DicomTag(0x0010, 0x1020, DicomVR.DS);
        public static readonly DicomTag PatientState = new DicomTag(0x0038, 0x0500, DicomVR.LO);
        public static readonly DicomTag PatientTelephoneNumbers = new DicomTag(0x0010, 0x2154, DicomVR.SH);
        public static readonly DicomTag PatientWeight = new DicomTag(0x0010, 0x1030, DicomVR.DS);
        public static readonly DicomTag PerformedProtocolCodeSequence = new DicomTag(0x0040, 0x0260, DicomVR.SQ);
        public static readonly DicomTag PerformingPhysicianName = new DicomTag(0x0008, 0x1050, DicomVR.PN);
        public static readonly DicomTag ReasonForTheRequestedProcedure = new DicomTag(0x0040, 0x1002, DicomVR.LO);
        public static readonly DicomTag ReferencedSamplePositions = new DicomTag(0x0040, 0xA132, DicomVR.UL);
        public static readonly DicomTag ReferencedWaveformChannels = new DicomTag(0x0040, 0xA0B0, DicomVR.US);
        public static readonly DicomTag ReferringPhysicianName = new DicomTag(0x0008, 0x0090, DicomVR.PN);
        public static readonly DicomTag SOPClassUID = new DicomTag(0x0008, 0x0016, DicomVR.UI);
        public static readonly DicomTag SOPInstanceUID = new DicomTag(0x0008, 0x0018, DicomVR.UI);
        public static readonly DicomTag SamplingFrequency = new DicomTag(0x003A, 0x001A, DicomVR.DS);
        public static readonly DicomTag SeriesDescription = new DicomTag(0x0008, 0x103E, DicomVR.LO);
        public static readonly DicomTag SeriesInstanceUID = new DicomTag(0x0020, 0x000E, DicomVR.UI);
        public static readonly DicomTag SeriesNumber = new DicomTag(0x0020, 0x0011, DicomVR.IS);
        public static readonly DicomTag SoftwareVersions = new DicomTag(0x0018, 0x1020, DicomVR.LO);
        public static readonly DicomTag SpecificCharacterSet = new DicomTag(0x0008, 0x0005, DicomVR.CS);
        public static readonly DicomTag StudyDate = new DicomTag(0x0008, 0x0020, DicomVR.DA);
        public static readonly DicomTag StudyDescription = new DicomTag(0x0008, 0x1030, DicomVR.LO);
        public static readonly DicomTag StudyID = new DicomTag(0x0020, 0x0010, DicomVR.SH);
        public static readonly DicomTag StudyInstanceUID = new DicomTag(0x0020, 0x000D, DicomVR.UI);
        public static readonly DicomTag StudyTime = new DicomTag(0x0008, 0x0030, DicomVR.TM);
        public static readonly DicomTag TemporalRangeType = new DicomTag(0x0040, 0xA130, DicomVR.CS);
        public static readonly DicomTag UnformattedTextValue = new DicomTag(0x0070, 0x0006, DicomVR.ST);
        public static readonly DicomTag ValueType = new DicomTag(0x0040, 0xA040, DicomVR.CS);
        public static readonly DicomTag VisitComments = new DicomTag(0x0038, 0x4000, DicomVR.LT);
        public static readonly DicomTag WaveformAnnotationSequence = new DicomTag(0x0040, 0xB020, DicomVR.SQ);
        public static readonly DicomTag WaveformBitsAllocated = new DicomTag(0x5400, 0x1004, DicomVR.US);
        public static readonly DicomTag WaveformBitsStored = new DicomTag(0x003A, 0x021A, DicomVR.US);
        public static readonly DicomTag WaveformData = new DicomTag(0x5400, 0x1010, DicomVR.OW);
        public static readonly DicomTag WaveformOriginality = new DicomTag(0x003A, 0x0004, DicomVR.CS);
        public static readonly DicomTag WaveformPaddingValue = new DicomTag(0x5400, 0x100A, DicomVR.OW);
        public static readonly DicomTag WaveformSampleInterpretation = new DicomTag(0x5400, 0x1006, DicomVR.CS);
        public static readonly DicomTag WaveformSequence = new DicomTag(0x5400, 0x0100, DicomVR.SQ);
    }
}
