/*
 * Bundles what one property row needs for editing: a key, a UserControl editor, the TextBox that
 * shows the value, a measure-parameter flag, a change handler and a flag about typing into the
 * text box. The constructor fills only the key, the editor and the typing flag, so EditingControl,
 * IsMeasureParameter and ValueChangeEventHandler stay null or false until a caller assigns them.
 */
using System;
using System.Windows.Forms;

namespace Fennemex.Common
{
    public class PropertyEditorInfo
    {        private string _Key;

        public string Key
        {
            get { return this._Key; }
            set { this._Key = value; }
        }

        private System.Windows.Forms.UserControl _Editor;

        public System.Windows.Forms.UserControl Editor
        {
            get { return this._Editor; }
            set { this._Editor = value; }
        }

        private System.Windows.Forms.TextBox _EditingControl;

        public System.Windows.Forms.TextBox EditingControl
        {
            get { return this._EditingControl; }
            set { this._EditingControl = value; }
        }

        private bool _IsMeasureParameter;

        public bool IsMeasureParameter
        {
            get { return this._IsMeasureParameter; }
            set { this._IsMeasureParameter = value; }
        }

        private System.EventHandler _ValueChangeEventHandler;

        public System.EventHandler ValueChangeEventHandler
        {
            get { return this._ValueChangeEventHandler; }
            set { this._ValueChangeEventHandler = value; }
        }

        /// <summary>
        /// 为真时文本框不接受键入，只能通过编辑器修改
        /// </summary>
        public bool isTextEditable;

        /// <summary>
        /// Nothing here checks key or editor for null; both are stored exactly as given.
        /// </summary>
        public PropertyEditorInfo(string key, System.Windows.Forms.UserControl editor, bool isTextEditable)
        {
            Key = key;
            Editor = editor;
            this.isTextEditable = isTextEditable;
        }

    }
}
