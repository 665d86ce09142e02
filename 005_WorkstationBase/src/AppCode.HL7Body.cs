/*
 * Fills an XML template in place with the values of one report and removes the template's helper
 * attributes. UpdateHL7Body walks the tree depth first. It decides what to write into each element
 * child from the name of its parent and the name of the child, hands the children of author,
 * custodian and component to EcgToHL7, and clears zid, zname and ztype through UpdateHL7Node on
 * each element it visits whose name is not mt.RootName. GeneralHL7Node and DtVocTypeParse build
 * trees from schema maps: a child whose name is a map key is swapped for the mapped element,
 * renamed to the child's zid value, and expanded recursively. Every loop reads the next sibling
 * before it replaces or removes a node, so the walk goes on past that node.
 */
using System.Diagnostics.PerformanceData;
using System.Reflection.Emit;
using System.Xml;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Fennemex.Component;
using Fennemex.Utilities;

namespace Workstation.Base
{
    public partial class AppCode
    {
        /// <summary>
        /// Recursive pass over element's children. Each element child is first given its values,
        /// then visited itself, so the elements added under patient are also visited and cleaned.
        /// </summary>
        public static void UpdateHL7Body(XmlElement element, SchemaMT mt, ReportContent fennemex, XmlDocument xmlDoc, string filePath)
        {
            // The element named mt.RootName keeps its own attributes; only the elements below it
            // are cleaned.
            if (element.Name != mt.RootName)
            {
                UpdateHL7Node(element);
            }
            XmlNode n = element.FirstChild;
            while (true)
            {
                if (n != null)
                {
                    if (n is XmlElement)
                    {
                        XmlElement child = (XmlElement)n;
                        // pName is the name of the element being walked, not of the child. For
                        // example, an id child gets different attributes under the root, under
                        // patientRole and under encounter.
                        string pName = element.Name;
                        string cName = n.Name;
                        if (pName == mt.RootName)
                        {
                            if (cName == "id")
                            {
                                child.SetAttribute("extension", fennemex.patientInfo.pid);
                                child.RemoveAttribute("assigningAuthorityName");
                                child.RemoveAttribute("root");
                            }
                            else if (cName == "code")
                            {
                                // These literal values are written as they stand, whatever the
                                // report contains.
                                child.SetAttribute("code", "REPORT_CODE");
                                child.SetAttribute("codeSystem", "REPORT_SYSTEM");
                                child.SetAttribute("displayName", "REPORT_NAME");
                                child.RemoveAttribute("codeSystemName");
                                child.RemoveAttribute("nullFlavor");
                            }
                            else if (cName == "effectiveTime")
                            {
                                // Only low children of effectiveTime are kept, and each of them
                                // gets the report's createTime as its value.
                                XmlNode timeNode = n.FirstChild;
                                XmlNode removeNode = null;
                                while (timeNode != null)
                                {
                                    if (timeNode.Name != "low")
                                    {
                                        // The next sibling is read before RemoveChild, so the loop
                                        // carries on past the detached node.
                                        removeNode = timeNode;
                                        timeNode = timeNode.NextSibling;
                                        n.RemoveChild(removeNode);
                                    }
                                    else
                                    {
                                        ((XmlElement)timeNode).SetAttribute("value", fennemex.createTime);
                                        timeNode = timeNode.NextSibling;
                                    }
                                }
                            }
                        }
                        else if (pName == "patientRole")
                        {
                            if (cName == "id")
                            {
                                child.SetAttribute("extension", fennemex.patientInfo.pid);
                                // Under patientRole both root and extension are set to the patient
                                // id.
                                child.SetAttribute("root", fennemex.patientInfo.pid);
                                child.RemoveAttribute("assigningAuthorityName");
                            }
                            else if (cName == "patient")
                            {
                                XmlNode m = n.FirstChild;
                                while (m != null)
                                {
                                    string mName = m.Name;
                                    if (mName == "name")
                                    {
                                        // The name is appended as a new text node, so any text the
                                        // template already has in name stays in front of it.
                                        XmlText newText = xmlDoc.CreateTextNode(fennemex.patientInfo.name);
                                        m.AppendChild(newText);
                                    }
                                    else if (mName == "ageUnitCode")
                                    {
                                        // A "Y" unit is written as "a" and any other unit is
                                        // copied. For example, "Y" gives code="a", while "M" gives
                                        // code="M".
                                        string unit = fennemex.patientInfo.ageUnit == "Y" ? "a" : fennemex.patientInfo.ageUnit;
                                        ((XmlElement)m).SetAttribute("code", unit);
                                        ((XmlElement)m).SetAttribute("codeSystem", "AGE_UNIT_SYSTEM");
                                        ((XmlElement)m).RemoveAttribute("displayName");
                                        ((XmlElement)m).RemoveAttribute("nullFlavor");
                                        ((XmlElement)m).RemoveAttribute("codeSystemName");
                                    }
                                    else if (mName == "birthTime")
                                    {
                                        ((XmlElement)m).SetAttribute("value", fennemex.patientInfo.birthdate);
                                    }
                                    else if (mName == "administrativeGenderCode")
                                    {
                                        ((XmlElement)m).SetAttribute("code", "GENDER_CODE");
                                        ((XmlElement)m).SetAttribute("displayName", "GENDER_NAME");
                                        ((XmlElement)m).SetAttribute("codeSystem", "GENDER_SYSTEM");
                                        ((XmlElement)m).RemoveAttribute("codeSystemName");
                                        ((XmlElement)m).RemoveAttribute("nullFlavor");
                                    }
                                    m = m.NextSibling;
                                }
                                // An age element is added only when the unit is not "Y". For
                                // example, unit "M" with age 5 adds an age element with unit "M"
                                // and text 5.
                                if (fennemex.patientInfo.ageUnit != "Y")
                                {
                                    XmlElement ageElement = xmlDoc.CreateElement("age");
                                    ageElement.SetAttribute("unit", fennemex.patientInfo.ageUnit);
                                    // A null age gives an age element with empty text rather than
                                    // no element.
                                    XmlText ageText = xmlDoc.CreateTextNode(fennemex.patientInfo.age.HasValue ? fennemex.patientInfo.age.ToString() : "");
                                    ageElement.AppendChild(ageText);
                                    n.AppendChild(ageElement);
                                }
                                // A pid element is added to patient on every visit, after the
                                // sibling loop, so that loop never sees it. Elements already named
                                // pid are not checked.
                                XmlElement pidElement = xmlDoc.CreateElement("pid");
                                XmlText pidText = xmlDoc.CreateTextNode(fennemex.patientInfo.pid);
                                pidElement.AppendChild(pidText);
                                n.AppendChild(pidElement);
                            }
                        }
                        else if (pName == "encounter")
                        {
                            if (cName == "id")
                            {
                                child.SetAttribute("extension", fennemex.patientInfo.pid);
                                child.RemoveAttribute("assigningAuthorityName");
                                child.RemoveAttribute("root");
                            }
                        }
                        else if (pName == "author")
                        {
                            // Every element child of author goes to EcgToHL7, whatever its name;
                            // custodian and component below work the same way.
                            EcgToHL7.UpdateHL7AuthorInfo(child, fennemex);
                        }
                        else if (pName == "custodian")
                        {
                            EcgToHL7.UpdateHL7OrganizationInfo(child);
                        }
                        else if (pName == "component")
                        {
                            EcgToHL7.UpdateHL7DataInfo(child, fennemex, filePath);
                        }

                        // Children with content are walked recursively. Empty children are only
                        // stripped of their helper attributes.
                        if (n.FirstChild != null)
                        {
                            UpdateHL7Body(child, mt, fennemex, xmlDoc, filePath);
                        }
                        else
                        {
                            UpdateHL7Node(child);
                        }
                    }
                    // The next sibling is read only after child's whole subtree has been
                    // processed.
                    n = n.NextSibling;
                }
                else
                {
                    return;
                }
            }
        }

        /// <summary>
        /// Clears the three helper attributes that the template carries on its elements. An element
        /// that lacks one of them is left as it is.
        /// </summary>
        public static void UpdateHL7Node(XmlElement element)
        {
            if (element.Attributes["zid"] != null)
            {
                element.RemoveAttribute("zid");
            }
            if (element.Attributes["zname"] != null)
            {
                element.RemoveAttribute("zname");
            }
            if (element.Attributes["ztype"] != null)
            {
                element.RemoveAttribute("ztype");
            }
        }

        /// <summary>
        /// The result comes back through item. A match in mt.SmtMap gives the mapped element
        /// renamed to pElement's zid. No match gives item renamed to "TS", and callers read that
        /// name as "no template".
        /// </summary>
        public static void GeneralHL7Node(XmlNode pElement, ref XmlElement item, SchemaMT mt, SchemaDtVoc dtVoc, XmlDocument xmlDoc)
        {
            // newItem is handed by ref to each recursive call on a child, which overwrites it, so
            // after each call its name tells whether that child matched SmtMap.
            XmlElement newItem = xmlDoc.CreateElement("TS");
            if (mt.SmtMap.ContainsKey(pElement.Name))
            {
                item = mt.SmtMap[pElement.Name];
                // A matched pElement needs a zid attribute, because a missing one makes
                // Attributes["zid"] null and reading Value throws.
                item = RenameNode(item, pElement.Attributes["zid"].Value);
            }
            else
            {
                item = RenameNode(item, "TS");
                return;
            }
            var child = item.FirstChild;
            while (true)
            {
                if (child != null)
                {
                    // Next is saved before the child can be replaced, because the replacement
                    // takes the child's place among its siblings.
                    XmlNode Next = child.NextSibling;
                    GeneralHL7Node(child, ref newItem, mt, dtVoc, xmlDoc);
                    if (newItem.Name != "TS")
                    {
                        // ImportNode makes a deep copy owned by child's document. ReplaceChild
                        // rejects a node that belongs to another document.
                        item.ReplaceChild(child.OwnerDocument.ImportNode(newItem, true), child);
                    }
                    else if (dtVoc.MDtVocMap.ContainsKey(child.Name))
                    {
                        // When a child has no SmtMap template, MDtVocMap is tried. A child found
                        // in neither map is left unchanged.
                        newItem = dtVoc.MDtVocMap[child.Name];
                        XmlElement newElement = null;
                        string v = null;
                        if (newItem.Attributes["value"] != null)
                        {
                            v = newItem.Attributes["value"].Value;
                        }
                        // One step of indirection: if the entry's value attribute is itself a key,
                        // that entry is used instead. For example, entry A with value="B", where B
                        // is a key, is replaced by entry B.
                        if (v != null && dtVoc.MDtVocMap.ContainsKey(v))
                        {
                            newElement = dtVoc.MDtVocMap[v];
                        }
                        else
                        {
                            newElement = newItem;
                        }
                        if (newElement.FirstChild != null)
                        {
                            DtVocTypeParse(newElement, dtVoc);
                        }
                        // The replacement is named after the child's zid, so the child must carry
                        // that attribute.
                        newElement = RenameNode(newElement, child.Attributes["zid"].Value);
                        item.ReplaceChild(child.OwnerDocument.ImportNode(newElement, true), child);
                    }
                    child = Next;
                }
                else
                {
                    return;

                }
            }
        }

        /// <summary>
        /// Replaces each child of item whose name is a key in MDtVocMap with an expanded, renamed
        /// copy of that entry, working in place on item. Children whose names are not keys stay as
        /// they are.
        /// </summary>
        public static void DtVocTypeParse(XmlElement item, SchemaDtVoc dtVoc)
        {
            XmlNode n = item.FirstChild;
            while (true)
            {
                if (n != null)
                {
                    string refid = string.Empty;
                    // Next is captured first because ReplaceChild takes n out of the tree.
                    XmlNode Next = n.NextSibling;
                    refid = n.Name;
                    if (dtVoc.MDtVocMap.ContainsKey(refid))
                    {
                        // A deep clone is inserted, so the entry in MDtVocMap keeps its own
                        // children unchanged.
                        XmlElement newElement = (XmlElement)dtVoc.MDtVocMap[refid].CloneNode(true);
                        // A copied entry that has children is expanded first; either way the
                        // copy, renamed, replaces the original child.
                        if (newElement.FirstChild != null)
                        {
                            DtVocTypeParse(newElement, dtVoc);
                        }
                        // The copy takes the replaced child's zid as its name, so each matching
                        // child must have a zid attribute.
                        newElement = (XmlElement)RenameNode(newElement, n.Attributes["zid"].Value);
                        item.ReplaceChild(newElement, n);
                    }
                    n = Next;
                }
                else
                {
                    return;

                }

            }
        }
    }
}
