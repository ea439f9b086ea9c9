/*
 * Wraps one Assembly and reads its metadata attributes as strings, each getter taking the first
 * matching attribute and falling back to another value or an empty string when it is missing.
 * AssemblyDisplay and ToString join title, version and GUID into one line for lists, and
 * AssemblyImage turns the file's first icon into a bitmap. ReferencedAssemblies lazily loads the
 * DLLs found next to the wrapped assembly and wraps each in a new helper, held in a BindingList
 * that a UI can bind to.
 */
using System;
using System.Linq;
using System.Text;
using System.Reflection;
using System.Drawing;
using Beldetor.Base.Utils;
using System.IO;
using System.ComponentModel;

namespace Beldetor.PGEO.Common.Helpers
{
    /// <summary>
    /// Contiene informazioni sull'Assembly
    /// </summary>
    public class AssemblyInfoHelper
    {
        #region Fields
        /// <summary>
        /// Assembly that every getter below reads, both for attributes and for its file location.
        /// </summary>
        private Assembly _ass;
        /// <summary>
        /// Last bitmap built by AssemblyImage; it is kept between calls, so a later call that finds
        /// no icon returns the earlier bitmap, or null if none was ever built.
        /// </summary>
        private Image image;

        /// <summary>
        /// Filled on the first read of ReferencedAssemblies and returned as is afterwards, so DLLs
        /// added to the folder later are not picked up by this instance.
        /// </summary>
        private BindingList<AssemblyInfoHelper> _referencedAssemblies;
        #endregion
        #region Attributi

        public string AssemblyTitle
        {
            get
            {
                // The false argument ignores inherited attributes, so only attributes declared on
                // the assembly itself count.
                object[] attributes = _ass.GetCustomAttributes(typeof(AssemblyTitleAttribute), false);
                if (attributes.Length > 0)
                {
                    AssemblyTitleAttribute titleAttribute = (AssemblyTitleAttribute)attributes[0];
                    if (!string.IsNullOrEmpty(titleAttribute.Title))
                    {
                        return titleAttribute.Title;
                    }
                }
                // Fallback when the title attribute is missing or empty: CodeBase is a file URI
                // and only the file name without extension is kept, e.g. a CodeBase ending in
                // "/Beldetor.PGEO.Common.dll" gives "Beldetor.PGEO.Common".
                return System.IO.Path.GetFileNameWithoutExtension(_ass.CodeBase);
            }
        }

        public string AssemblyVersion
        {
            get
            {
                return _ass.GetName().Version.ToString();
            }
        }

        public string AssemblyDescription
        {
            get
            {
                object[] attributes = _ass.GetCustomAttributes(typeof(AssemblyDescriptionAttribute), false);
                // A missing or empty description falls back to the title, which in turn falls back
                // to the file name, so description, title and file name are tried in that order.
                if (attributes.Length == 0 || string.IsNullOrEmpty(((AssemblyDescriptionAttribute)attributes[0]).Description))
                {
                    return this.AssemblyTitle;
                }
                return ((AssemblyDescriptionAttribute)attributes[0]).Description;
            }
        }
        public string AssemblyProduct
        {
            get
            {
                object[] attributes = _ass.GetCustomAttributes(typeof(AssemblyProductAttribute), false);
                if (attributes.Length == 0)
                {
                    return string.Empty;
                }
                return ((AssemblyProductAttribute)attributes[0]).Product;
            }
        }
        public string AssemblyCopyright
        {
            get
            {
                object[] attributes = _ass.GetCustomAttributes(typeof(AssemblyCopyrightAttribute), false);
                if (attributes.Length == 0)
                {
                    return string.Empty;
                }
                return ((AssemblyCopyrightAttribute)attributes[0]).Copyright;
            }
        }
        public string AssemblyCompany
        {
            get
            {
                object[] attributes = this._ass.GetCustomAttributes(typeof(AssemblyCompanyAttribute), false);
                if (attributes.Length == 0)
                {
                    return string.Empty;
                }
                return ((AssemblyCompanyAttribute)attributes[0]).Company;
            }
        }
        
        public string AssemblyGuid
        {
            get
            {
                object[] attributes = this._ass.GetCustomAttributes(typeof(System.Runtime.InteropServices.GuidAttribute), false);
                if (attributes.Length == 0)
                {
                    return string.Empty;
                }
                // The GUID text is returned exactly as written in the attribute, without parsing
                // or reformatting.
                return ((System.Runtime.InteropServices.GuidAttribute)attributes[0]).Value;
            }
        }

        public string AssemblyContactEMail
        {
            get
            {
                object[] attributes = this._ass.GetCustomAttributes(typeof(AssemblyContactEMailAttribute), false);
                if (attributes.Length == 0)
                {
                    return string.Empty;
                }
                return ((AssemblyContactEMailAttribute)attributes[0]).Value;
            }
        }

        public string AssemblyVersionHistory
        {
            get
            {
                object[] attributes = this._ass.GetCustomAttributes(typeof(AssemblyVersionHistoryAttribute), false);
                if (attributes.Length == 0)
                {
                    return string.Empty;
                }
                return ((AssemblyVersionHistoryAttribute)attributes[0]).Value;
            }
        }
        /// <summary>
        /// Recupera un'immagine se presente nelle risorse....
        /// </summary>
        public Image AssemblyImage
        {
            get
            {
                // Reads the icon at index 0 from the assembly's file on disk, located through
                // Location; each call builds a new bitmap.
                Icon ico = new IconExtractor(_ass.Location, 0, 0, true).GetIcon();
                if (ico != null)
                {
                    image = ico.ToBitmap();
                }
                
                return image;
            }
        }

        #endregion

        #region Methods

        /// <summary>
        /// Lists and combo boxes bound to these helpers show the AssemblyDisplay line through this
        /// override.
        /// </summary>
        public override string ToString()
        {
            return this.AssemblyDisplay;
        }

        public string AssemblyDisplay
        {
            get
            {
                StringBuilder sb = new StringBuilder();
                sb.Append(this.AssemblyTitle);
                sb.Append(" ");
                sb.Append(" ");
                sb.Append(" ");
                sb.Append(this.AssemblyVersion);
                sb.Append(" ");
                sb.Append(" ");
                sb.Append(" ");
                sb.Append(this.AssemblyGuid);

                return sb.ToString();
            }
        }
        #endregion

        #region Referenced Assemblys
        public BindingList<AssemblyInfoHelper> ReferencedAssemblies
        {
            get
            {
                if (this._referencedAssemblies == null)
                {
                    this._referencedAssemblies = new BindingList<AssemblyInfoHelper>();

                    // Scans the folder of the wrapped assembly's file rather than its actual
                    // reference list, so any loadable DLL placed there is listed.
                    DirectoryInfo dir = new DirectoryInfo(Path.GetDirectoryName(_ass.Location));
                    // Only the top folder is searched, not subfolders.
                    var fileList = dir.GetFiles("*.dll");
                    foreach (var item in fileList)
                    {
                        try
                        {
                            // LoadFrom loads the DLL into the current application domain; a file
                            // that is not a .NET assembly or fails to load throws, and the empty
                            // catch below skips it.
                            Assembly ass = Assembly.LoadFrom(item.FullName);
                            // Excludes the assembly that contains this helper class, not the
                            // wrapped one, so the wrapped DLL appears in its own list when it
                            // differs from this helper's assembly.
                            if (ass !=Assembly.GetExecutingAssembly())
                            {
                                this._referencedAssemblies.Add(new AssemblyInfoHelper(ass));
                            }
                        }
                        catch
                        {
                        }
                    }    
                }
                return this._referencedAssemblies;
            }
        }
        #endregion

        #region Default Constructor
        /// <summary>
        /// Leaves _ass null, so the properties can only be read on instances built with the
        /// Assembly constructor.
        /// </summary>
        public AssemblyInfoHelper()
        {

        }

        public AssemblyInfoHelper(Assembly ass)
        {
            this._ass = ass;
        }
        #endregion
    }
}
