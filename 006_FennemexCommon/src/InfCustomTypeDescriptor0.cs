/*
 * Wraps any object as an ICustomTypeDescriptor, answering attribute, name, converter, editor and
 * event queries by forwarding them to TypeDescriptor for the wrapped instance. The
 * attribute-filtered GetProperties is the member that differs: it wraps each descriptor in
 * PropertyDes, while the parameterless overload returns the plain descriptors. GetPropertyOwner
 * hands back the wrapped instance, so property reads and writes target that object.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.ComponentModel;

namespace Fennemex.Common
{
    public class InfCustomTypeDescriptor0 : ICustomTypeDescriptor
    {
        /// <summary>
        /// The object that every query is answered for, set once by the constructor.
        /// </summary>
        private object instance;

        public InfCustomTypeDescriptor0(object source)
        {
            instance = source;
        }


        public AttributeCollection GetAttributes()
        {
            return TypeDescriptor.GetAttributes(instance);
        }

        public string GetClassName()
        {
            return TypeDescriptor.GetClassName(instance);
        }

        public string GetComponentName()
        {
            return TypeDescriptor.GetComponentName(instance);
        }

        public TypeConverter GetConverter()
        {
            return TypeDescriptor.GetConverter(instance);
        }


        public EventDescriptor GetDefaultEvent()
        {
            return TypeDescriptor.GetDefaultEvent(instance);
        }

        public PropertyDescriptor GetDefaultProperty()
        {
            return TypeDescriptor.GetDefaultProperty(instance);
        }

        public object GetEditor(Type editorBaseType)
        {
            return TypeDescriptor.GetEditor(instance, editorBaseType);
        }

        public EventDescriptorCollection GetEvents(Attribute[] attributes)
        {
            return TypeDescriptor.GetEvents(instance, attributes);
        }

        public EventDescriptorCollection GetEvents()
        {
            return TypeDescriptor.GetEvents(instance);
        }

        public PropertyDescriptorCollection GetProperties()
        {
            return TypeDescriptor.GetProperties(instance);
        }

        public PropertyDescriptorCollection GetProperties(Attribute[] attributes)
        {
            // Copies the filtered descriptors in enumeration order, wrapping each one, then builds
            // a new collection from the array; no matches give an empty collection.
            var list = new List<PropertyDes>();
            System.Collections.IEnumerator e = TypeDescriptor.GetProperties(instance, attributes).GetEnumerator();
            while(e.MoveNext())
            {
                var current = e.Current as PropertyDescriptor;
                list.Add(new PropertyDes(current));
            }
            var cur = list.ToArray();
            return new PropertyDescriptorCollection(cur);
        }

        /// <summary>
        /// Ignores pd, since every descriptor here belongs to the single wrapped instance.
        /// </summary>
        public object GetPropertyOwner(PropertyDescriptor pd)
        {
            return instance;
        }
    }


}
