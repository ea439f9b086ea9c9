/*
 * Holds the descriptive, coordinate and image-file data of a fiducial point, plus a set of
 * validation messages kept per property name. The data properties only store values and raise no
 * notification. Only error changes raise PropertyChanged, and always with a null property name.
 * Errors live in a dictionary keyed by property name, and the Properties constants give matching
 * keys. The separate Error string carries an object-level message that HasErrors also checks.
 */
using System;
using System.ComponentModel;
using System.Collections.Generic;
using Beldetor.Base.Entities;

namespace Beldetor.PGEO.Transversal.Additional
{
    public class FiducialPointAdditionalInfo :IExtendedDataErrorInfo
    {
        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Each constant equals the name of the property it refers to, so it can be used as the key
        /// for SetPropertyError, GetPropertyError and the indexer.
        /// </summary>
        public static class Properties
        {
            public const string Particella = "Particella";
            public const string ComuIdAdministrative = "ComuIdAdministrative";
            public const string ComuIdCatastale = "ComuIdCatastale";
            public const string ComuAdministrative = "ComuAdministrative";
            public const string ComuCatastale = "ComuCatastale";
            public const string PuntoFiduciale = "PuntoFiduciale";
            public const string Attendibilita = "Attendibilita";
            public const string AttendibilitaId = "AttendibilitaId";
            public const string DescPunto = "DescPunto";
            public const string DescMonograf = "DescMonograf";
            public const string ModalAccess = "ModalAccess";
            public const string PianoParagone = "PianoParagone";
            public const string TecnicoRedatore = "TecnicoRedatore";
            public const string Qualifica = "Qualifica";
            public const string Provincia = "Provincia";
            public const string DataRicognizione = "DataRicognizione";
            public const string NumeroIscrizione = "NumeroIscrizione";
            public const string CoordinataNord = "CoordinataNord";
            public const string CoordinataEst = "CoordinataEst";
            public const string Quota = "Quota";
            public const string QuotaEllis = "QuotaEllis";
            public const string Fuso = "Fuso";
            public const string ImageSketchFilename = "ImageSketchFilename";
            public const string ImageMainFilename = "ImageMainFilename";
            public const string ImageGeneralFilename = "ImageGeneralFilename";
        }

        public FiducialPointAdditionalInfo()
        {
            // Every error member reads this dictionary, so it has to exist before any of them is
            // called.
            errors = new Dictionary<string, string>();
        }

        /// <summary>
        /// The data properties from here on are plain storage: setting them neither validates the
        /// value nor raises PropertyChanged.
        /// </summary>
        long _ComuIdAdministrative = 0;
        public long ComuIdAdministrative
        {
            get { return _ComuIdAdministrative; }
            set { _ComuIdAdministrative = value; }
        }

        string _ComuAdministrative;
        public string ComuAdministrative
        {
            get { return _ComuAdministrative; }
            set { _ComuAdministrative = value; }
        }

        long _ComuIdCatastale = 0;
        public long ComuIdCatastale
        {
            get { return _ComuIdCatastale; }
            set { _ComuIdCatastale = value; }
        }

        string _ComuCatastale;
        public string ComuCatastale
        {
            get { return _ComuCatastale; }
            set { _ComuCatastale = value; }
        }

        string _PF;
        public string PuntoFiduciale
        {
            get { return _PF; }
            set { _PF = value; }
        }

        string _Particella;
        public string Particella
        {
            get { return _Particella; }
            set { _Particella = value; }
        }

        string _Attendibilita;
        public string Attendibilita
        {
            get { return _Attendibilita; }
            set { _Attendibilita = value; }
        }
        long _AttendibilitaId=0;
        public long AttendibilitaId
        {
            get { return _AttendibilitaId; }
            set { _AttendibilitaId = value; }
        }
        string _DescPunto;
        public string DescPunto
        {
            get { return _DescPunto; }
            set { _DescPunto = value; }
        }
        string _DescMonograf;
        public string DescMonograf
        {
            get { return _DescMonograf; }
            set { _DescMonograf = value; }
        }
        string _ModalAccess;
        public string ModalAccess
        {
            get { return _ModalAccess; }
            set { _ModalAccess = value; }
        }
        string _PianoParagone;
        public string PianoParagone
        {
            get { return _PianoParagone; }
            set { _PianoParagone = value; }
        }

        string _TecnicoRedatore;
        public string TecnicoRedatore
        {
            get { return _TecnicoRedatore; }
            set { _TecnicoRedatore = value; }
        }
        string _Qualifica;
        public string Qualifica
        {
            get { return _Qualifica; }
            set { _Qualifica = value; }
        }
        string _Provincia;

        /// <summary>
        /// Defaults to the local date and time at which the instance was constructed.
        /// </summary>
        DateTime _DataRicognizione = DateTime.Now;
        public DateTime DataRicognizione
        {
            get { return _DataRicognizione; }
            set { _DataRicognizione = value; }
        }

        public string Provincia
        {
            get { return _Provincia; }
            set { _Provincia = value; }
        }

        double _NumeroIscrizione = 0;
        public double NumeroIscrizione
        {
            get { return _NumeroIscrizione; }
            set { _NumeroIscrizione = value; }
        }

        double m_CoordinataNord;       
        public double CoordinataNord
        {
            get { return m_CoordinataNord; }
            set { m_CoordinataNord = value; }
        }

        double m_CoordinataEst;
        public double CoordinataEst
        {
            get { return m_CoordinataEst; }
            set { m_CoordinataEst = value; }
        }

        double m_Quota;
        public double Quota
        {
            get { return m_Quota; }
            set { m_Quota = value; }
        }

        double m_QuotaEllis;
        public double QuotaEllis
        {
            get { return m_QuotaEllis; }
            set { m_QuotaEllis = value; }
        }

        double _Fuso;    
        public double Fuso
        {
            get { return _Fuso; }
            set { _Fuso = value; }
        }

        string _ImageSketchFilename;
        public string ImageSketchFilename
        {
            get { return _ImageSketchFilename; }
            set { _ImageSketchFilename = value; }
        }

        string _ImageMainFilename;
        public string ImageMainFilename
        {
            get { return _ImageMainFilename; }
            set { _ImageMainFilename = value; }
        }

        string _ImageGeneralFilename;
        public string ImageGeneralFilename
        {
            get { return _ImageGeneralFilename; }
            set { _ImageGeneralFilename = value; }
        }


        /// <summary>
        /// Copies the keys into a new list, so callers can change the result without touching the
        /// stored errors. The order follows the dictionary's enumeration.
        /// </summary>
        public IList<string> GetPropertiesInError()
        {
            IList<string> properties = new List<string>();
            foreach (string property in errors.Keys)
            {
                properties.Add(property);
            }
            return properties;
        }

        /// <summary>
        /// Returns null when the property has no entry.
        /// </summary>
        public string GetPropertyError(string property)
        {
            string error;
            errors.TryGetValue(property, out error);
            return error;
        }

        public bool HasErrors()
        {
            // Either source is enough. For example, Error set to "" with one stored entry still
            // gives true.
            return !string.IsNullOrEmpty(Error) || errors.Count > 0;
        }

        /// <summary>
        /// Stores a non-empty message or removes the entry for an empty or null one, and notifies
        /// only on a real change.
        /// </summary>
        public void SetPropertyError(string property, string value)
        {
            string oldValue = null;
            errors.TryGetValue(property, out oldValue);

            // Traced: old "Required" with new "" gives true (an entry is cleared). Old null with
            // new null gives false. Old "A" with new "A" gives false.
            bool hasChanged = (!string.IsNullOrEmpty(value) || !string.IsNullOrEmpty(oldValue)) && oldValue != value;

            if (string.IsNullOrEmpty(value))
                errors.Remove(property);
            else
                errors[property] = value;

            if (hasChanged)
                RaisePropertyChanged(property);
        }

        /// <summary>
        /// The propertyName argument is not forwarded. Listeners always receive null, which data
        /// binding treats as a change of every property.
        /// </summary>
        protected void RaisePropertyChanged(string propertyName)
        {
            if (PropertyChanged != null)
                PropertyChanged(this, new PropertyChangedEventArgs(null));
        }

        /// <summary>
        /// Starts as "" while ClearErrors sets it to null. HasErrors treats both as no object-level
        /// error.
        /// </summary>
        string error = "";
        Dictionary<string, string> errors;

        /// <summary>
        /// Resets both error sources without raising PropertyChanged, so bound views are not told
        /// about the change.
        /// </summary>
        public void ClearErrors()
        {
            this.error = null;
            errors.Clear();
        }

        /// <summary>
        /// Bindable(false) keeps the error text from being offered as a bindable data property.
        /// </summary>
        [Bindable(false)]
        public virtual string Error
        {
            get { return error; }
            set
            {
                // Plain string comparison, so switching between null and "" counts as a change and
                // raises the event.
                bool hasChanged = error != value;
                this.error = value;
                if (hasChanged)
                    RaisePropertyChanged(null);
            }
        }

        /// <summary>
        /// Per-column error lookup in the IDataErrorInfo style. It reads and writes the same
        /// dictionary as GetPropertyError and SetPropertyError.
        /// </summary>
        public virtual string this[string columnName]
        {
            get
            {
                string error;
                errors.TryGetValue(columnName, out error);
                return error;
            }
            set
            {
                // Compares against the current message through the getter, which yields null for a
                // missing key. Setting null on an absent key is therefore no change.
                bool hasChanged = this[columnName] != value;
                // Unlike SetPropertyError, this stores null or empty messages as entries instead
                // of removing them. Such keys still appear in GetPropertiesInError and count in
                // HasErrors.
                errors[columnName] = value;
                if (hasChanged)
                    RaisePropertyChanged(columnName);
            }
        }
    }
}
