/*
 * Read-only holder describing one report: its file, the component type it belongs to, a
 * string-to-string name map and a default name, all set once in the constructor.
 */
using System;
using System.Collections.Generic;

namespace Beldetor.Base.Reporting
{
  public class ReportData
  {
    private Type componentType;
    private string reportFile;
    private Dictionary<string, string> names;
    private string defaultName;

    public ReportData(string reportFile, Type componentType, Dictionary<string, string> names, string defaultName)
    {
      this.componentType = componentType;
      this.reportFile = reportFile;
      this.names = names;
      this.defaultName = defaultName;
    }

    public Type ComponentType
    {
      get { return this.componentType; }
    }

    public string ReportFile
    {
      get { return this.reportFile; }
    }

    /// <summary>
    /// Returns the dictionary that was passed in, not a copy, so a caller who changes it changes
    /// the shared map.
    /// </summary>
    public Dictionary<string, string> Names
    {
      get { return this.names; }
    }

    public string DefaultName
    {
      get { return this.defaultName; }
    }
  }
}
