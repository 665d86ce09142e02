/*
 * Holds an integer index paired with a float value and a text label, as a mutable value type whose
 * properties read and write the backing fields directly.
 */
using System;

namespace Fennemex.Common
{
    public struct EcgAttr
    {
        private int index;
        private float value;
        private string text;

        public int Index
        {
            get { return index; }
            set { index = value; }
        }

        public float Value
        {
            get { return value; }
            set { this.value = value; }
        }

        public string Text
        {
            get { return text; }
            set { text = value; }
        }

        /// <summary>
        /// The ": this()" call zero-fills every field first, so the struct is fully assigned before
        /// its property setters run; text is then set to an empty string instead of being left
        /// null.
        /// </summary>
        public EcgAttr(int index, float value)
            : this()
        {
            this.Index = index;
            this.Value = value;
            this.text = "";
        }
    }
}
