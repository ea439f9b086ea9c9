/*
 * Holds a header, a footer and unstructured body text for a simple print. It can expand the body
 * into one print object per line, so that each line is printed with the same header and footer.
 */
using System.Collections.Generic;

namespace Beldetor.PGEO.Transversal.Printing
{
    /// <summary>
    /// Classe per gestione stampe di testi semplici non strutturati
    /// </summary>
    public class TextReportPrintData
    {
        private string _Header;
        private string _Footer;
        private string _MainText;
        private List<string> _Items = new List<string>();

        public string Header
        {
            get { return _Header; }
            set { _Header = value; }
        }
        public string Footer
        {
            get { return _Footer; }
            set { _Footer = value; }
        }
        public string MainText
        {
            get { return _MainText; }
            set { _MainText = value; }
        }
        public List<string> Items
        {
            get
            {
                // As with the report data, a non-empty MainText rebuilds the list on every read,
                // splitting on each newline character and dropping empty pieces.
                if (!string.IsNullOrEmpty(_MainText))
                {
                    _Items = new List<string>();
                    foreach (string itm in _MainText.Split(System.Environment.NewLine.ToCharArray()))
                    {
                        if (!string.IsNullOrEmpty(itm))
                            _Items.Add(itm);
                    }
                }
                return _Items;
            }
            set { _Items = value; }
        }

        /// <summary>
        /// Restituisce un valore tipizzato in base alla sola colonna data 
        /// </summary>
        public List<TextReportPrintData> ToReportAsList()
        {
            List<TextReportPrintData> ret = new List<TextReportPrintData>();
            // A null or empty MainText gives an empty list. For header "H", body "L1\r\nL2" and
            // footer "F" the result is two objects, (H, L1, F) and (H, L2, F), and the Items of
            // each holds a single line.
            if (!string.IsNullOrEmpty(_MainText))
            {
                foreach (string itm in _MainText.Split(System.Environment.NewLine.ToCharArray()))
                {
                    if (!string.IsNullOrEmpty(itm))
                    {
                        TextReportPrintData l = new TextReportPrintData(this.Header, itm, this.Footer);
                        ret.Add(l);
                    }
                }
            }
            return ret;
        }

        public TextReportPrintData() { }
        public TextReportPrintData(string header, string main, string footer)
        {
            this.Header = header;
            this.MainText = main;
            this.Footer = footer;
        }

    }
}
