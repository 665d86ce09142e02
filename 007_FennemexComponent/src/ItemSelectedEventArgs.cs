/*
 * Defines a list item that pairs an arbitrary value with display text, and an event payload that
 * carries a selected item together with its index.
 */
using System;

namespace Fennemex.Component
{
    [Serializable]
    public class ListBoxItem
    {
        private object _itemValue;

        private string _itemText;

        public object ItemValue { get => _itemValue; set => _itemValue = value; }

        public string ItemText { get => _itemText; set => _itemText = value; }

        public ListBoxItem()
        {
        }

        public ListBoxItem(object value, string text)
        {
            this.ItemText = text;
            this.ItemValue = value;

        }

        /// <summary>
        /// Returns the display text, so a control that shows items through ToString lists ItemText;
        /// a null ItemText yields null.
        /// </summary>
        public override string ToString()
        {
            return this.ItemText;
        }
    }

    public class ItemSelectedEventArgs
    {
        private ListBoxItem _selectedItem;

        private int _selectedIndex;

        public ListBoxItem SelectedItem { get => _selectedItem; set => _selectedItem = value; }

        public int SelectedIndex { get => _selectedIndex; set => _selectedIndex = value; }

        /// <summary>
        /// Both values are stored as given, and nothing checks that the index matches the item's
        /// position.
        /// </summary>
        public ItemSelectedEventArgs(ListBoxItem selectedItem, int selectedIndex)
        {
            this.SelectedItem = selectedItem;
            this.SelectedIndex = selectedIndex;
        }
    }
}
