/*
 * Base class for the rows of the file. It keeps a per-property error dictionary plus a row-level
 * error for data binding, raises change notifications, snapshots and restores properties for
 * IEditableObject, and writes itself as pipe-separated text. Its own LoadRiga is a factory: it
 * reads the type number in the first field and returns whatever the matching row class's LoadRiga
 * produces. Clone and FindAndReplace both work by writing the row with ToString and parsing that
 * text back, so only what ToString writes survives them.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Reflection;
using Beldetor.Base.Entities;
using System.Collections;
using IT.JALNORIA.Libretto.Properties;
using Beldetor.PGEO.Common;

namespace IT.JALNORIA.Libretto.DAT
{
    public class RigaLibretto : IExtendedDataErrorInfo, IDataErrorInfo, IRigaLibretto, Beldetor.PGEO.Common.IRowIndex, INotifyPropertyChanged, IEditableObject
    {
        public const string DELIMITER = "|";
        public const char DELIMITERCHAR = '|';

        /// <summary>
        /// Maps a property name to its error message. SetPropertyError removes the key on an empty
        /// message, while the indexer setter stores any value it gets, even null.
        /// </summary>
        private Dictionary<string, string> errors;

        public IList<string> GetPropertiesInError()
        {
            IList<string> res = new List<string>();
            foreach (string key in errors.Keys)
            {
                res.Add(key);
            }
            return res;
        }

        public string GetPropertyError(string property)
        {
            string res;
            errors.TryGetValue(property, out res);
            return res;
        }

        public bool HasErrors()
        {
            // A row counts as having errors when the row-level message is non-empty or any
            // property key is present, including one stored with an empty value through the
            // indexer.
            return !String.IsNullOrEmpty(Error) || errors.Count > 0;
        }



        public void SetPropertyError(string property, string value)
        {
            String orgValue = null;
            errors.TryGetValue(property, out orgValue);
            // Notifies only on a real change. Setting an empty message where none existed, or
            // setting the same message again, raises nothing.
            bool notify = (!String.IsNullOrEmpty(value) || !String.IsNullOrEmpty(orgValue)) && orgValue != value;

            if (String.IsNullOrEmpty(value))
                errors.Remove(property);
            else
                errors[property] = value;
            if (notify)
                RaisePropertyChanged(property);
        }


        protected void RaisePropertyChanged(string propertyName)
        {
            // The event always carries a null property name, meaning every property changed,
            // whatever name was passed in.
            if (PropertyChanged != null)
                PropertyChanged(this, new PropertyChangedEventArgs(null));
        }

        public RigaLibretto()
            : base()
        {
            errors = new Dictionary<string, string>();
        }

        /// <summary>
        /// Indice della riga nel file LRF
        /// </summary>
        private int _Index = 0;
        [Bindable(BindableSupport.No)]
        public int Index
        {
            get { return this._Index; }
            set { this._Index = value; }
        }

        /// <summary>
        /// Tipo della riga attuale dell'oggetto (da 0 a 9)
        /// </summary>
        protected int m_IdTipoRiga;
        [Bindable(BindableSupport.No)]
        public int IdTipoRiga { get { return this.m_IdTipoRiga; } }

        /// <summary>
        /// Indica se la riga è una riga di prospetto
        /// </summary>
        protected bool m_IsRigaProspetto = false;
        [Bindable(BindableSupport.No)]
        public bool IsRigaProspetto { get { return this.m_IsRigaProspetto; } }

        /// <summary>
        /// Indica se la riga è parte di un insieme di righe
        /// </summary>
        [Bindable(BindableSupport.No)]
        public virtual bool IsMultiRiga { get { return false; } }
        [Bindable(BindableSupport.No)]
        public virtual bool IsFirstRiga { get { return true; } }

        /// <summary>
        /// Shows the row as its serialized text.
        /// </summary>
        public string DisplayValue { get { return this.ToString(); } }


        private bool _IsCentralDatabaseUsed = false;
        public bool IsCentralDatabaseUsed
        {
            get { return _IsCentralDatabaseUsed; }
            set { _IsCentralDatabaseUsed = value; }
        }

        /// <summary>
        /// The default processing form is the stored text; the slope-distance rows override it.
        /// </summary>
        public virtual string RigaElaborazione()
        {
            return this.ToString();
        }

        public virtual RigaLibretto Clone()
        {
            bool stub;
            // The text goes through the factory LoadRiga, so the copy's concrete type is the one
            // the factory picks for that text. Index is not part of the text, so it is copied by
            // hand.
            RigaLibretto riga = new RigaLibretto().LoadRiga(this.ToString().Split('|'),out stub) as RigaLibretto;
            riga.Index = this.Index;
            return riga;
        }

        public virtual IRigaLibretto LoadRiga(String[] values,out bool needsMoreData)
        {


            //control the length of the string array instance
            needsMoreData = false;
            Riga1_GPS tmpRiga1 = new Riga1_GPS();
            if (values.Length > 0)
            {
                int TipoRiga;
                // A first field that is not an integer is rejected here. An integer outside 0 to 9
                // reaches the default case.
                if (!int.TryParse(values[0], out TipoRiga))
                    throw new FormatException(
                        String.Format(Resources.TheTypeOfTheRowIsNotIdentificable,
                        String.Join("|", values)));

                // Each case creates a new row and returns what its LoadRiga returns; this instance
                // itself is not modified.
                switch (TipoRiga)
                {
                    case 0:
                        return new Riga0().LoadRiga(values, out needsMoreData);

                    case 1:
                        IRigaLibretto tmpObjRiga = new Riga1().LoadRiga(values, out needsMoreData);
                        if (tmpObjRiga is Riga1_GPS)
                            tmpRiga1 = tmpObjRiga as Riga1_GPS;
                        return tmpObjRiga;

                    case 2:
                        return new Riga2().LoadRiga(values, out needsMoreData);

                    case 3:
                        return new Riga3().LoadRiga(values, out needsMoreData);

                    case 4:
                        return new Riga4().LoadRiga(values, out needsMoreData);

                    case 5:
                        return new Riga5().LoadRiga(values, out needsMoreData);

                    case 6:
                        IRigaLibretto tmpObj = new Riga6().LoadRiga(values, out needsMoreData);
                        if (tmpObj is Riga6_GPS)
                            tmpRiga1.DatiRilievo = tmpObj as Riga6_GPS;
                        return tmpObj;

                    case 7:
                        return new Riga7().LoadRiga(values, out needsMoreData);

                    case 8:
                        return new Riga8().LoadRiga(values, out needsMoreData);

                    case 9:
                        return new Riga9().LoadRiga(values, out needsMoreData);

                    default:
                        //riga non riconosciuta - avvisare comunque il chiamante in caso possa ignorare / continuare
                        throw new FormatException(
                        String.Format(Resources.LoadRowError,
                        TipoRiga, 
                        String.Join("|", values), 
                        Resources.LoadRowRigaLibrettoNoValidRigaError));
                }
            }
            else
            {
                // An empty array has no type field to dispatch on.
                throw new FormatException(Resources.LoadRowRigaLibrettoNoDataError);
            }
        }

        /// <summary>
        /// The base row takes no continuation lines and always reports that no more data is needed.
        /// </summary>
        public virtual void AppendMoreData(String[] values,out bool needsMoreData)
        {
            needsMoreData = false;
        }

        /// <summary>
        /// Find speciefically value instance within the object instance
        /// </summary>
        /// <param name="value"></param>
        /// <returns></returns>
        public Boolean FindString(string value)
        {
            // Searches the serialized text, so a match can fall in any field, including the type
            // number or across a delimiter.
            bool found = this.ToString().Contains(value);
            return found;
        }

        public bool FindAndReplace(string searchValue, string newValue)
        {
            if (this.FindString(searchValue))
            {
                bool stub;
                String oldValue = this.ToString();
                bool returnValue = true;
                // Replace changes every occurrence: in "2|P1|10|10|n|", replacing "10" with "12"
                // alters both numeric fields.
                String updatedValue = oldValue.Replace(searchValue, newValue);
                try
                {
                    //try with new value
                    LoadRiga(updatedValue.Split('|'), out stub);
                }
                catch (Exception)
                {
                    returnValue = false;
                }
                if (!returnValue)
                    LoadRiga(oldValue.Split('|'), out stub);
                // Returns false both when the search text is absent and when the edited text does
                // not parse.
                return returnValue;
            }
            return false;
        }
        public override string ToString()
        {
            // The base row writes only its type and an empty tail, for example "0|".
            List<String> values = new List<string>();
            values.Add(IdTipoRiga.ToString());
            values.Add("");
            return String.Join("|", values.ToArray());
        }

        public void ClearErrors()
        {
            // Error becomes null rather than the initial empty string; HasErrors treats both as no
            // error.
            error = null;
            errors.Clear();
        }

        string error = "";

        [Bindable(false)]
       
        public virtual string Error
        {
            get
            {
                return error;
            }
            set
            {
                // Any change, even from null to empty, raises the event with a null name.
                bool notify = error != value;
                error = value;
                if (notify)
                    RaisePropertyChanged(null);
            }
        }

        public virtual string this[string columnName]
        {

            get
            {
                string res;
                errors.TryGetValue(columnName, out res);
                return res;
            }
            set
            {
                // Notifies when the new value differs from the stored one; a missing key reads as
                // null.
                bool notify = (this[columnName] != value);
                errors[columnName] = value;
                if (notify)
                    RaisePropertyChanged(columnName);
            }
        }



        /// <summary>
        /// Occurs when the property on this entity changes.
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Null outside an edit. During an edit it holds values keyed by the constant names of the
        /// runtime type's nested Properties class.
        /// </summary>
        Dictionary<String, object> backup = null;
        #region IEditableObject Members

        /// <summary>
        /// Begins an edit transaction.
        /// </summary>
        public void BeginEdit()
        {
            // A second BeginEdit before EndEdit or CancelEdit keeps the first snapshot.
            if (backup == null)
            {
                // GetType() returns the subclass, so the subclass's own Properties constants list
                // the properties to save. A type without such a class gets no snapshot, and
                // CancelEdit then does nothing.
                Type t = GetType().GetNestedType("Properties");
                if (t != null)
                {
                    backup = new Dictionary<string, object>();
                    foreach (FieldInfo fi in t.GetFields())
                    {
                        object value = EntityHelper.GetPropertyValue(this, fi.Name);
                        // Cloneable values are copied so that later changes to the same object
                        // cannot alter the snapshot.
                        System.ICloneable c = value as System.ICloneable;
                        if (c != null)
                            value = c.Clone();
                        backup[fi.Name] = value;
                    }
                }

            }
        }

        /// <summary>
        /// Cancels an edit transaction.
        /// </summary>
        public void CancelEdit()
        {
            if (backup != null)
            {
                Type t = GetType().GetNestedType("Properties");
                if (t != null)
                {
                    foreach (FieldInfo fi in t.GetFields())
                    {
                        // Writes every saved value back by the same names used in BeginEdit.
                        EntityHelper.SetPropertyValue(this, fi.Name, backup[fi.Name]);
                    }
                }
                // Clearing the snapshot lets the next BeginEdit take a fresh one.
                backup = null;
            }
        }

        /// <summary>
        /// Ends an edit transaction.
        /// </summary>
        public void EndEdit()
        {
            // Keeps the current values and discards the snapshot, so a later CancelEdit has
            // nothing to restore.
            backup = null;
        }

        #endregion
    }
}
