using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Threading;
using Beldetor.Authentication.Entities;
using Beldetor.PGEO.Common.Helpers;

namespace Beldetor.PGEO.WinForms.Utilities
{
    /// <summary>Texts about the running process: signed-in principal, versions, loaded assemblies.</summary>
    public static class ProcessUtils
    {
        static Assembly ThisAssembly { get { return typeof(ProcessUtils).Assembly; } }

        public static string GetPrincipalInformation()
        {
            StringBuilder sb = new StringBuilder();
            BeldetorPrincipal principal = Thread.CurrentPrincipal as BeldetorPrincipal;
            if (principal == null)
                return "Principal: " + (Thread.CurrentPrincipal == null ? "null" : Thread.CurrentPrincipal.GetType() + " " + Thread.CurrentPrincipal.Identity.Name);
            BeldetorIdentity id = principal.BeldetorIdentity;
            if (id != null)
                sb.AppendFormat("Username: {0}  Name: {1} {2}  Id: {3}  Email: {4}", id.Username, id.Firstname, id.Lastname, id.Id, id.Email).AppendLine();
            foreach (AssignedQualification q in principal.QualificationsResolved ?? new AssignedQualification[0])
                sb.AppendFormat("Qualification: {0} {1}  Organisation: {2} {3}", q.Uid, q.NameIt,
                    q.Organisation == null ? "" : q.Organisation.Uid, q.Organisation == null ? "" : q.Organisation.NameIt).AppendLine();
            return sb.ToString();
        }

        /// <summary>
        /// Version of the program; addInfo tells product, file, runtime and system; loadedAssemblies
        /// lists name and version of the loaded assemblies whose names start with assemblyNamePrefix.
        /// </summary>
        public static string GetAssemblyVersion(string productName, string assemblyNamePrefix, out string addInfo, out List<string> loadedAssemblies)
        {
            string fileVersion = FileVersionInfo.GetVersionInfo(ThisAssembly.Location).FileVersion;
            addInfo = string.Format("{0} {1} ({2})  CLR {3}  OS {4}", productName, ThisAssembly.Location, fileVersion, Environment.Version, Environment.OSVersion);
            loadedAssemblies = AppDomain.CurrentDomain.GetAssemblies().Select(a => a.GetName())
                .Where(n => n.Name.StartsWith(assemblyNamePrefix ?? "")).Select(n => n.Name + " " + n.Version).ToList();
            AssemblyInformationalVersionAttribute info = ThisAssembly.GetCustomAttribute<AssemblyInformationalVersionAttribute>();
            return (info != null ? info.InformationalVersion : ThisAssembly.GetName().Version.ToString()) + " (" + fileVersion + ")";
        }

        public static string GetAboutBoxText(out string fileVersion, string assemblyNamePrefix)
        {
            fileVersion = FileVersionInfo.GetVersionInfo(ThisAssembly.Location).FileVersion;
            AssemblyProductAttribute product = ThisAssembly.GetCustomAttribute<AssemblyProductAttribute>();
            AssemblyCopyrightAttribute copyright = ThisAssembly.GetCustomAttribute<AssemblyCopyrightAttribute>();
            string addInfo;
            List<string> loaded;
            StringBuilder sb = new StringBuilder();
            string productName = product != null ? product.Product : ThisAssembly.GetName().Name;
            sb.AppendLine(productName + " " + GetAssemblyVersion(productName, assemblyNamePrefix, out addInfo, out loaded));
            if (copyright != null)
                sb.AppendLine(copyright.Copyright);
            foreach (string context in new[] { ContextInfo.AppVersion, ContextInfo.WorkOffice, ContextInfo.WorkProvince })
                if (!string.IsNullOrEmpty(context))
                    sb.AppendLine(context);
            sb.AppendLine(addInfo).AppendLine();
            loaded.Sort();
            foreach (string line in loaded)
                sb.AppendLine(line);
            return sb.ToString();
        }
    }
}
