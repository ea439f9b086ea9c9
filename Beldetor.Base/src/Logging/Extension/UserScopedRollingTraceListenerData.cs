/*
 * Configuration data for a rolling flat-file trace listener that adds no settings of its own and
 * keeps all those of the Enterprise Library base class.
 */
using System.Configuration;

using Microsoft.Practices.EnterpriseLibrary.Logging;
using Microsoft.Practices.EnterpriseLibrary.Logging.Configuration;
using Microsoft.Practices.EnterpriseLibrary.Common.Configuration.ObjectBuilder;

namespace Beldetor.Base.Logging.Extension {
    /// <summary>
    /// Enterprise Library's object builder reads this attribute to build the listener from this
    /// data through UserScopedRollingTraceListenerAssembler.
    /// </summary>
    [AssemblerAttribute(typeof(UserScopedRollingTraceListenerAssembler))] 
    public class UserScopedRollingTraceListenerData : Microsoft.Practices.EnterpriseLibrary.Logging.Configuration.RollingFlatFileTraceListenerData {
    }
}
