namespace Beldetor.PGEO.BusinessLogicInterface
{
    using System.Collections.Generic;

    using Beldetor.Base.BusinessLogic;
    using Beldetor.PGEO.Entities;

    /// <summary>Interface for the service Scavalco</summary>
    public interface IScavalchiBL : IBusinessLogic
    {
        #region ScavalcoService

        /// <summary>
        /// get a list of Scavalchi Entities linked to the atto identified by the protocol parameters
        /// </summary>
        /// <param name="protocolYear">Protocol Year</param>
        /// <param name="protocolNumber">Protocol Number</param>
        /// <param name="officeCode">Office Code</param>
        /// <returns>The list of Scavalchi Entities</returns>
        List<Scavalco> GetDATFascicolo(int protocolYear, int protocolNumber, int officeCode);

        /// <summary>
        /// get the blob file identified by a DocumentNumber
        /// </summary>
        /// <param name="documentNumber">Document Number</param>
        /// <returns>The Blob File</returns>
        byte[] GetBlobFascicolo(int documentNumber);

        /// <summary>
        /// update the current atto with the new scavalco pdf associated to the matsel
        /// </summary>
        /// <param name="datFile">Blob File</param>
        /// <param name="protocolYear">Protocol Year</param>
        /// <param name="protocolNumber">Protocol number</param>
        /// <param name="officeCode">Office Code</param>
        /// <param name="errorMessage">The Error Message if any error occured otherwise string empty</param>
        /// <returns> true if the update is done, false otherwise</returns>
        bool UpdateDAT(byte[] datFile, int protocolYear, int protocolNumber, int officeCode, out string errorMessage);

        /// <summary>
        /// Update the current atto in stato vecchio
        /// </summary>
        /// <param name="protocolYear">Protocol Year</param>
        /// <param name="protocolNumber">Protocol number</param>
        /// <param name="officeCode">Office Code</param>
        /// <param name="referenceProtocolYear">Refernce Protocol Year</param>
        /// <param name="referenceProtocolNumber">Reference Protocol number</param>
        /// <param name="referenceOfficeCode">Reference Office Code</param>
        /// <param name="errorMessage">The Error Message if any error occured otherwise string empty</param>
        /// <returns> true if the update is done, false otherwise</returns>
        bool UpdateDATStatoVecchio(int protocolYear, int protocolNumber, int officeCode, int referenceProtocolYear, int referenceProtocolNumber, int referenceOfficeCode, out string errorMessage);
        
        /// <summary>
        /// Undo the scavalco
        /// </summary>
        /// <param name="protocolYear">Protocol Year</param>
        /// <param name="protocolNumber">Protocol number</param>
        /// <param name="officeCode">Office Code</param>
        /// <returns> true if the update is done, false otherwise</returns>
        bool UndoScavalco(int protocolYear, int protocolNumber, int officeCode);

        /// <summary>
        /// verify if the button upload/download for scavalco button must be enable
        /// </summary>
        /// <param name="protocolYear">Protocol Year</param>
        /// <param name="protocolNumber">Protocol number</param>
        /// <param name="officeCode">Office Code</param>
        /// <returns> true if the button must be enabled, false otherwise</returns>
        bool EnableButtonScavalco(int protocolYear, int protocolNumber, int officeCode);

        /// <summary>
        /// Send a scavalco to Openkat and save it in schedule table in PGEO
        /// </summary>
        /// <param name="pdfFile">the pFd file for the scavalco</param>
        /// <param name="fileName">The file name parameter</param>
        /// <param name="userName">the user name connected to the openkat</param>
        /// <param name="officeCode">the office code</param>
        /// <returns>The result of the operation</returns>
        int SendScavalcoToOpenkat(byte[] pdfFile, string fileName, string userName, int officeCode);

        /// <summary>
        /// Check if the DAT file is loadable
        /// </summary>
        /// <param name="protocolYear">Protocol Year</param>
        /// <param name="protocolNumber">Protocol number</param>
        /// <param name="officeCode">Office Code</param>
        /// <param name="errorMessage">The Error Message if any error occured otherwise string empty</param>
        /// <returns>true if the DAT is loadable and false in other case</returns>
        bool CheckDATFile(int protocolYear, int protocolNumber, int officeCode, out string errorMessage);

        #endregion
    }
}
