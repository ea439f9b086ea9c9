using System;
using Beldetor.Authentication.Entities;

namespace Beldetor.PGEO.Authentication
{
    /// <summary>
    /// Principal for runs without an authentication service: the signed-in system user with one
    /// qualification whose organisation Uid is an office id (a number, as the business logic reads it).
    /// </summary>
    public static class AuthenticationProviderPGEO
    {
        public const string DummyOfficeId = "101";

        public static BeldetorPrincipal GetDummyPrincipal()
        {
            BeldetorIdentity identity = new BeldetorIdentity { Username = Environment.UserName, Firstname = Environment.UserName, Lastname = string.Empty, ActiveFrom = DateTime.Today };
            Organisation office = new Organisation(DummyOfficeId, "Katasteramt Trient", "Ufficio del catasto di Trento");
            return new BeldetorPrincipal(identity, new[] { new AssignedQualification("PGEO", "PGEO", "PGEO", null, null, null, null, DateTime.Today, null, office) });
        }
    }
}
