/*
 * Pairs an arbitrary value with its display text, plus an integer id, a sort string and a free tag
 * object, all settable after construction.
 */
namespace Fennemex.Common
{
    public class ListItem
    {
        private string itemText;
        private object itemValue;
        private int id;
        private string sort;
        private object tag;

        public ListItem()
        {

        }

        /// <summary>
        /// Only the value and the text are set here; Id stays 0, and Sort and Tag stay null.
        /// </summary>
        public ListItem(object val, string text)
        {
            this.itemValue = val;
            this.itemText = text;
        }


        public string Text
        {
            get { return itemText; }
            set { itemText = value; }
        }

        public object Value
        {
            get { return itemValue; }
            set { itemValue = value; }
        }

        public int Id
        {
            get { return id; }
            set { id = value; }
        }

        public string Sort
        {
            get { return sort; }
            set { sort = value; }
        }

        public object Tag
        {
            get { return tag; }
            set { tag = value; }
        }

        /// <summary>
        /// Returning the text makes controls that show items through ToString, such as WinForms
        /// list and combo boxes, display Text; an item built without text therefore yields null.
        /// </summary>
        public override string ToString()
        {
            return itemText;
        }

    }
}
