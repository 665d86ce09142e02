/*
 * Orders WinForms controls for sorting: simple input and display controls first, then containers,
 * a parent after any control it directly holds, and forms last; descending direction reverses the
 * whole order.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.ComponentModel;

namespace Fennemex.Common
{
    public class ControlResizeComparer : IComparer<Control>
    {
        ListSortDirection direction;

        public ControlResizeComparer(ListSortDirection direction)
        {
            this.direction = direction;
        }

        public int Compare(Control x, Control y)
        {
            // Descending negates the result, so a Label against a Panel yields -1 ascending and 1
            // descending.
            var reVal = getPriority(x, y);
            if (this.direction == ListSortDirection.Descending) reVal *= -1;
            return reVal;
        }

        public int getPriority(Control x, Control y)
        {
            if (x.Equals(y)) return 0;

            // The types of x are tested before those of y, so when both are such simple controls,
            // x ranks first.
            if (x is Label) return -1;
            if (x is Button) return -1;
            if (x is ComboBox) return -1;
            if (x is TextBox) return -1;
            if (x is DateTimePicker) return -1;

            if (y is Label) return 1;
            if (y is Button) return 1;
            if (y is ComboBox) return 1;
            if (y is TextBox) return 1;
            if (y is DateTimePicker) return 1;

            if (x is Form) return 1;
            if (y is Form) return -1;

            if (x.Controls.Contains(y)) return 1;
            if (y.Controls.Contains(x)) return -1;

            // TableLayoutPanel is tested before Panel, from which it derives, so it ranks after
            // plain panels.
            if (x is TableLayoutPanel) return 1;
            if (y is TableLayoutPanel) return -1;
            if (x is TabControl) return 1;
            if (y is TabControl) return -1;
            if (x is Panel) return 1;
            if (y is Panel) return -1;

            return 0;
        }
    }
}
