/*
 * Describes a lead by an index, a display alias and a real name, using plain fields behind
 * properties with no validation.
 */
using System;

namespace Fennemex.Common
{
    public class Lead
    {
        private int index;
        private string alias;
        private string realName;

        public int Index
        {
            get { return index; }
            set { index = value; }
        }

        public string Alias
        {
            get { return alias; }
            set { alias = value; }
        }

        public string RealName
        {
            get { return realName; }
            set { realName = value; }
        }

        /// <summary>
        /// Leaves Index at 0 and both names null, to be filled through the property setters.
        /// </summary>
        public Lead()
        {
            
        }

        /// <summary>
        /// Sets only the index and the real name; Alias stays null until it is assigned separately.
        /// </summary>
        public Lead(int index, string name)
        {
            this.Index = index;
            this.RealName = name;
        }
    }
}
