/*
 * Passes scavalchi requests straight to the IScavalchiDAO from the "PGEO" agent. Each method
 * fetches the DAO and returns its result and any out message unchanged, adding no checks or
 * transaction of its own.
 */
using System.Collections.Generic;
using Beldetor.PGEO.BusinessLogicInterface;
using Beldetor.PGEO.Entities;
using Beldetor.PGEO.DataAccessInterface;
using Beldetor.Base.BusinessLogic;
using Beldetor.Base.BusinessLogic.Rules;
using System.Transactions;
using Beldetor.Base.Agent;
using Beldetor.Base.Agent.Configuration;
using Beldetor.Base.Utils;

namespace Beldetor.PGEO.BusinessLogic
{
    /// <summary>
    /// Business Logic Class per la gestione degli scavalchi (Beldetor.PGEO.Entities.Scavalco).
    /// </summary>
    class ScavalchiBL : IScavalchiBL, IBusinessLogic
    {
        #region IBusinessLogic Members

        /// <summary>
        /// DaoAgent mappato nel file di configurazione "PGEO.xml".
        /// </summary>
        IAgent daoAgent;
        /// <summary>
        /// Loaded from configuration on the first read and cached in daoAgent, so later calls on
        /// the same instance reuse one agent.
        /// </summary>
        public IAgent DaoAgent
        {
            get
            {
                if (daoAgent == null)
                {
                    daoAgent = DaoAgentConfigurationSection.GetAgent("PGEO");                    
                }
                return daoAgent;
            }
        }

        #endregion

        #region IScavalchi Members

        /// <summary>
        /// Every method takes the protocol as year, number and office code, and forwards them to
        /// the DAO in that order.
        /// </summary>
        public List<Scavalco> GetDATFascicolo(int protocolYear, int protocolNumber, int officeCode)
        {
            return this.DaoAgent.Get<IScavalchiDAO>().GetDATFascicolo(protocolYear, protocolNumber, officeCode);
        }

        public byte[] GetBlobFascicolo(int documentNumber)
        {
            return this.DaoAgent.Get<IScavalchiDAO>().GetBlobFascicolo(documentNumber);
        }

        /// <summary>
        /// Both the success flag and errorMessage come from the DAO; this layer does not inspect
        /// them.
        /// </summary>
        public bool UpdateDAT(byte[] datFile, int protocolYear, int protocolNumber, int officeCode, out string errorMessage)
        {
            return this.DaoAgent.Get<IScavalchiDAO>().UpdateDAT(datFile, protocolYear, protocolNumber, officeCode, out errorMessage);            
        }

        /// <summary>
        /// Takes the protocol of this DAT and a reference protocol, each given as year, number and
        /// office code, and forwards them in that order.
        /// </summary>
        public bool UpdateDATStatoVecchio(int protocolYear, int protocolNumber, int officeCode, int referenceProtocolYear, int referenceProtocolNumber, int referenceOfficeCode, out string errorMessage)
        {
            return this.DaoAgent.Get<IScavalchiDAO>().UpdateDATStatoVecchio(protocolYear, protocolNumber, officeCode, referenceProtocolYear, referenceProtocolNumber, referenceOfficeCode, out errorMessage);            
        }

        public bool UndoScavalco(int protocolYear, int protocolNumber, int officeCode)
        {
            return this.DaoAgent.Get<IScavalchiDAO>().UndoScavalco(protocolYear, protocolNumber, officeCode);
        }

        public bool EnableButtonScavalco(int protocolYear, int protocolNumber, int officeCode)
        {
            return this.DaoAgent.Get<IScavalchiDAO>().EnableButtonScavalco(protocolYear, protocolNumber, officeCode);
        }

        /// <summary>
        /// Returns the DAO's integer result unchanged.
        /// </summary>
        public int SendScavalcoToOpenkat(byte[] pdfFile, string fileName, string userName, int officeCode)
        {            
            return this.DaoAgent.Get<IScavalchiDAO>().SendScavalcoToOpenkat(pdfFile, fileName, userName, officeCode);
        }

        public bool CheckDATFile(int protocolYear, int protocolNumber, int officeCode, out string errorMessage)
        {
            return this.DaoAgent.Get<IScavalchiDAO>().CheckDATFile(protocolYear, protocolNumber, officeCode, out errorMessage);
        }

        #endregion

    }
}
