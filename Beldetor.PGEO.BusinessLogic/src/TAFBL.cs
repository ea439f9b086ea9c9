using System.Collections.Generic;
using Beldetor.Base.Agent;
using Beldetor.Base.Agent.Configuration;

using Beldetor.PGEO.BusinessLogicInterface;
using Beldetor.PGEO.DataAccessInterface;
using Beldetor.PGEO.Entities;
using Beldetor.PGEO.Transversal;
using Beldetor.Base.BusinessLogic;
using Beldetor.Base.BusinessLogic.Rules.Manager;

namespace Beldetor.PGEO.BusinessLogic
{
	/// <summary>
	/// Business access to the control-point list, delegating to the data layer through the PGEO
	/// agent.
	/// </summary>
	public class TAFBL : ITAFBL, IBusinessLogic
	{
		IAgent daoAgent;

		#region Constructors

		public TAFBL()
		{
			//'BusinessRuleManager is a container that collects validators. Here we instantiate it
			this.businessRuleManager = new BusinessRuleManager();
		}

		#endregion

		#region Properties

		#region Agents

		/// <summary>
		/// The agent is resolved on first use and cached for the life of this instance.
		/// </summary>
		public IAgent DaoAgent
		{
			get
			{
				//Take the daoAgent
				if (daoAgent == null)
				{
					daoAgent = DaoAgentConfigurationSection.GetAgent("PGEO");
				}
				return daoAgent;
			}
		}

		#endregion		
		#region Business rules

		private BusinessRuleManager businessRuleManager;
		/// <summary>
		/// Gets the BusinessRuleManager that handles the business Rules execution for this entity
		/// </summary>
		public BusinessRuleManager BusinessRuleManager
		{
			get
			{
				//Return the businessRuleManager
				return businessRuleManager;
			}

		}

		#endregion		

		#endregion

		#region Methods

		#region TAF
		#region PfCO

		#region ReadAll

		/// <summary>
		/// Overloads without a connection string read from PGRouting.
		/// </summary>
		public IList<SlftePuntiFiduciali> ReadAllSlftePuntiFiduciali(long? fromIndex, long? toIndex, IList<SlftePuntiFiduciali> result, out long count)
		{
			return this.ReadAllSlftePuntiFiduciali(fromIndex, toIndex, result, out count, ConnectionString.PGRouting);
		}

		public IList<SlftePuntiFiduciali> ReadAllSlftePuntiFiduciali(long? fromIndex, long? toIndex, IList<SlftePuntiFiduciali> result, out long count, ConnectionString connectionString)
		{
			IList<SlftePuntiFiduciali> ret = this.ReadAllSlftePuntiFiduciali<SlftePuntiFiduciali>(fromIndex, toIndex, result, out count, connectionString);
			return ret;
		}

		/// <summary>
		/// The type parameter lets callers get derived items; new() allows the data layer to create
		/// them.
		/// </summary>
		public IList<TItem> ReadAllSlftePuntiFiduciali<TItem>(long? fromIndex, long? toIndex, IList<TItem> result, out long count)
							where TItem : SlftePuntiFiduciali, new()
		{
			return this.ReadAllSlftePuntiFiduciali(fromIndex, toIndex, result, out count, ConnectionString.PGRouting);
		}

		/// <summary>
		/// Reads all the contents
		/// </summary>
		/// <param name="fromIndex">Filter parameter, indicates the start index of the contents in the result set</param>
		/// <param name="toIndex">Filter parameter, indicates the end index of the contents in the result set</param>
		/// <param name="result">List passed on to the data access layer</param>		
		/// <param name="count">The count of all the entities. Useful for search paginations</param>
		/// <returns>A list of SlftePuntiFiduciali entities</returns>
		public IList<TItem> ReadAllSlftePuntiFiduciali<TItem>(long? fromIndex, long? toIndex, IList<TItem> result, out long count, ConnectionString connectionString)
							where TItem : SlftePuntiFiduciali, new()
		{
			return DaoAgent.Get<IPfCODAO>().ReadAllSlftePuntiFiduciali<TItem>(fromIndex, toIndex, result, out count, connectionString);
		}

		#endregion

		#endregion
		#endregion

		#endregion

	}
}
