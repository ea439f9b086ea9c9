/*
 * Rolling flat file trace listener whose file name is made specific to the current Windows user
 * and the start time before the base listener receives it.
 */
using System;
using System.IO;
using System.Security.Principal;
using Microsoft.Practices.EnterpriseLibrary.Logging.Formatters;
using Microsoft.Practices.EnterpriseLibrary.Logging.TraceListeners;

namespace Beldetor.Base.Logging.Extension
{
  public class UserScopeRollingFileListener : RollingFlatFileTraceListener
  {
    public UserScopeRollingFileListener(string fileName, string header, string footer, ILogFormatter formatter, int rollSizeKB, string timeStampPattern, RollFileExistsBehavior rollFileExistsBehavior, RollInterval rollInterval):
      base(GetUserScopedFilePath(fileName), header, footer, formatter, rollSizeKB, timeStampPattern, rollFileExistsBehavior, rollInterval)
    {
    }

    protected static string GetUserScopedFilePath(string logFileName)
    {
      string userScopedLogFileName="";

      string dirPath = Path.GetDirectoryName(logFileName);
      string extension = Path.GetExtension(logFileName);
      string fileNameWithoutExtension = Path.GetFileNameWithoutExtension(logFileName);

      string userName = WindowsIdentity.GetCurrent().Name;
      userName = userName.Replace('\\', '-');

      // Taken once, when the listener is built, so each new listener writes its own file. Example:
      // logs\app.log becomes logs\DOMAIN-user-app-<timestamp>.log.
      string time = DateTime.Now.ToString("yyyy.MM.dd-HH.mm.ss");

      if (String.IsNullOrEmpty(dirPath)) {
        userScopedLogFileName = userName + "-" + fileNameWithoutExtension + "-" + time + extension;
      } else {
        userScopedLogFileName = dirPath + @"\" + userName + "-" + fileNameWithoutExtension + "-" + time + extension;
      }

      return userScopedLogFileName;
    }
  }
}
