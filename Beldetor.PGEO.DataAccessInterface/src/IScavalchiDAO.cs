using System;
using System.Collections.Generic;
using Beldetor.PGEO.Entities;
using Beldetor.PGEO.Transversal;
using Beldetor.Base.DataAccess;

namespace Beldetor.PGEO.DataAccessInterface
{
    /// <summary>
    /// None of these methods takes a ConnectionString, unlike the other DAO contracts here.
    /// </summary>
    public interface IScavalchiDAO : IDataAccess
    {
        List<Scavalco> GetDATFascicolo(int protocolYear, int protocolNumber, int officeCode);

        byte[] GetBlobFascicolo(int documentNumber);

        /// <summary>
        /// errorMessage is an out parameter, so it is assigned on every normal return, not only
        /// when the result is false.
        /// </summary>
        Boolean UpdateDAT(byte[] datFile, int protocolYear, int protocolNumber, int officeCodehttps, out string errorMessage);

        Boolean UpdateDATStatoVecchio(int protocolYear, int protocolNumber, int officeCode, int referenceProtocolYear, int referenceProtocolNumber, int referenceOfficeCode, out string errorMessage);

        Boolean UndoScavalco(int protocolYear, int protocolNumber, int officeCode);

        Boolean EnableButtonScavalco(int protocolYear, int protocolNumber, int officeCode);

        /// <summary>
        /// Inserisce il modello scavalco nella tabella per il passaggio a OpenKAT.
        /// </summary>
        /// <param name="pdfFile">Il file PDF del modello scavalco da inserire.</param>
        /// <param name="fileName">Il nome del file.</param>
        /// <param name="userName">L'utente che ha avviato l'operazioen di scavalco.</param>
        /// <param name="officeCode">L'ufficio di esecuzione.</param>
        int SendScavalcoToOpenkat(byte[] pdfFile, string fileName, string userName, int officeCode);

        Boolean CheckDATFile(int protocolYear, int protocolNumber, int officeCode, out string errorMessage);
    }
}
