/*
 * Typed configuration element collection: new elements come from T's parameterless constructor,
 * and lookups by index or key cast the stored element to T.
 */
using System;
using System.Configuration;

namespace Beldetor.Base.Configuration {
	public abstract class ConfigurationElementCollection<T> : ConfigurationElementCollection
		where T : ConfigurationElement {

		protected override ConfigurationElement CreateNewElement() {
			return (T)Activator.CreateInstance(typeof(T));
		}

		public T this[int index] {
			get {
				return (T)BaseGet(index);
			}
			// Any element already at the index is removed first, so the assignment replaces it
			// instead of inserting beside it.
			set {
				if (BaseGet(index) != null) {
					BaseRemoveAt(index);
				}
				BaseAdd(index, value);
			}
		}

		public new T this[string key] {
			get {
				return (T)BaseGet(key);
			}
		}
	}
}
