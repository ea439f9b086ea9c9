/*
 * Holds the place part of an Address as paired De and It strings for indic, province and state,
 * plus a province emblem. Unlike the other entity classes it has no XmlType attribute, so its XML
 * type name comes from the class name.
 */
using System.Xml.Serialization;

namespace Beldetor.Authentication.Entities
{
#pragma warning disable 1591
    public class Location
    {
        private string indicDe;
        private string indicIt;
        private string provinceDe;
        private string provinceIt;
        private string provinceEmblem;
        private string stateDe;
        private string stateIt;

        public Location()
        { }

        /// <summary>
        /// Takes every field separately, in the same order the fields are declared.
        /// </summary>
        public Location(string indicDe, string indicIt, string provinceDe, string provinceIt, string provinceEmblem, string stateDe, string stateIt)
        {
            this.indicDe = indicDe;
            this.indicIt = indicIt;
            this.provinceDe = provinceDe;
            this.provinceIt = provinceIt;
            this.provinceEmblem = provinceEmblem;
            this.stateDe = stateDe;
            this.stateIt = stateIt;
        }

        /// <summary>
        /// For sources that have one value per field: each value is written into both the De and It
        /// slots. For example, indic "X" gives IndicDe and IndicIt both "X". ProvinceEmblem stays
        /// null.
        /// </summary>
        public Location(string indic, string province, string state)
        {
            this.indicDe = indic;
            this.indicIt = indic;
            this.provinceDe = province;
            this.provinceIt = province;
            this.stateDe = state;
            this.stateIt = state;
        }

        public string IndicDe
        {
            get { return indicDe; }
            set { indicDe = value; }
        }
        public string IndicIt
        {
            get { return indicIt; }
            set { indicIt = value; }
        }
        public string ProvinceDe
        {
            get { return provinceDe; }
            set { provinceDe = value; }
        }
        public string ProvinceIt
        {
            get { return provinceIt; }
            set { provinceIt = value; }
        }
        public string ProvinceEmblem {
            get { return provinceEmblem; }
            set { provinceEmblem = value; }
        }
        public string StateDe
        {
            get { return stateDe; }
            set { stateDe = value; }
        }
        public string StateIt
        {
            get { return stateIt; }
            set { stateIt = value; }
        }
    }
}
