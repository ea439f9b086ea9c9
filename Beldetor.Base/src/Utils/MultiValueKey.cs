/*
 * Serves as a composite key made of several objects, so a group of values can act as one
 * dictionary key. Equality compares the elements position by position, and the hash is an
 * order-independent sum of the element hashes. The array passed in is kept as is, so changing it
 * later changes the key.
 */
using System;
using System.Text;

namespace Beldetor.Base.Utils {
    /// <summary>	Creates a hash code to multiple objects </summary>
    public class MultiValueKey {
        /// <summary>	Pointer to objects that form this Multikey </summary>
        private Object[] values;
        /// <summary>
        /// When a caller passes an existing array, params stores that array itself. An explicit
        /// null leaves values null, and the other members handle that case.
        /// </summary>
        public MultiValueKey(params Object[] values) {
            this.values = values;
        }

        /// <summary>	Returns copies of the values used to create this MultiKey. </summary>
        public Object[] GetValues() {
            // The returned array is a shallow copy: the array can be changed freely, but the
            // element objects are shared.
            Object[] result = new Object[this.values.Length];
            Array.Copy(this.values, result, this.values.Length);
            return result;
        }

        public override bool Equals(object obj) {
            MultiValueKey key = obj as MultiValueKey;
            if (key == null) {
                return false;
            }

            // Covers the same array instance and the case where both arrays are null.
            if (this.values == key.values) {
                return true;
            }

            if (this.values == null) {
                return false;
            }

            if (key.values == null) {
                return false;
            }

            if (this.values.Length != key.values.Length) {
                return false;
            }

            for (int i = 0; i < this.values.Length; i++) {
                // Object.Equals treats two null elements as equal and otherwise calls the
                // element's own Equals.
                if (!Object.Equals(this.values[i], key.values[i])) {
                    return false;
                }
            }

            return true;
        }

        public override int GetHashCode() {
            if (this.values == null) {
                return 0;
            }

            // Null elements add nothing, and the sum ignores order. For example, keys (a, b) and
            // (b, a) get the same hash but are not Equal.
            int result = 0;
            foreach (Object val in this.values) {
                if(val != null){
                    result += val.GetHashCode();
                }
            }

            return result;
        }

        public override string ToString() {
            if (this.values == null) {
                return "{}";
            }
            else {
                System.Text.StringBuilder sb = new StringBuilder();
                sb.Append(this.values.Length);
                sb.AppendFormat("{0} Element{1}: {{", this.values.Length, this.values.Length > 1 ? "s" : string.Empty);
                
                foreach (Object val in this.values) {
                    sb.Append(val);
                }
                sb.Append("}");
                return sb.ToString();
            }
        }
    }
}
