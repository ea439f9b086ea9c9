/*
 * Turns a type name string into that type's singleton instance for component-model conversion. The
 * string is resolved to a Type and handed to SingletonWrapper.
 */
using System;
using System.ComponentModel;
using System.Globalization;

namespace Beldetor.Base.Utils {
    /// <summary>
    /// Converts back and forth a singleton-type-name and its instance
    /// </summary>
    public class SingletonTypeConverter : TypeConverter {
        private Type destType;
        public SingletonTypeConverter(Type destType) {
            this.destType = destType;
        }

        public override bool CanConvertFrom(ITypeDescriptorContext context, Type sourceType) {
            return sourceType == typeof(string);
        }

        public override object ConvertFrom(ITypeDescriptorContext context, CultureInfo culture, object value) {
            string valueString = value as string;
            // An empty or non-string value gives null instead of an error.
            if (String.IsNullOrEmpty(valueString)) {
                return null;
            }

            Type type = System.Type.GetType(valueString);

            // Type.GetType returns null for a name it cannot resolve, so unknown names also
            // convert to null.
            if (type == null) {
                return null;
            }

            return SingletonWrapper.Get(type, new object[0]);
        }

        public override bool CanConvertTo(ITypeDescriptorContext context, Type destinationType) {
            // Conversion works in one direction only: nothing is converted back to a string.
            return false;
        }
    }
}
