using System;
using static MapWinGisIT.MapWinGisIT;

namespace MapWinGisIT
{
    /// <summary>
    /// Carries the tool chosen by the user; the value is fixed at construction and cannot be
    /// changed by handlers.
    /// </summary>
    public class ToolGISITEventArgs : EventArgs
    {      
        /// <summary>
        /// Enumerativo con lo strumento selezionato.
        /// </summary>
        private ToolsGISIT m_ToolGISIT;

        /// <summary>
        /// Costruttore.
        /// </summary>
        /// <param name="ToolGISIT">Strumento selezionato.</param>
        public ToolGISITEventArgs(ToolsGISIT ToolGISIT)
        {          
            this.m_ToolGISIT = ToolGISIT;
        }

        /// <summary>
        /// Restituisce lo strumento selezionato.
        /// </summary>
        public ToolsGISIT ToolGISIT
        {
            get { return m_ToolGISIT; }
        }
    }
}
