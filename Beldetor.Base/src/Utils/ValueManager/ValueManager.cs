using System;
using System.Collections.Generic;
using System.Collections;

namespace Beldetor.Base.Utils.ValueManager {
    /// <summary>	Represents a collection of ManagedValue elements </summary>
    public class ValueManager<TResult, TPartial> : IEnumerable<ManagedValue<TResult, TPartial>> {
        public ValueManager(DefaultEvaluateExpressionDelegate<TResult, TPartial> defaultEvaluateExpression) {
            if (defaultEvaluateExpression == null) { throw new ArgumentNullException("defaultEvaluateExpression"); }
            this.DefaultEvaluateExpression = defaultEvaluateExpression;
        }

        private Dictionary<object, ManagedValue<TResult, TPartial>> managedValues = new Dictionary<object, ManagedValue<TResult, TPartial>>();

        private DefaultEvaluateExpressionDelegate<TResult, TPartial> defaultEvaluateExpression; // expression used to evaluate BoolExpressions
        public DefaultEvaluateExpressionDelegate<TResult, TPartial> DefaultEvaluateExpression {
            get { return this.defaultEvaluateExpression; }
            set {
                if (value == null) {
                    throw new ArgumentNullException("value");
                }
                this.defaultEvaluateExpression = value;
            }
        }

        /// <summary>	Removes a managed value </summary>
        public void Remove(object objectKey) {
            ManagedValue<TResult, TPartial> managedValue = null;
            // The resolved-changed handler is detached before removal so that the dropped value
            // can no longer raise events through this manager.
            lock (managedValues) {
                if (managedValues.TryGetValue(objectKey, out managedValue)) {
                    managedValue.ResolvedChanged -= this.managedValue_ResolvedChanged;

                    managedValues.Remove(objectKey);
                }
            }
        }

        /// <summary>	Removes a partial value </summary>
        public void RemovePartialValue(object objectKey, object propertyKey) {
            bool resolvedValueChanged = false;

            ManagedValue<TResult, TPartial> managedValue = null;
            lock (managedValues) {
                if (managedValues.TryGetValue(objectKey, out managedValue)) {
                    bool remove;
                    // Now, remove the value and see whether this leads to an empty managedValue. In this case, we must also get rid of this managed value.
                    managedValue.RemoveValue(propertyKey, out resolvedValueChanged, out remove);
                    if (remove) {
                        managedValue.ResolvedChanged -= this.managedValue_ResolvedChanged;
                        managedValues.Remove(objectKey);
                    }
                }
            }

            if (resolvedValueChanged) {
                this.RaiseResolvedChanged(objectKey);
            }
        }

        /// <summary>	Tries to retrieve a managed value from the collection </summary>
        internal bool TryGetManagedValue(object objectKey, out ManagedValue<TResult, TPartial> result) {
            // The read methods below take the lock on managedValues, so they do not run
            // concurrently with a writer holding that lock.
            lock (managedValues) { return managedValues.TryGetValue(objectKey, out result); }
        }

        /// <summary>	Retrieves a managed value from the collection </summary>
        internal ManagedValue<TResult, TPartial> GetManagedValue(object objectKey) {
            // This throws KeyNotFoundException for an unknown key, and GetPartialValue and
            // GetResolvedValue do the same.
            lock (managedValues) { return managedValues[objectKey]; }
        }

        /// <summary>	Gets a partial value from this collection </summary>
        public TPartial GetPartialValue(object objectKey, object propertyKey) {
            lock (managedValues) { return managedValues[objectKey].GetValue(propertyKey); }
        }

        /// <summary>	Gets a partial value from this collection </summary>
        public bool TryGetPartialValue(object objectKey, object propertyKey, out TPartial result) {
            ManagedValue<TResult, TPartial> managedValue = null;
            bool found;
            lock (managedValues) { found = managedValues.TryGetValue(objectKey, out managedValue); }
            if (found) {
                return managedValue.TryGetValue(propertyKey, out result);
            }
            result = default(TPartial);
            return false;
        }

        /// <summary>	Gets a resolved value from this collection </summary>
        public bool TryGetResolvedValue(object objectKey, out TResult result) {
            ManagedValue<TResult, TPartial> managedValue = null;
            bool found;
            lock (managedValues) { found = managedValues.TryGetValue(objectKey, out managedValue); }
            if (found) {
                result = managedValue.GetResolvedValue();
                return true;
            } else {
                result = default(TResult);
                return false;
            }
        }

        /// <summary>	Retrieves the resolved value from this collection for the given object </summary>
        public TResult GetResolvedValue(object objectKey) {
            lock (managedValues) { return managedValues[objectKey].GetResolvedValue(); }
        }

        /// <summary>	Sets a partial value to this collection </summary>
        public void SetPartialValue(object objectKey, object propertyKey, TPartial value) {
            lock (managedValues) {
                ManagedValue<TResult, TPartial> mv = this.FindOrCreate(objectKey);
                // The collection lock is held as well, so a concurrent removal of this object
                // cannot take place between lookup and write.
                lock (mv) {
                    mv.SetValue(propertyKey, value);
                }
            }
        }

        /// <summary>	Raised when resolved value has changed </summary>
        public event EventHandler<GenericEventArgs<Object>> ResolvedChanged;

        private void managedValue_ResolvedChanged(Object sender, GenericEventArgs<Object> e) {
            this.RaiseResolvedChanged(e.Value);
        }

        /// <summary>	Raises the resolvedchanged action </summary>
        protected void RaiseResolvedChanged(Object objectKey) {
            if (ResolvedChanged != null) {
                ResolvedChanged(this, new GenericEventArgs<Object>(objectKey));
            }
        }

        /// <summary>	Raised when a new managedValue has been created </summary>
        protected event EventHandler<GenericEventArgs<ManagedValue<TResult, TPartial>>> ManagedValueCreated;

        /// <summary>	Returns the managed value instance for the given key. </summary>
        public ManagedValue<TResult, TPartial> FindOrCreate(object objectKey) {
            bool created = false;
            ManagedValue<TResult, TPartial> managedValue = null;

            // The check is repeated inside the lock because another thread may have created the
            // entry between the first check and the lock.
            bool found;
            lock (managedValues) { found = managedValues.TryGetValue(objectKey, out managedValue); }
            if (!found) {
                lock (managedValues) {
                    if (!managedValues.TryGetValue(objectKey, out managedValue)) {
                        managedValue = new ManagedValue<TResult, TPartial>(objectKey, this);
                        managedValues[objectKey] = managedValue;
                        created = true;
                        managedValue.ResolvedChanged += this.managedValue_ResolvedChanged;
                    }
                }
            }

            // The creation event is raised after the lock has been released, and only by the
            // thread that actually created the entry.
            if (created && ManagedValueCreated != null) {
                ManagedValueCreated(this, new GenericEventArgs<ManagedValue<TResult, TPartial>>(managedValue));
            }

            return managedValue;
        }

        /// <summary>	returns an enumerator to loop thru the contained Managed values </summary>
        public IEnumerator<ManagedValue<TResult, TPartial>> GetEnumerator() {
            return this.managedValues.Values.GetEnumerator();
        }

        /// <summary>	Returns an enumerator to loop thru all contained managedValues </summary>
        System.Collections.IEnumerator IEnumerable.GetEnumerator() {
            return this.GetEnumerator();
        }

        /// <summary>	Delegate for the expression used in this Collection </summary>
        public delegate T2 DefaultEvaluateExpressionDelegate<T2,T3>(ManagedValue<T2,T3> managedValue);
    }
}
