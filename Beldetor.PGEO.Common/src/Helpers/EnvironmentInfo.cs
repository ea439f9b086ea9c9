/*
 * Builds a readable operating system label from Environment.OSVersion and appends the service pack
 * and the raw version string.
 */
using System;
using Microsoft.Win32;

namespace Beldetor.PGEO.Common.Helpers
{
    public static class EnvironmentInfo
    {
        public static string GetOSandServicepack()
        {
            OperatingSystem OSInfo = Environment.OSVersion;
            string OSName = "";

            switch (OSInfo.Version.Major)
            {
                case 5:
                    switch (OSInfo.Version.Minor)
                    {
                        case 0: OSName = "Windows 2000"; break;
                        case 1: OSName = "Windows XP"; break;
                        case 2: OSName = "Windows Server 2003"; break;
                        default: OSName = OSInfo.ToString(); break;
                    }
                    break;
                // Every 6.x version gets this label because the minor number is not checked here.
                case 6:
                    OSName = "Windows Vista";
                    break;
                default:
                    OSName = OSInfo.ToString();
                    break;
            }

            string version = OSInfo.VersionString;
            string sp = OSInfo.ServicePack;

            // The result looks like "Windows XP , Service Pack 3 -> " followed by VersionString;
            // unmapped versions repeat that string in the name part.
            return string.Format("{0} , {1} -> {2}", OSName, sp, OSInfo.VersionString);
        }

    }
}
