using System;
using System.Collections.Generic;

namespace Beldetor.Base.Entities
{
    /// <summary>
    /// Chain of accessors along a property path ("A.B.C"); DataBind walks it from a root object.
    /// </summary>
    public class EntityPath
    {
        private readonly List<EntityPathItem> items = new List<EntityPathItem>();
        private object entityValue;

        public void Add(EntityPathItem item)
        {
            items.Add(item);
        }

        /// <summary>Declared type at the end of the path.</summary>
        public Type ResultType
        {
            get { return items.Count == 0 ? null : items[items.Count - 1].Accessor.Type; }
        }

        /// <summary>Walks the path from root; false when a step gives null before the end or cannot be read.</summary>
        public bool DataBind(object root)
        {
            object current = root;
            for (int i = 0; i < items.Count; i++)
            {
                if (current == null)
                    return false;
                items[i].RootObject = current;
                if (!items[i].Accessor.GetValue(current, out current))
                    return false;
            }
            entityValue = current;
            return true;
        }

        /// <summary>Value at the end of the bound path; setting it writes through the last accessor.</summary>
        public object EntityValue
        {
            get { return entityValue; }
            set
            {
                EntityPathItem last = items[items.Count - 1];
                if (!last.Accessor.SetValue(last.RootObject, value))
                    throw new InvalidOperationException("'" + last.Path + "' cannot be set!");
                entityValue = value;
            }
        }
    }
}
