using System;

namespace Beldetor.Base.Utils.ValueManager {
    /// <summary>	Represents a collection of managed boolean values. </summary>
    public class BoolManager : ValueManager<Boolean, Boolean> {
        /// <summary>	CTOR </summary>
        public BoolManager() : base(AllAnd) {
        }

        /// <summary>	Connects all managed bools with an AND statement. </summary>
        public static Boolean AllAnd(ManagedValue<Boolean,Boolean> managedValue) {
            // With no partial values, the loop does not run and the result is true.
            foreach (Boolean val in managedValue.GetValues()) {
                if (!val) {
                    return false;
                }
            }
            return true;
        }
    }
}
