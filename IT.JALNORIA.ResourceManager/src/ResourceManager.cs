/*
 * Resolves localized strings by key through one backend chosen once from the "resourceManagerType"
 * app setting: "RES" for embedded .NET resources, "XML" for per-language XML files, or "SQL". The
 * static GetString methods hand each lookup to that single shared instance through its
 * RetrieveString overloads. Any exception a backend throws is caught there, and the key itself
 * comes back as the text. The one-argument form needs the static Culture to be set first.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Configuration;
using System.Resources;
using System.Reflection;
using System.Globalization;

namespace IT.JALNORIA.ResourceManager
{
    public abstract class ResourceManager
    {
        static ResourceManager()
        {
            // The switch compares the value exactly, including case. A missing or unknown value
            // throws, and because this is a static constructor the error shows up as a
            // TypeInitializationException on first use of the class.
            string resManT = ConfigurationSettings.AppSettings["resourceManagerType"];
            if (resManT == null)
            {
                throw new ApplicationException(
                    string.Format("Couldn't load type : {0}", ConfigurationSettings.AppSettings["resourceManagerType"])
                );
            }

            switch (resManT)
            {
                case "RES":
                    instance = new ResourceManagerRes();
                    break;
                case "XML":
                    instance = new ResourceManagerXml();
                    break;
                case "SQL":
                    instance = new ResourceManagerSQL();
                    break;
                default:
                    throw new ApplicationException(
                        string.Format("Couldn't load type : {0}", ConfigurationSettings.AppSettings["resourceManagerType"])
                    );
            }

        }

        /// <summary>
        /// Shared by the whole process. The one-argument lookups read it on every call, so changing
        /// it affects all callers at once.
        /// </summary>
        static CultureInfo m_culture;

        public static CultureInfo Culture
        {
            get { return m_culture; }
            set { m_culture = value; }
        }
        internal static ResourceManager Instance
        {
            get { return instance; }
        }


        static ResourceManager instance;

        abstract protected string RetrieveString(string key);
        abstract protected string RetrieveString(string key, CultureInfo culture);


        /// <summary>
        /// The culture check sits outside the try, so it reaches the caller. Backend failures do
        /// not: if "Title" cannot be resolved, the call returns "Title".
        /// </summary>
        public static string GetString(string key)
        {
            if (m_culture == null)
            {
                throw new ApplicationException(
                    "Set (CultureInfo) culture before invoking ResourceManager methods"
                );
            }

            try
            {
                return Instance.RetrieveString(key);
            }
            catch (Exception)
            {
                return (key);
            }
        }

        public static string GetString(string key, CultureInfo culture)
        {
            try
            {
                return Instance.RetrieveString(key, culture);
            }
            catch (Exception)
            {
                return (key);
            }

        }
    }

    public class ResourceManagerXml : ResourceManager
    {
        #region private

        /// <summary>
        /// Lookup table for resource values
        /// </summary>
        private Dictionary<string, Dictionary<string, string>> dictionary = new Dictionary<string, Dictionary<string, string>>();

        /// <summary>
        /// Uses the static Culture at the time of the call.
        /// </summary>
        protected override string RetrieveString(string key)
        {
            return RetrieveString(key, Culture);
        }
        /// <summary>
        /// Example for culture "it-IT" and key "Title": both the neutral table and the "it-IT"
        /// table are loaded. If "it-IT" lacks the key, the KeyNotFoundException falls through to
        /// the neutral table, which load always creates. If that table lacks it too, the exception
        /// escapes this catch, and GetString returns the key.
        /// </summary>
        protected override string RetrieveString(string key, CultureInfo culture)
        {
            string str = null;
            load(culture);

            try
            {
                str = dictionary[culture.Name][key];
            }
            catch (Exception)
            {
                if (dictionary.ContainsKey(""))
                {
                    str = dictionary[""][key];
                }
            }

            if (str == null)
            {
                str = key;
            }
            return str;
        }
        /// <summary>
        /// Loads the neutral string resource file and the one for the CultureInfo object passed
        /// </summary>
        private void load(CultureInfo culture)
        {
            load("");
            load(culture.Name);
        }
        /// <summary>
        /// The table is added before the file is read. A file that is missing or fails part way
        /// therefore leaves an empty or partial table that is never read again. The path is the
        /// current directory plus "strings." + lang + ".xml", so the neutral file is
        /// "strings..xml".
        /// </summary>
        private void load(string lang)
        {
            if (!dictionary.ContainsKey(lang))
            {
                dictionary.Add(lang, new Dictionary<string, string>());
                string dictKey = "";

                try
                {
                    System.Xml.XmlReaderSettings settings = new System.Xml.XmlReaderSettings();
                    settings.IgnoreWhitespace = true;
                    settings.IgnoreComments = true;
                    System.Xml.XmlReader reader = System.Xml.XmlReader.Create(Environment.CurrentDirectory + "\\strings." + lang + ".xml", settings);

                    while (reader.Read())
                    {
                        switch (reader.NodeType)
                        {
                            case System.Xml.XmlNodeType.Element:

                                if (reader.Name == "data")
                                {

                                    // A name that is already in the table makes Add throw. The
                                    // outer catch then ends loading and keeps the entries read so
                                    // far.
                                    dictKey = reader.GetAttribute("name");

                                    // The text is taken from the node reached three reads past the
                                    // data start tag. The XML under each data element must
                                    // therefore place the string exactly there.
                                    reader.Read();
                                    reader.Read();
                                    reader.Read();

                                    dictionary[lang].Add(dictKey, reader.Value);

                                }
                                break;
                            case System.Xml.XmlNodeType.XmlDeclaration:
                            case System.Xml.XmlNodeType.EndElement:
                            case System.Xml.XmlNodeType.Text:
                            default:
                                break;
                        }

                    }

                }
                catch (Exception)
                { }
            }

            #endregion
        }
    }

    public class ResourceManagerRes : ResourceManager
    {
        /// <summary>
        /// One static instance is shared by all ResourceManagerRes objects. It looks up the
        /// "strings" resources embedded in this assembly under the IT.JALNORIA.ResourceManager
        /// namespace.
        /// </summary>
        static System.Resources.ResourceManager resMan =
        new System.Resources.ResourceManager("IT.JALNORIA.ResourceManager.strings", Assembly.GetExecutingAssembly());

        protected override string RetrieveString(string key)
        {
            // A missing resource returns the key.
            string str = resMan.GetString(key, Culture);
            return str ?? key;
        }
        /// <summary>
        /// The culture is passed straight through, and there is no substitution of the key here.
        /// </summary>
        protected override string RetrieveString(string key, CultureInfo culture)
        {
            return resMan.GetString(key, culture);
        }
    }

    public class ResourceManagerSQL : ResourceManager
    {
        protected override string RetrieveString(string key)
        {
            throw new Exception("The method or operation is not implemented.");
        }
        protected override string RetrieveString(string key, CultureInfo culture)
        {
            throw new Exception("The method or operation is not implemented.");
        }
    }
}
