#region "Using"
using System.Transactions;
using Microsoft.Practices.EnterpriseLibrary.ExceptionHandling;

using Beldetor.Base.DataAccess;
using Beldetor.Base.Entities;
using Beldetor.Base.Utils;
using Beldetor.PGEO.Entities;
using Beldetor.PGEO.Transversal;
using Beldetor.PGEO.DataAccessInterface;
#endregion

namespace Beldetor.PGEO.DataAccess.MSAccess
{
  public partial class QualDAO : IQualDAO, Beldetor.Base.DataAccess.IDataAccess
    {

    }
}
