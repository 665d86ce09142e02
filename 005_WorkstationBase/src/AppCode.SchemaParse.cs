/*
 * Turns XML schema files into in-memory lookup tables of XmlElement nodes. MtComplexTypeParse
 * walks one schema node and recurses into its children. Its 'element' children become entries in
 * mt.SmtMap carrying type, documentation, nil flag and data type. A 'sequence' whose name is not
 * yet a key records the names of the type node's children in mt.NodeMap under the type name, while
 * a 'sequence' whose name is already a key is expanded into child nodes built from SmtMap.
 * SchemaDtVocParse and DtVocParse load the vocabulary schema and pass each top-level
 * xsd:complexType to DtVocComplexTypeParse, which gathers its annotations, sequence and
 * restriction into one element stored in dtVoc.MDtVocMap.
 */
using System;
using System.Collections.Generic;
using System.Xml;
using System.IO.Compression;
using Microsoft.EntityFrameworkCore;
using Newtonsoft.Json;
using System.Xml.Serialization;
using System.Security.Cryptography;
using System.Drawing.Imaging;
using Color = System.Drawing.Color;
using Fennemex;

namespace Workstation.Base
{
    public partial class AppCode
    {

        #region 医保内容处理	
        #region MT头文件XmlSchema解析处理
        /// <summary>
        /// Mt复杂类型节点处理
        /// </summary>
        /// <param name="xmlDoc"></param>
        /// <param name="mt"></param>
        /// <param name="pElement"></param>
        public static void MtComplexTypeParse(XmlDocument xmlDoc, SchemaMT mt, XmlNode pElement)
        {
            // element is shared across switch cases and loop passes; in the recording branch a
            // definition that is neither element nor simpleType keeps whatever element was set
            // last.
            XmlElement element = null;
            // sequence walks every child of pElement, not only sequence nodes; the switch below
            // dispatches on each child's tag name.
            XmlNode sequence = pElement.FirstChild;
            var name = string.Empty;
            //取得名字空间名及名字
            if (pElement.Attributes["name"] == null)
                return;
            // name is the key under which this type's child names are stored in mt.NodeMap; type
            // nodes without a name attribute returned just above and add nothing.
            name = pElement.Attributes["name"].Value;
            while (true)
            {
                if (sequence == null)
                    break;
                var celemntName = sequence.Name;
                var cname = string.Empty;
                // cname stays empty when the child has no name attribute; for a sequence node it
                // is the key looked up in mt.NodeMap.
                if (sequence.Attributes["name"] != null)
                    cname = sequence.Attributes["name"].Value;
                switch (celemntName)
                {
                    case "element":
                        {
                            // The new element is detached from the document and is kept only
                            // through mt.SmtMap, keyed by the same name, which the sequence
                            // expansion below reads.
                            element = xmlDoc.CreateElement(sequence.Attributes["name"].Value);
                            element.SetAttribute("name", sequence.Attributes["name"].Value);
                            var cType = string.Empty;
                            if (sequence.Attributes["type"] != null)
                                cType = sequence.Attributes["type"].Value;
                            element.SetAttribute("type", cType);
                            XmlNode cc = sequence.FirstChild;
                            while (true)
                            {
                                if (cc == null)
                                    break;
                                var cname1 = cc.Name;
                                #region 处理节点
                                // Only xsd:annotation children contribute attributes; any other
                                // child of the schema element is passed over.
                                if (cname1 == "xsd:annotation")
                                {
                                    var cElem = cc.FirstChild;
                                    while (true)
                                    {
                                        if (cElem == null)
                                            break;
                                        var cname11 = cElem.Name;
                                        if (cname11 == "xsd:documentationforMT")
                                        {
                                            // eName defaults to object when the documentation node
                                            // has no type attribute, so only an explicit type of
                                            // Null sets nilflag.
                                            var eName = "object";
                                            if (cElem.Attributes["type"] != null)
                                                eName = cElem.Attributes["type"].Value;
                                            // The first documentation node wins; a later one with
                                            // the same tag is ignored because the attribute
                                            // already exists.
                                            if (!element.HasAttribute(cname11))
                                            {
                                                element.SetAttribute(cname11, cElem.FirstChild.Value);
                                                if (eName == "Null")
                                                {
                                                    element.SetAttribute("nilflag", "true");
                                                }
                                            }
                                        }
                                        else if (cname11 == "xsd:datatypereferenceVocabulary")
                                        {
                                            var dValue = cElem.FirstChild.Value;
                                            var dName = string.Empty;
                                            if (cElem.Attributes["name"] != null)
                                                dName = cElem.Attributes["name"].Value;
                                            if (!element.HasAttribute(cname11))
                                            {
                                                // The vocabulary reference text is stored as
                                                // datetype, and its name attribute, when present and
                                                // non-empty, as typeMark.
                                                element.SetAttribute("datetype", dValue);
                                                if (dName != string.Empty)
                                                    element.SetAttribute("typeMark", dName);
                                            }
                                            // Leaving the loop here means annotation children
                                            // after the vocabulary reference are not read.
                                            break;
                                        }
                                        cElem = cElem.NextSibling;
                                    }
                                }
                                #endregion

                                cc = cc.NextSibling;
                            }
                            // The element is registered under its name attribute, so elements with
                            // the same name in different types are assigned to the same key.
                            mt.SmtMap[element.Attributes["name"].Value] = element;
                        }
                        break;
                    case "sequence":
                        {
                            // A sequence whose name matches a type recorded earlier is expanded
                            // instead of recorded: each stored child name becomes a new element
                            // appended to pElement.
                            if (mt.NodeMap.ContainsKey(cname))
                            {
                                var children = mt.NodeMap[cname];
                                // Removing the key means a list is expanded once; a later sequence
                                // with the same name falls to the recording branch and starts a
                                // new list.
                                mt.NodeMap.Remove(cname);
                                foreach (var item in children)
                                {
                                    var elemName = item;
                                    // The stored name is used as the tag name, so it must be a
                                    // valid XML name or CreateElement throws.
                                    var child = xmlDoc.CreateElement(elemName);

                                    child.SetAttribute("name", item);
                                    // Appending changes the loaded schema document itself; the
                                    // return below stops the outer loop before it would reach
                                    // these new children.
                                    pElement.AppendChild(child);
                                    child.SetAttribute("name", item);
                                    // Attributes come from the entry made by the element case, so
                                    // those element nodes must be parsed before this sequence is
                                    // expanded.
                                    var attributeElement = mt.SmtMap[item];
                                    if (attributeElement == null)
                                        continue;
                                    if (attributeElement.HasAttribute("type"))
                                        child.SetAttribute("type", attributeElement.GetAttribute("type"));
                                    // The element case stores the documentation as
                                    // "xsd:documentationforMT"; it is copied to the child as
                                    // "documentforMT".
                                    if (attributeElement.HasAttribute("xsd:documentationforMT"))
                                        child.SetAttribute("documentforMT", attributeElement.GetAttribute("xsd:documentationforMT"));
                                    if (attributeElement.HasAttribute("nilflag"))
                                        child.SetAttribute("nilflag", attributeElement.GetAttribute("nilflag"));
                                    if (attributeElement.HasAttribute("datetype"))
                                        child.SetAttribute("datetype", attributeElement.GetAttribute("datetype"));
                                    if (attributeElement.HasAttribute("typeMark"))
                                        child.SetAttribute("typeMark", attributeElement.GetAttribute("typeMark"));
                                }
                                // After an expansion the remaining children of pElement are not
                                // visited.
                                return;
                            }

                            // parent walks all children of pElement, this sequence node included,
                            // and each one must carry a name attribute because it is read
                            // unchecked.
                            var parent = pElement.FirstChild;
                            var parentName = string.Empty;
                            // Elements are built under a separate element, and pElement keeps
                            // referring to the schema node. When the type name is not yet in
                            // NodeMap, mt.RootType is used as the tag name instead.
                            XmlElement built = mt.NodeMap.ContainsKey(name) ? xmlDoc.CreateElement(name) : xmlDoc.CreateElement(mt.RootType);
                            while (true)
                            {
                                if (parent == null)
                                    break;

                                parentName = parent.Attributes["name"].Value;

                                XmlNode define = parent.FirstChild;
                                while (true)
                                {
                                    if (define == null)
                                        break;

                                    // An element definition starts a new element and a simpleType
                                    // clears it so nothing is appended for that definition.
                                    if (define.Name == "element")
                                    {
                                        element = xmlDoc.CreateElement(define.Attributes["name"].Value);
                                        element.SetAttribute("name", define.Attributes["name"].Value);
                                    }
                                    else if (define.Name == "simpleType")
                                    {
                                        element = null;
                                    }
                                    // The break at the end makes this loop run at most once per
                                    // definition; it acts as a guarded block skipped when element
                                    // is null.
                                    while (true)
                                    {
                                        if (element == null)
                                            break;

                                        // Each built element gets the xsd namespace attribute that
                                        // EcgToHL7.GetNameSpaceAttribute returns for the XML
                                        // Schema URI.
                                        var cAttribute = EcgToHL7.GetNameSpaceAttribute(xmlDoc, "http://www.w3.org/2001/XMLSchema", "xsd");
                                        element.Attributes.SetNamedItem(cAttribute);

                                        XmlNode schemaElement = define.FirstChild;
                                        while (true)
                                        {
                                            if (schemaElement == null)
                                                break;

                                            var schemaName = schemaElement.Name;

                                            #region 处理节点
                                            if (schemaName == "xsd:annotation")
                                            {
                                                var definition = schemaElement.FirstChild;
                                                while (true)
                                                {
                                                    if (definition == null)
                                                        break;
                                                    // The first child's Value is read for every
                                                    // annotation child before its tag is checked, so
                                                    // each of them needs a child node.
                                                    var schemaValue = definition.FirstChild.Value;

                                                    if (definition.Name == "xsd:documentationforMT")
                                                    {
                                                        if (!element.HasAttribute(definition.Name))
                                                        {
                                                            // The attribute keeps the tag name
                                                            // xsd:documentationforMT, matching the element case,
                                                            // and is set only once per element.
                                                            element.SetAttribute(definition.Name, schemaValue);
                                                            if (definition.Attributes["type"] != null)
                                                            {
                                                                var cType = definition.Attributes["type"].Value;
                                                                if (cType == "Null")
                                                                {
                                                                    element.SetAttribute("nilflag", "true");
                                                                }
                                                            }
                                                        }
                                                    }

                                                    if (definition.Name == "xsd:datatypereferenceVocabulary")
                                                    {
                                                        if (!element.HasAttribute(definition.Name))
                                                        {
                                                            element.SetAttribute("datetype", schemaValue);
                                                            if (definition.HasChildNodes)
                                                            {

                                                                // If several xsd:maximumLength children exist the
                                                                // last one wins and the value of its first attribute
                                                                // becomes length, so a maximumLength with value 20
                                                                // gives length 20.
                                                                XmlNodeList childList = definition.ChildNodes;
                                                                XmlNode xnode = null;
                                                                foreach (XmlNode xn in childList)
                                                                    if (xn.Name == "xsd:maximumLength")
                                                                        xnode = xn;
                                                                if (xnode != null)
                                                                    element.SetAttribute("length", xnode.Attributes[0].Value);
                                                            }
                                                        }
                                                        // As in the element case, annotation children after
                                                        // the vocabulary reference are skipped.
                                                        break;
                                                    }
                                                    definition = definition.NextSibling;
                                                }
                                            }
                                            #endregion

                                            schemaElement = schemaElement.NextSibling;
                                        }

                                        // AppendChild moves a node that is already under built, so
                                        // an element reused from the previous step ends up once,
                                        // at the end.
                                        built.AppendChild(element);
                                        break;
                                    }

                                    define = define.NextSibling;
                                }

                                // Every child of pElement adds its name, so children a and b give
                                // NodeMap[name] = [a, b]; a second unexpanded sequence in the same
                                // type appends them again.
                                if (mt.NodeMap.ContainsKey(name))
                                {
                                    mt.NodeMap[name].Add(parentName);
                                }
                                else
                                {
                                    var nodeItem = new List<string> { parentName };
                                    mt.NodeMap[name] = nodeItem;
                                }

                                // parentName is reset per child only by the read above; the loop
                                // ends after the last child of pElement.
                                parent = parent.NextSibling;
                            }
                        }
                        break;
                    default:
                        // Any other child is parsed recursively with the same mt, so nested named
                        // nodes share SmtMap and NodeMap with this call.
                        MtComplexTypeParse(xmlDoc, mt, sequence);
                        break;
                }

                // Siblings are processed in document order, which decides whether a sequence is
                // recorded or expanded.
                sequence = sequence.NextSibling;
            }
        }
        //词汇约束XmlSchema解析处理
        #endregion
        #region DtVoc头文件XmlSchema解析处理
        /// <summary>
        /// DtVoc文档解析
        /// </summary>
        /// <returns>返回一个DtVoc对象</returns>
        public static SchemaDtVoc SchemaDtVocParse()
        {
            //词汇头文件全路径名
            string dtVocFilePath = System.IO.Path.Combine(MtData.DataPath, MtID.DT_VOC_QC_FILE_NAME);
            // A missing or malformed file is only reported to the console by DtVocParse; the
            // returned object then holds whatever entries were added before the failure, none if
            // loading failed.
            SchemaDtVoc dtVoc = new SchemaDtVoc();
            DtVocParse(dtVocFilePath, dtVoc);
            return dtVoc;
        }

        /// <summary>
        /// DtVoc文档解析
        /// </summary>
        /// <param name="filePath">文件路径</param>
        /// <param name="dtVoc">返回一个DtVoc对象</param>
        public static void DtVocParse(string filePath, SchemaDtVoc dtVoc)
        {
            XmlDocument xmlDoc = new XmlDocument();
            // Any exception from loading or parsing is written to the console and swallowed, so
            // callers get no error signal.
            try
            {
                //加载XML文档
                xmlDoc.Load(filePath);
                //取得schema根节点
                XmlNode schemaElement = xmlDoc.DocumentElement.FirstChild;
                // Only direct children of the document element named xsd:complexType are handed
                // on; other top-level nodes are skipped.
                while (true)
                {
                    if (schemaElement == null)
                        break;

                    var schemaName = schemaElement.Name;

                    if (schemaName == "xsd:complexType")
                    {
                        DtVocComplexTypeParse(xmlDoc, dtVoc, schemaElement);
                    }
                    schemaElement = schemaElement.NextSibling;
                }
            }
            catch (Exception ex) { Console.WriteLine(ex.ToString()); }
        }

        /// <summary>
        /// DtVoc复杂类型节点处理
        /// </summary>
        /// <param name="xmlDoc"></param>
        /// <param name="dtVoc"></param>
        /// <param name="pElement"></param>
        public static void DtVocComplexTypeParse(XmlDocument xmlDoc, SchemaDtVoc dtVoc, XmlNode pElement)
        {
            // The type node must have a name attribute; when called from DtVocParse a missing one
            // throws into its catch and ends the whole file.
            var sequence = pElement.FirstChild;
            var name = pElement.Attributes["name"].Value;
            // parent is a detached element named after the type; the sequence, annotation and
            // restriction handlers all add to it.
            XmlElement parent = xmlDoc.CreateElement(name);
            while (true)
            {
                if (sequence == null)
                {
                    break;
                }
                var celemntName = sequence.Name;

                var cvalue = string.Empty;

                if (celemntName == "xsd:sequence")
                {
                    // DtVocSequenceParse receives the sequence node together with the type element
                    // it fills.
                    DtVocSequenceParse(xmlDoc, sequence, parent);
                }
                if (celemntName == "xsd:annotation")
                {
                    XmlNode annotation = sequence.FirstChild;
                    while (true)
                    {
                        if (annotation == null)
                            break;

                        // cvalue is taken from the first child of every annotation child, so each
                        // one needs a child node such as text.
                        cvalue = annotation.FirstChild.Value;

                        if (annotation.Name == "xsd:documentationforMT")
                        {
                            // Annotations are copied as child elements with the same tag and the
                            // text as content, while MtComplexTypeParse stores them as attributes
                            // instead.
                            XmlElement annotationElement = xmlDoc.CreateElement(annotation.Name);
                            annotationElement.InnerText = cvalue;
                            parent.AppendChild(annotationElement);
                        }
                        if (annotation.Name == "xsd:datatypereferenceVocabulary")
                        {
                            XmlElement annotationElement = xmlDoc.CreateElement(annotation.Name);
                            annotationElement.InnerText = cvalue;
                            parent.AppendChild(annotationElement);
                            // Annotation children after the vocabulary reference are not read.
                            break;
                        }
                        annotation = annotation.NextSibling;
                    }
                }

                if (celemntName == "xsd:restriction")
                {
                    // Only the first attribute of the restriction is compared, whatever its name;
                    // only CD.vocabulary restrictions reach DtVocAttributeParse.
                    var RestrictionName = sequence.Attributes[0].Value;
                    if (RestrictionName == "CD.vocabulary")
                        DtVocAttributeParse(sequence, parent);
                }
                sequence = sequence.NextSibling;
            }
            // The entry key is the element's tag, which equals the complexType's name attribute.
            dtVoc.MDtVocMap[parent.Name] = parent;
        }
        #endregion
        #endregion
    }
}
