/*
 * Holds compile-time constants for export code: one DICOM SOP class UID, a default ECG mark count
 * and XML Schema tag names for HL7 schema handling.
 */
namespace Workstation.Base
{
	public class ExportConstants
	{
		public ExportConstants()
		{
		}

		public const string UID_GeneralECGWaveformStorage = "1.2.840.10008.5.1.4.1.1.9.1.2";

		public const int ECG_MARKS_DEFAULT = 128;

		/// <summary>
		/// Each tag name carries the literal "xs:" prefix, so a string comparison against it
		/// matches only schemas written with that prefix.
		/// </summary>
		public const string HL7_SCHEMA_MT_INCLUDE = "xs:include";

		public const string HL7_SCHEMA_ELEMENT = "xs:element";

		public const string HL7_SCHEMA_COMPLEXTYPE = "xs:complexType";

		public const string HL7_SCHEMA_SEQUENCE = "xs:sequence";

		public const string HL7_SCHEMA_ATTRIBUTE = "xs:attribute";

		public const string HL7_SCHEMA_DT_VOC_SIMPLETYPE = "xs:simpleType";

		public const string HL7_SCHEMA_DT_VOC_COMPLEXCONTENT = "xs:complexContent";

		public const string HL7_SCHEMA_DT_VOC_EXTENSION = "xs:extension";

		public const string HL7_SCHEMA_DT_VOC_RESTRICTION = "xs:restriction";

		public const string HL7_SCHEMA_DT_VOC_CHOICE = "xs:choice";
	}
}
