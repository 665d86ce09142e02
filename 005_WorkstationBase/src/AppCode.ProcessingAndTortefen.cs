/*
 * Helpers that rename an XML element in place, run an asynchronous job behind a loading form, and
 * copy a file to an export path. The three methods share no state. ShowProcessing waits until the
 * loading form is disposed, then rethrows any exception the form recorded.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using System.Xml;
using System.IO;
using System.Linq.Expressions;

using Fennemex.Component;
using Fennemex.Common;
using Fennemex.Utilities;
using System.Runtime.CompilerServices;
using Fennemex.DAL;
using System.Threading.Tasks;
using Newtonsoft.Json.Linq;
using Newtonsoft.Json;
using System.Threading;
using System.Dynamic;
using Microsoft.CSharp.RuntimeBinder;

namespace Workstation.Base
{
    public partial class AppCode
    {
        /// <summary>
        /// 克隆一个节点，并更换该节点为新名称
        /// </summary>
        public static XmlElement RenameNode(XmlElement e, string newName)
        {
            XmlDocument doc = (XmlDocument)(e.OwnerDocument);
            XmlElement newElement = doc.CreateElement(e.Prefix, newName, e.NamespaceURI);

            // AppendChild moves a node that already has a parent, so FirstChild advances on each
            // pass until e is empty.
            while (e.HasChildNodes)
            {
                newElement.AppendChild(e.FirstChild);
            }

            XmlAttributeCollection attrCol = (XmlAttributeCollection)(e.Attributes);
            // Append detaches each attribute from e, so the count shrinks and index 0 always
            // points at the next attribute.
            while (attrCol.Count > 0)
            {
                newElement.Attributes.Append(attrCol[0]);
            }

            XmlNode parentNode = (XmlNode)(e.ParentNode);
            // A detached element still gets a renamed copy, but it is not placed in any tree.
            if (parentNode != null)
            {
                parentNode.ReplaceChild(newElement, e);
            }
            return newElement;
        }

        public static void ShowProcessing(string msg, Form owner, Func<object, Task> work, object workArg = null)
        {
            LoadingForm loadFrm = new LoadingForm(msg);
            dynamic loadArg = new ExpandoObject();
            loadArg.WorkFunc = loadFrm;
            loadArg.WorkArg = workArg;
            loadFrm.SetArg(work, loadArg);

            if (owner != null)
            {
                // Only the owner's top-level controls are toggled; nested controls follow their
                // container's Enabled state.
                foreach (Control c in owner.Controls)
                {
                    c.Enabled = false;
                }
                ModalDialogWithEnabledMinMax.Show(owner, loadFrm);

                //阻塞，为了解决阻塞问题，使用以下
                //loadFrm.ShowDialog() 会导致父窗体里的script标签的文档写入
                while (!loadFrm.IsDisposed)
                {
                    // Pumping messages with a 1 ms sleep keeps the owner painting while this
                    // method waits for the form to be disposed.
                    Application.DoEvents();
                    Thread.Sleep(1);
                }
                foreach (Control c in owner.Controls)
                {
                    c.Enabled = true;
                }
            }
            else{
                loadFrm.ShowDialog();
            }
            // An error from the work reaches the caller only after the form has closed.
            var hasError = loadFrm.WorkException != null;
            if (hasError)
            {
                throw loadFrm.WorkException;
            }
        }

        /// <summary>
        /// 导出文件为ZQECG格式
        /// </summary>
        public static void ExportToTortefen(string fileName, string originPath)
        {
            // A blank path or a missing source file makes the export do nothing, without an error.
            var noPath = string.IsNullOrWhiteSpace(originPath);
            if (noPath)
            {
                return;
            }
            FileInfo fi = new FileInfo(originPath);
            var missing = !fi.Exists;
            if (missing)
            {
                return;
            }
            // Passing true overwrites an existing file at fileName.
            fi.CopyTo(fileName, true);
        }
    }

}
