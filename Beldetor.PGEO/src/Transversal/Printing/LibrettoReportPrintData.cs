/*
 * Carries the header fields and body text of a printed report as plain strings. It also exposes
 * the body as a list of Item wrappers, one for each non-empty line, for a report to bind to.
 */
using System.Collections.Generic;

namespace Beldetor.PGEO.Transversal.Printing
{
    /// <summary>
    /// Classe per gestione stampe.
    /// </summary>
    public class ReportPrintData
    {
        private string _Version;
        private string _Province;
        private string _Office;
        private string _Libretto;
        private string _CRC;
        private string _Page;
        private string _Title;
        private string _FilterHeader;
        private string _Filter;
        private string _PrintTime;
        private string _MainText;
        /// <summary>
        /// Starts empty, so Items is never null unless null is assigned through its setter.
        /// </summary>
        private List<Item> _Items = new List<Item>();

        public string Version
        {
            get { return _Version; }
            set { _Version = value; }
        }
        public string Province
        {
            get { return _Province; }
            set { _Province = value; }
        }
        public string Office
        {
            get { return _Office; }
            set { _Office = value; }
        }
        public string Libretto
        {
            get { return _Libretto; }
            set { _Libretto = value; }
        }
        public string CRC
        {
            get { return _CRC; }
            set { _CRC = value; }
        }
        public string Page
        {
            get { return _Page; }
            set { _Page = value; }
        }
        public string Title
        {
            get { return _Title; }
            set { _Title = value; }
        }
        public string FilterHeader
        {
            get { return _FilterHeader; }
            set { _FilterHeader = value; }
        }
        public string Filter
        {
            get { return _Filter; }
            set { _Filter = value; }
        }
        public string PrintTime
        {
            get { return _PrintTime; }
            set { _PrintTime = value; }
        }
        public string MainText
        {
            get { return _MainText; }
            set { _MainText = value; }
        }
        public List<Item> Items
        {
            get {
                // While MainText is non-empty, every read rebuilds the list from it. This discards
                // any list assigned through the setter and any changes made to a list returned
                // earlier.
                if (!string.IsNullOrEmpty(_MainText))
                {
                    _Items = new List<Item>();                   
                    // Split treats each character of NewLine as a separate separator, so on
                    // Windows "A\r\nB" gives "A", "" and "B". The empty piece is skipped, yielding
                    // two items, and blank lines in the text disappear too.
                    foreach (string itm in _MainText.Split(System.Environment.NewLine.ToCharArray()))
                    {
                        if (!string.IsNullOrEmpty(itm))
                            _Items.Add(new Item(itm));
                    }
                }
                return _Items; 
            }
            set { _Items = value; }
        }
 

    }
    public class Item
    {
        private string _Value;
        public Item() { }
        public Item(string value)
        {
            this.Value = value;
        }
        public string Value
        {
            get { return _Value; }
            set {
                _Value = value;
            }
        }
    }
}
