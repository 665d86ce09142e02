/*
 * Extends the standard cell style with extra text data: a format string, a list of per-segment
 * TextStyle entries, a tooltip text, a left padding string, a dash line setting and a multi-line
 * contrast flag. Each TextStyle takes its font and colors from a base cell style, so a segment
 * starts out matching the cell until a caller overrides what differs. ResetStyle clears only the
 * format text and the segment list. The tooltip, padding, dash line and contrast values are left
 * as they were.
 */
using System.Collections.Generic;
using System.Windows.Forms;

namespace Fennemex.Component
{
    public  class DataGridViewTextCellStyle: DataGridViewCellStyle
    {
        public class TextStyle
        {
            public int StyleIndex
            {
                get;
                set;
            }
            public string Text
            {
                get;
                set;
            }
            public System.Drawing.Font TextFont
            {
                get;
                set;
            }
            public System.Drawing.Color ForeColor
            {
                get;
                set;
            }
            public System.Drawing.Color BackColor
            {
                get;
                set;
            }

            /// <summary>
            /// StyleIndex and Text keep their defaults of 0 and null. Font is a reference type, so
            /// the segment shares the base style's Font object rather than holding its own copy. A
            /// null baseStyle throws on the first read.
            /// </summary>
            public TextStyle(System.Windows.Forms.DataGridViewCellStyle baseStyle)
            {
                this.TextFont = baseStyle.Font;
                this.ForeColor = baseStyle.ForeColor;
                this.BackColor = baseStyle.BackColor;
            }
        }

        public string StyleFormatText
        {
            get  
            {
                return this.styleFormatText; 
            }
            set  
            {
                this.styleFormatText = value;
            }
        }

        /// <summary>
        /// The list starts as null, and nothing in this class creates it, so callers must assign
        /// one before adding entries.
        /// </summary>
        public List<TextStyle> TextStyles
        {
            get
            {
                return this.textStyles;
            }
            set
            {
                this.textStyles = value;
            }
        }

        public DataGridViewCellStyle OriginalStyle
        {
            get
            {
                return this.originalStyle;
            }
            private set
            {
                this.originalStyle = value;
            }
        }

        public int DashLineStyle
        {
            get
            {
                return this.dashLineStyle;
            }
            set
            {
                this.dashLineStyle = value;
            }
        }

        public string ToopTipText
        {
            get
            {
                return this.toolTipText;
            }
            set
            {
                this.toolTipText = value;
            }
        }

        public string LeftPaddings 
        {
            get
            {
                return this.leftPaddings;
            }
            set
            {
                this.leftPaddings = value;
            }
        }

        private string styleFormatText;
        private List<TextStyle> textStyles;
        private DataGridViewCellStyle originalStyle;
        private int dashLineStyle;
        private string toolTipText;
        private string leftPaddings;

        public bool MultiLineContrast 
        {
            get
            {
                return this.multiLineContrast;
            }
            set
            {
                this.multiLineContrast = value;
            }
        }
        private bool multiLineContrast;

        public void ResetStyle()
        {
            this.StyleFormatText = "";
            // The null check lets ResetStyle run before any list has been assigned. An existing
            // list is emptied in place, so any other holder of the same list sees it cleared too.
            if (this.TextStyles != null)
            {
                this.TextStyles.Clear();
            }
        }
    }
}
