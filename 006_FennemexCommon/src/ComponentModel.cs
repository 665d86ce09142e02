/*
 * Shows an object's properties with translated category and display names. InfCustomTypeDescriptor
 * wraps the object and puts each descriptor that TypeDescriptor finds inside a PropertyDes.
 * PropertyDes passes every value, reset, serialization and type query to the wrapped descriptor.
 * It only replaces the two label strings with entries looked up in CommonValues.Langs.
 */
using System;
using System.Collections;
using System.Windows.Forms;
using System.ComponentModel;
using System.Collections.Generic;

namespace Fennemex.Common
{
    public partial class InfCustomTypeDescriptor : CustomTypeDescriptor
    {
        private object instance;

        public InfCustomTypeDescriptor(object instance)
        {
            this.instance = instance;
        }
        /// <summary>
        /// Builds a new collection on each call and passes the attribute filter through unchanged.
        /// </summary>
        public override PropertyDescriptorCollection GetProperties(Attribute[] attributes)
        {
            List<PropertyDes> list = new List<PropertyDes>();
            IEnumerator itor = (TypeDescriptor.GetProperties(instance, attributes) as PropertyDescriptorCollection).GetEnumerator();
            while (itor.MoveNext())
            {
                PropertyDescriptor pd = itor.Current as PropertyDescriptor;
                list.Add(new PropertyDes(pd));
            }

            PropertyDescriptor[] listArray = list.ToArray();
            return new PropertyDescriptorCollection(listArray);
        }
        
        /// <summary>
        /// Names the wrapped object as the owner, so edits made through the descriptors go to that
        /// object and not to this wrapper.
        /// </summary>
        public override object GetPropertyOwner(PropertyDescriptor pd)
        {
            return instance;
        }
    }

    public class PropertyDes : PropertyDescriptor
    {
        private PropertyDescriptor _propDes;
        public PropertyDes(PropertyDescriptor propDes)
            : base(propDes)
        {
            this._propDes = propDes;
            string category = base.Category;
            string displayName = base.DisplayName;
        }

        public override object GetValue(object component) { return _propDes.GetValue(component); }
        public override void ResetValue(object component) { _propDes.ResetValue(component); }
        public override void SetValue(object component, object value) { _propDes.SetValue(component, value); }
        public override bool ShouldSerializeValue(object component) { return _propDes.ShouldSerializeValue(component); }

        public override Type ComponentType { get { return _propDes.ComponentType; } }
        public override bool IsReadOnly { get { return _propDes.IsReadOnly; } }
        public override Type PropertyType { get { return _propDes.PropertyType; } }
        public override bool CanResetValue(object component) { return _propDes.CanResetValue(component); }

        public override string Category
        {
            get
            {
                string cate = this._propDes.Category as string;
                // Null or empty categories are returned without a lookup.
                if (String.IsNullOrEmpty(cate))
                    return cate;
                else
                {
                    // Leading tabs are kept and only the text after the last tab is translated.
                    // For "\t\tGeneral", LastIndexOf gives 1, so two tabs are put in front of
                    // Langs["General"]. With no tab, len is -1, no tabs are added and the whole
                    // string is the key.
                    int len = cate.LastIndexOf('\t');

                    return new string('\t', len + 1) + CommonValues.Langs[cate.Substring(len + 1)];
                }
            }
        }
        /// <summary>
        /// Unlike Category, the whole display name is used as the lookup key, tabs included.
        /// </summary>
        public override string DisplayName { get { return CommonValues.Langs[this._propDes.DisplayName]; } }
    }
}
