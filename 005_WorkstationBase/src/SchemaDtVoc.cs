/*
 * Holds a vocabulary declaration string and a string-keyed map of XML elements as settable
 * properties; the declaration starts null.
 */
using System.Collections.Generic;
using System.Xml;

namespace Workstation.Base
{
	public class SchemaDtVoc
	{
		private static SchemaDtVoc g_objSchemaDtVoc = null;
		
		private string m_strVocDeclaration = null; 
		public string MDtVocDeclaration
		{
			get { return m_strVocDeclaration; }
			set { m_strVocDeclaration = value; }
		}

		private Dictionary<string, XmlElement> m_strVocMap = null; 
		public Dictionary<string, XmlElement> MDtVocMap
		{
			get { return m_strVocMap; }
			set { m_strVocMap = value; }
		}

		public SchemaDtVoc()
		{
			// The map starts empty rather than null, so callers can add entries without assigning
			// it first.
			MDtVocMap = new Dictionary<string, XmlElement>(); 
		}
	}
}
