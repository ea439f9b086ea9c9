using System;
using System.Collections.Generic;
using System.Reflection;

namespace Beldetor.Base.Utils {
    /// <summary>
    /// Stellt Singleton-Funktionalität für beliebige Objekte zur verfügung. Die zu verwaltenen Objekte müssen ein nicht-privaten Default-Konstruktor besitzen.
    /// </summary>
    public class SingletonWrapper {

        /// <summary>
        /// Singleton Wrapper Objektsammlung
        /// </summary>
        private static Dictionary<Type, object> instances = new System.Collections.Generic.Dictionary<Type, object>();

        /// <summary>
        /// Verwehrt die Instanzierung außerhalb der Klasse
        /// </summary>
        private SingletonWrapper() { }

        #region "GetType" Get-Methoden für statischen Typ.

        /// <summary>
        /// Get the singleton instance of type T.
        /// </summary>
        /// <typeparam name="T">The type of the target.</typeparam>
        /// <returns>Singleton instance of type T.</returns>
        public static T Get<T>() where T:new() {
            // Versucht die instance zuerst unter kurzer Sperrung zu holen. Beim
            // Void-Selfviewfall werden wahrscheinlich keine neuen Instanzen hinzugefügt, so dass
            // meist keine neue Instanz erzeugt werden muss.
            object outValue;
            // This read is taken under the lock, since the Dictionary is not thread-safe for
            // reads during an insert.
            lock (instances) {
                if (instances.TryGetValue(typeof(T), out outValue)) {
                    return (T) outValue;
                }
            }
            // Falls "Out Value" nicht exisiert, versuche, diesen über eine Sperrung zu holen.
            lock (instances) {
                // Prüft, ob objekt vor Sperrung eingefügt wurde. Ist Wahrsch. äußerst gering.
                if (instances.TryGetValue(typeof(T), out outValue)) {
                    return (T)outValue;
                }

                T retVal;

                // Falls T ein Werttyp ist, den Standardwert zurückgeben, andernfalls Objekt instanzieren.
                if (default(T) != null) {
                    retVal = default(T);
                }
                else {
                    retVal = Activator.CreateInstance<T>();
                }
                // The instance is added under the lock after the second lookup, so Add never meets
                // a duplicate key.
                instances.Add(typeof(T), retVal);
                return retVal;
            }
        }

        #endregion

        #region "GetType" Get-Methoden für dynamischen Typ.

        /// <summary>
        /// Get the singleton instance of type T.
        /// </summary>
        /// <typeparam name="T">The type of the target.</typeparam>
        /// <param name="parameter">
        ///     Parameters of the constructor of the object.
        /// </param>
        /// <returns>Singleton instance of type T.</returns>
        public static T  Get<T>(params object[] parameter) {
            return (T) Get(typeof(T), parameter);
        }

        /// <summary>
        /// Get the singleton instance of type T.
        /// </summary>
        /// <param name="type">The typ for the singleton class must have a constructor matching the parameters.</param>
        /// <param name="parameter">
        ///     Parameters for the constructor of the object.
        /// </param>
        /// <returns>Singleton instance of type T.</returns>
        public static object Get(Type type, params object[] parameter) {
            // Versucht die instance zuerst unter kurzer Sperrung zu holen. Beim
            // Void-Selfviewfall werden wahrscheinlich keine neuen Instanzen hinzugefügt, so dass
            // meist keine neue Instanz erzeugt werden muss.
            object outValue;
            lock (instances) {
                if (instances.TryGetValue(type, out outValue)) {
                    return outValue;
                }
            }

            // Besorgt aktuelle Type-Konstruktoren
            Type[] parameterTypes = new Type[parameter.Length];
            for (int n = 0; n < parameter.Length; n++) {
                // A null parameter throws NullReferenceException here, because its runtime type
                // cannot be read.
                parameterTypes[n] = parameter[n].GetType();
            }
            // The constructor is matched on the exact runtime argument types, so a constructor
            // that takes a base type or interface may not be found.
            ConstructorInfo constructorInfo = type.GetConstructor(parameterTypes);
            // Falls der gewünschte Modus nicht unterstützt wird, Exception werfen.
            if (constructorInfo == null) {
                throw new ArgumentException(
                    "Type '" + type.ToString() + "' doesn't have a Constructor with parameters '" + parameterTypes.ToString() + "'!");
            }
            // Falls "Out Value" nicht exisiert, versuche, diesen über eine Sperrung zu holen.
            lock (instances) {
                // Prüft, ob objekt vor Sperrung eingefügt wurde. Ist Wahrsch. äußerst gering.
                if (instances.TryGetValue(type, out outValue)) {
                    return outValue;
                }

                // Die Instanz instaniieren.
                outValue = constructorInfo.Invoke(parameter);
                instances.Add(type, outValue);
                return outValue;
            }
        }

        #endregion

        #region "Contains" Prüf-Methoden für statischen Typ.

        public static bool Contains<T>() {
            lock (instances) { return instances.ContainsKey(typeof(T)); }
        }

        #endregion

        #region "Contains" Prüf-Methoden für dynamischen Typ.

        public static bool Contains(Type type) {
            lock (instances) { return instances.ContainsKey(type); }
        }

        #endregion
    }
}
