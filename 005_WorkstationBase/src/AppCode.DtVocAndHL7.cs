/*
 * Builds and saves an HL7 XML document from schema maps. GeneralHL7 takes the template element for
 * the message root type, renames it, and replaces each top-level child with one of two things: the
 * element that GeneralHL7Node fills in, or a copy of a vocabulary definition. It then passes the
 * tree to UpdateHL7Body and EcgToHL7.SaveHL7. DtVocSequenceParse and DtVocAttributeParse copy
 * vocabulary markup onto a target element: the first appends child elements, and the second
 * decides whether an attribute is set and with what value.
 */
using System.Collections.Generic;
using System.Xml;
using System.Xml.Serialization;
using Newtonsoft.Json;

namespace Workstation.Base
{
    public partial class AppCode
    {
        /// <summary>
        /// Appends a new element to item for each qualifying "item" child of pElement, named by the
        /// entry's value and carrying its attributeName. An entry qualifies when index and count
        /// both parse to 1, or whenever the target is named "child". For example, index="1"
        /// count="1" qualifies, but index="2" count="1" under a target named "seq" does not.
        /// </summary>
        public static void DtVocSequenceParse(XmlDocument xmlDoc, XmlNode pElement, XmlElement item)
        {
            XmlNode node = pElement.FirstChild;
            while (node != null)
            {
                if (node.Name == "item")
                {
                    string itemName = item.Name;
                    int? index = null;
                    if (node.Attributes["index"] != null)
                    {
                        // A missing or non-numeric index stays null, which never equals 1, so that
                        // entry is skipped unless the target is "child".
                        int iParse = 0;
                        if (int.TryParse(node.Attributes["index"].Value, out iParse))
                        {
                            index = iParse;
                        }
                    }
                    int? count = null;
                    if (node.Attributes["count"] != null)
                    {
                        int iParse = 0;
                        if (int.TryParse(node.Attributes["count"].Value, out iParse))
                        {
                            count = iParse;
                        }
                    }
                    string value = null;
                    if (node.Attributes["value"] != null)
                    {
                        value = node.Attributes["value"].Value;
                    }
                    // Every "item" entry must carry attributeName, because a missing attribute
                    // indexes to null and reading Value then throws.
                    string attrValue = node.Attributes["attributeName"].Value;
                    bool hasAttr = false;
                    if (index == 1 && count == 1)
                    {
                        hasAttr = true;
                    }
                    else if (itemName == "child")
                    {
                        hasAttr = true;
                    }
                    if (hasAttr)
                    {
                        XmlElement child = xmlDoc.CreateElement(value);
                        child.SetAttribute("attributeName", attrValue);
                        item.AppendChild(child);
                    }
                }
                node = node.NextSibling;
            }
        }

        /// <summary>
        /// Sets at most one attribute on item, named by pElement's attributeName. An explicit
        /// attributeValue wins; otherwise the cases below are checked in order and give an empty
        /// value or nothing.
        /// </summary>
        public static void DtVocAttributeParse(XmlNode pElement, XmlElement item)
        {
            string itemName = item.Name;
            string attrName = pElement.Attributes["attributeName"].Value;
            string attrValue;
            string prefix;
            if (pElement.Attributes["attributeValue"] != null)
            {
                attrValue = pElement.Attributes["attributeValue"].Value;
            }
            else
            {
                attrValue = null;
            }
            if (pElement.Attributes["prefix"] != null)
            {
                prefix = pElement.Attributes["prefix"].Value;
            }
            else
            {
                prefix = null;
            }

            // A present attributeValue, even an empty one, is copied as is and ends the method.
            if (attrValue != null)
            {
                item.SetAttribute(attrName, attrValue);
                return;
            }
            if (string.IsNullOrEmpty(attrName))
            {
                return;
            }
            // A non-empty prefix other than "xsi:type" yields an empty attribute. "xsi:type", an
            // empty prefix or no prefix fall through to the name-based rules.
            if (prefix != null && prefix != "xsi:type" && prefix != string.Empty)
            {
                item.SetAttribute(attrName, "");
                return;
            }
            if (itemName == "valueTakenFromObs.value")
            {
                item.SetAttribute(attrName, "");
            }
            else if (pElement.FirstChild != null)
            {
                if (attrName == "language")
                {
                    item.SetAttribute(attrName, "");
                }
            }
            else if (attrName == "Class.code")
            {
                item.SetAttribute(attrName, "");
            }
        }

        /// <summary>
        /// If mt.SmtMap has no entry for mt.RootType, nothing is built or saved.
        /// </summary>
        public static void GeneralHL7(string fileName, SchemaMT mt, SchemaDtVoc dtVoc, ReportContent fennemex, string filePath)
        {
            Dictionary<string, XmlElement> smap = mt.SmtMap;
            string logkey = mt.RootType;

            if(smap.ContainsKey(logkey))
            {
                XmlElement root = smap[logkey];
                root = (XmlElement)RenameNode(root, mt.RootName);
                XmlDocument doc = root.OwnerDocument;
                XmlElement element = doc.CreateElement("attributeValue");
                XmlNode node = root.FirstChild;
                while (node != null)
                {
                    // next is read first because ReplaceChild detaches node, after which its
                    // NextSibling is null.
                    XmlNode next = node.NextSibling;
                    // element is passed by ref and keeps whatever the previous iteration left in
                    // it, including a vocabulary clone assigned below.
                    GeneralHL7Node(node, ref element, mt, dtVoc, doc);
                    // GeneralHL7Node names element "TS" when no expansion happened; only then
                    // is the vocabulary looked up.
                    if (element.Name != "TS")
                    {
                        // ImportNode makes a deep copy owned by root's document, so the
                        // replacement works even if element was created in another document.
                        root.ReplaceChild(node.OwnerDocument.ImportNode(element, true), node);
                    }
                    else if (dtVoc.MDtVocMap.ContainsKey(node.Name))
                    {
                        element = (XmlElement)dtVoc.MDtVocMap[node.Name].CloneNode(true);
                        XmlElement typeElement = null;
                        string typeName = null;
                        if (element.Attributes["attributes"] != null)
                        {
                            // The "attributes" value names another vocabulary entry to use as the
                            // type. If it is absent or not in the map, the clone itself is used.
                            typeName = element.Attributes["attributes"].Value;
                        }
                        if (typeName != null && dtVoc.MDtVocMap.ContainsKey(typeName))
                        {
                            typeElement = dtVoc.MDtVocMap[typeName];
                        }
                        else
                        {
                            typeElement = element;
                        }
                        if (typeElement.FirstChild != null)
                        {
                            DtVocTypeParse(typeElement, dtVoc);
                        }
                        // The inserted element is named from node's attributeName attribute, so
                        // vocabulary-matched nodes need one.
                        typeElement = (XmlElement)RenameNode(typeElement, node.Attributes["attributeName"].Value);
                        root.ReplaceChild(node.OwnerDocument.ImportNode(typeElement, true), node);
                    }
                    node = next;
                }
                // The body is updated only after every top-level child has been replaced, and the
                // result is then saved under fileName.
                UpdateHL7Body(root, mt, fennemex, doc, filePath);
                EcgToHL7.SaveHL7(fileName, root, mt);
            }
        }       
    }
}
