using System;

namespace Beldetor.Base.Configuration.Exceptions {
    /// <summary>
    /// Represents an error if one tries to get files from 3 or more config levels above etc.
    /// </summary>
    public class BeldetorConfigurationException : ApplicationException {
        public BeldetorConfigurationException(string message) : base(message) {        
        }
    }
}
