namespace Beldetor.PGEO.BusinessLogicInterface
{
	using System.Collections.Generic;

	using Beldetor.Base.BusinessLogic;
	using Beldetor.PGEO.Entities;
	using Beldetor.PGEO.Transversal;
    using Beldetor.PGEO.Transversal.Printing;

	///<summary>Business Logic di PGEO SlftePuntiFiduciali</summary>
	public interface ITAFBL : IBusinessLogic
	{
		#region Queries

        #region Read

        /// <summary>read all SlftePuntiFiduciali elements applying (optional) fromIndex and toIndex conditions
        /// Fill the result list with the data read from the database.
        /// This version uses the ConnectionString passed from the caller to obtain the right ConnectionString and Shared information needed to execute the SQL Statement.
        /// </summary>
        /// <param name="fromIndex">starting index; use null for no starting limit</param>
        /// <param name="toIndex">ending index; use null for no ending limit</param>
        /// <param name="result">the list of SlftePuntiFiduciali</param>
        /// <param name="count">the number of the element esecuted on this query</param>
        /// <param name="connectionString">The ConnectionString contains connection specification for different databases</param>
        /// <returns>The list of SlftePuntiFiduciali</returns>
        IList<SlftePuntiFiduciali> ReadAllSlftePuntiFiduciali(long? fromIndex, long? toIndex, IList<SlftePuntiFiduciali> result, out long count, ConnectionString connectionString);
        
        /// <summary>read all SlftePuntiFiduciali elements applying (optional) fromIndex and toIndex conditions
        /// Fill the result list with the data read from the database.
        /// This version uses the default ConnectionString to automatically obtain the right ConnectionString and Shared information needed to execute the SQL Statement.
        /// </summary>
        /// <param name="fromIndex">starting index; use null for no starting limit</param>
        /// <param name="toIndex">ending index; use null for no ending limit</param>
        /// <param name="result">the list of SlftePuntiFiduciali</param>
        /// <param name="count">the number of the element esecuted on this query</param>
        /// <returns>The list of SlftePuntiFiduciali</returns>
        IList<SlftePuntiFiduciali> ReadAllSlftePuntiFiduciali(long? fromIndex, long? toIndex, IList<SlftePuntiFiduciali> result, out long count);

        /// <summary>read all SlftePuntiFiduciali elements applying (optional) fromIndex and toIndex conditions
        /// Fill the result list with the data read from the database.
        /// This version uses the ConnectionString passed from the caller to obtain the right ConnectionString and Shared information needed to execute the SQL Statement.
        /// </summary>
        /// <param name="fromIndex">starting index; use null for no starting limit</param>
        /// <param name="toIndex">ending index; use null for no ending limit</param>
        /// <param name="result">the list of SlftePuntiFiduciali</param>
        /// <param name="count">the number of the element esecuted on this query</param>
        /// <param name="connectionString">The ConnectionString contains connection specification for different databases</param>
        /// <returns>The list of SlftePuntiFiduciali</returns>
        IList<TItem> ReadAllSlftePuntiFiduciali<TItem>(long? fromIndex, long? toIndex, IList<TItem> result, out long count, ConnectionString connectionString) where TItem : SlftePuntiFiduciali, new();
        
        /// <summary>read all SlftePuntiFiduciali elements applying (optional) fromIndex and toIndex conditions
        /// Fill the result list with the data read from the database.
        /// This version uses the default ConnectionString to automatically obtain the right ConnectionString and Shared information needed to execute the SQL Statement.
        /// </summary>
        /// <param name="fromIndex">starting index; use null for no starting limit</param>
        /// <param name="toIndex">ending index; use null for no ending limit</param>
        /// <param name="result">the list of SlftePuntiFiduciali</param>
        /// <param name="count">the number of the element esecuted on this query</param>
        /// <returns>The list of SlftePuntiFiduciali</returns>
        IList<TItem> ReadAllSlftePuntiFiduciali<TItem>(long? fromIndex, long? toIndex, IList<TItem> result, out long count) where TItem : SlftePuntiFiduciali, new();
        
		#endregion
		#endregion
	}
}
