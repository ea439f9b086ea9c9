/*
 * Carries the authenticated identity and its qualifications as an IPrincipal. This lets
 * AuthenticationModule place it in HttpContext.User and lets ASP.NET role checks reach IsInRole.
 * The object is filled from the SOAP response through its public properties, which is why it has a
 * parameterless constructor and settable members.
 */
using System;
using System.Security.Principal;
using System.Xml.Serialization;

namespace Beldetor.Authentication.Entities
{
    /// <summary>
    /// Repraesentiert eine Identitaet der BELDETOR
    /// </summary>
    [XmlType(Namespace = "http://www.beldetor.it/IAM/WsEntities", TypeName = "BeldetorPrincipal")]
    public class BeldetorPrincipal : IPrincipal
    {
        private BeldetorIdentity beldetorIdentity;
        private AssignedQualification[] assignedQualifications;

        public BeldetorIdentity BeldetorIdentity { get { return beldetorIdentity; } set { beldetorIdentity = value; } }
        /// <summary>
        /// Exposes the same array the constructor received, with no copy made, so changes to its
        /// elements are seen by IsInRole.
        /// </summary>
        public AssignedQualification[] QualificationsResolved { get { return assignedQualifications; } set { assignedQualifications = value; } }

        public BeldetorPrincipal()
        { }

        /// <summary>
        /// Konstruktor fuer eine BELDETOR-Identitaet anhand eines BeldetorIdentity- Objekts und
        /// eines AssignedQualification- Arrays als Qualifikationen
        /// </summary>
        /// <param name="beldetorIdentity">eine BeldetorIdentity</param>
        /// <param name="assignedQualifications">ein AssignedQualification-Array; kann NULL sein.</param>
        public BeldetorPrincipal(BeldetorIdentity beldetorIdentity, AssignedQualification[] assignedQualifications)
        {
            this.beldetorIdentity = beldetorIdentity;
            this.assignedQualifications = assignedQualifications;
        }

        #region IPrincipal Members
        public IIdentity Identity
        {
            // Returns the BeldetorIdentity typed as IIdentity, or null when no identity was set.
            get { return this.BeldetorIdentity; }
        }

        /// <summary>
        /// Prueft ob die aktuell angemeldete Person und somit die aktuell angemeldete BELDETOR-Identity
        /// die angegebene Qualifikation besitzt. 
        /// </summary>
        /// <param name="role">die zu pruefende Qualifikation in Textform!</param>
        /// <returns>true wenn die angemeldete Identity die angegebene Qualifikation besitzt</returns>
        public bool IsInRole(string role)
        {
            // A null qualification array means no roles, so every check then returns false.
            if (this.assignedQualifications != null)
            {
                foreach (AssignedQualification aq in assignedQualifications)
                {
                    // This is plain string equality, so it is case-sensitive: with Uids A and B,
                    // IsInRole("B") is true but IsInRole("b") is false.
                    if (aq.Uid == role) return true;
                }
            }
            return false;
        }

        #endregion
    }
}
