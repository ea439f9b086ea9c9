/*
 * Applies processing to an open connection, given impersonation state: whether to revert and the
 * previous identity.
 */
namespace Beldetor.Base.DataAccess
{
    using System.Data;
    using System.Security.Principal;

    public interface IConnectionProcessor
    {
        void Process(IDbConnection connection, bool revertToSelf, WindowsIdentity previousIdentity);
    }
}
