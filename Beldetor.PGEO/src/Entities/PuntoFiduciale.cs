/*
 * Holds one point record: its ids, number, comment, start, end and demolition dates, and
 * coordinates in the Gb and Utm sets plus an ellipsoidal height. Each public setter compares the
 * new value with the old one, stores it through a virtual Set...WithoutStatusChange method, and
 * reports a real change to the inherited SetModifiedIfPropertyChanged under a name from
 * Properties. BeginEdit copies every backing field into a parallel set of double-underscore
 * fields. CancelEdit writes them back with the saved status, and EndEdit just drops them. Merge
 * copies every field from another instance and hands the resulting change flag and that instance's
 * status to the base class.
 */
using System;
using System.ComponentModel;
using System.Text;
using System.Xml.Serialization;

using Beldetor.Base.Entities;

namespace Beldetor.PGEO.Entities {
    /// <summary>
    /// The XmlType attribute fixes the element type name and XML namespace that XmlSerializer
    /// writes, so renaming the class does not change the serialized form.
    /// </summary>
    [Serializable()]
    [XmlType(TypeName = "PuntoFiduciale", Namespace = "http://www.beldetor.it/PGEO/Entities")]
    public class PuntoFiduciale : BaseEntity, IComparable<PuntoFiduciale>, IProvideId<Int64>, IProvideUntypedId, IMergeable<PuntoFiduciale>, IMergeable, IEditableObject {
        /// <summary>
        /// Tipo di origine del dato, Taf, Personale o Virtuale
        /// </summary>
        public enum Origine {
            /// <summary>
            /// Dato originato da Taf
            /// </summary>
            TAF,
            /// <summary>
            /// Dato inserito da utente. Dati Personali.
            /// </summary>
            Personal,
            /// <summary>
            /// Dato inserito da utente. Dati Virtuali
            /// </summary>
            Virtual,
            /// <summary>
            /// These aliases share the numeric values of the three base members, so once stored
            /// they cannot be told apart: a value parsed from "Libretto" is equal to Personal, and
            /// any comparison or switch sees only TAF, Personal or Virtual.
            /// </summary>
            TAVOLARIO = TAF,
            UfficioLocale = Personal,
            UTERapportoPostel = Personal,
            Libretto = Personal,
            Digitalizzazione = Personal,
            Virtuale = Virtual,
            Ipotetico = Virtual
        }
        /// <summary>
        /// Tipo di origine del dato
        /// </summary>
        private PuntoFiduciale.Origine m_OrigineDato;
        /// <summary>
        /// Tipo di origine del dato
        /// </summary>
        public PuntoFiduciale.Origine OrigineDato {
            get { return this.m_OrigineDato; }
            set { this.m_OrigineDato = value; }
        }

        #region override of ToString()
        /// <summary>
        /// Multi-line dump of the identifying fields, one per line; a null Commento gives an empty
        /// line.
        /// </summary>
        public override string ToString() {
            // Only Id, ComuId, Numero, Commento and CentinaiaPf are written; coordinates, dates
            // and status are left out.
            StringBuilder sb = new StringBuilder();
            sb.Append("Id: ");
            sb.AppendLine(this.Id.ToString());
            sb.Append("ComuId: ");
            sb.AppendLine(this.ComuId.ToString());
            sb.Append("Numero: ");
            sb.AppendLine(this.Numero.ToString());
            sb.Append("Commento: ");
            sb.AppendLine(this.Commento);
            sb.Append("CentinaiaPf: ");
            sb.AppendLine(this.CentinaiaPf.ToString());
            return sb.ToString();
        }
        #endregion

        /// <summary>
        /// Zero-padded name, for example Numero 5, CentinaiaPf 12, ComuId 301 give
        /// "PF05/0012/0301"; longer values are not cut.
        /// </summary>
        public string Name {
            get {
                // Each number is turned to text first and then padded, so a negative value keeps
                // its sign inside the width: Numero -3 stays "-3", while Numero 123 gives "123".
                return string.Format("PF{0}/{1}/{2}", this.Numero.ToString().PadLeft(2, '0'), this.CentinaiaPf.ToString().PadLeft(4,'0'), this.ComuId.ToString().PadLeft(4,'0'));
            }
        }
        #region Static class containing costants to identify attributes
        /// <summary>
        /// These strings equal the property names and are what each setter passes to
        /// SetModifiedIfPropertyChanged, so renaming a property without its constant here would
        /// report the change under the old name.
        /// </summary>
        public static class Properties {
            public const string AtteId = "AtteId";
            public const string CentinaiaPf = "CentinaiaPf";
            public const string Commento = "Commento";
            public const string ComuId = "ComuId";
            public const string DataFine = "DataFine";
            public const string DataInizio = "DataInizio";
            public const string Id = "Id";
            public const string Numero = "Numero";
            public const string ProgressivoPf = "ProgressivoPf";
            public const string RecordVer = "RecordVer";
            public const string XGb = "XGb";
            public const string XUtm = "XUtm";
            public const string YGb = "YGb";
            public const string YUtm = "YUtm";
            public const string ZUtm = "ZUtm";
            public const string DataDemolizione = "DataDemolizione";
            public const string ZEllissoidica = "ZEllissoidica";

        }
        #endregion

        #region IComparable<PuntoFiduciale> Members
        /// <summary>
        /// Orders by ComuId, then CentinaiaPf, then Numero; the other fields are ignored, so two
        /// points equal on these three compare as 0.
        /// </summary>
        public int CompareTo(PuntoFiduciale value) {
            // Each key is compared only when all earlier keys are equal. For example, points
            // (ComuId 301, CentinaiaPf 12, Numero 5) and (301, 12, 7) tie on the first two keys,
            // so Numero decides and the result is negative.
            int result = 0;
            result = ComuId.CompareTo(value.ComuId);
            if (result == 0) {
                result = CentinaiaPf.CompareTo(value.CentinaiaPf);
                if (result == 0) {
                    result = this.Numero.CompareTo(value.Numero);
                }
            }
            return result;
        }
        #endregion

        #region Constructors
        /// <summary>
        /// The parameterless constructor passes true to the base and leaves every field at its
        /// default, which is the path XmlSerializer needs.
        /// </summary>
        public PuntoFiduciale() : base(true) {
        }

        /// <summary>
        /// Values go straight into the backing fields and the status goes into the inherited status
        /// field. The property setters are bypassed, so building an entity this way never calls
        /// SetModifiedIfPropertyChanged.
        /// </summary>
        public PuntoFiduciale(EntityStatus status, Int64 _AtteId, Int16 _CentinaiaPf, String _Commento, Int64 _ComuId, DateTime? _DataFine, DateTime _DataInizio, Int64 _Id, Int32 _Numero, Int64 _ProgressivoPf, Int64 _RecordVer, Double? _XGb, Double _XUtm, Double? _YGb, Double _YUtm, Double? _ZUtm, DateTime? _DataDemolizione, Double? _ZEllissoidica)
            : base(false) {
                this.status = status;
            this._AtteId = _AtteId;
            this._CentinaiaPf = _CentinaiaPf;
            this._Commento = _Commento;
            this._ComuId = _ComuId;
            this._DataFine = _DataFine;
            this._DataInizio = _DataInizio;
            this._Id = _Id;
            this._Numero = _Numero;
            this._ProgressivoPf = _ProgressivoPf;
            this._RecordVer = _RecordVer;
            this._XGb = _XGb;
            this._XUtm = _XUtm;
            this._YGb = _YGb;
            this._YUtm = _YUtm;
            this._ZUtm = _ZUtm;
            this._DataDemolizione = _DataDemolizione;
            this._ZEllissoidica = _ZEllissoidica;
        }
        #endregion

        #region Editing
        #region Private members necessary for IEditableObject implementation
        /// <summary>
        /// Mask applied to Status when comparing it across an edit, so the bits it
        /// clears never count as a change made by the edit.
        /// </summary>
        private const EntityStatus EditStatusMask = (EntityStatus)247;

        /// <summary>
        /// Set by BeginEdit and cleared by CancelEdit and EndEdit. It is what makes BeginEdit run
        /// only once per edit, and makes the other two do nothing outside an edit.
        /// </summary>
        private Boolean _editing = false;
        /// <summary>
        /// Read by CancelEdit both to restore Status and to decide whether the status change event
        /// must fire.
        /// </summary>
        private EntityStatus statusOnBeginEdit;

        /// <summary>
        /// One backup field for each backing field below, with the same type. It holds a value only
        /// while an edit is open.
        /// </summary>
        private Int64 __AtteId;
        private Int16 __CentinaiaPf;
        private String __Commento;
        private Int64 __ComuId;
        private DateTime? __DataFine;
        private DateTime __DataInizio;
        private Int64 __Id;
        private Int32 __Numero;
        private Int64 __ProgressivoPf;
        private Int64 __RecordVer;
        private Double? __XGb;
        private Double __XUtm;
        private Double? __YGb;
        private Double __YUtm;
        private Double? __ZUtm;
        private DateTime? __DataDemolizione;
        private Double? __ZEllissoidica;
        #endregion

        /// <summary>
        /// Backs up every field once; a second call while editing keeps the first backup, so edits
        /// do not nest.
        /// </summary>
        public void BeginEdit() {
            if (!_editing) {
                // The status is kept so CancelEdit can restore it and tell whether the edit
                // changed the masked status.
                this.statusOnBeginEdit = this.Status;
                __AtteId = _AtteId;
                __CentinaiaPf = _CentinaiaPf;
                __Commento = _Commento;
                __ComuId = _ComuId;
                __DataFine = _DataFine;
                __DataInizio = _DataInizio;
                __Id = _Id;
                __Numero = _Numero;
                __ProgressivoPf = _ProgressivoPf;
                __RecordVer = _RecordVer;
                __XGb = _XGb;
                __XUtm = _XUtm;
                __YGb = _YGb;
                __YUtm = _YUtm;
                __ZUtm = _ZUtm;
                __DataDemolizione = _DataDemolizione;
                __ZEllissoidica = _ZEllissoidica;
                _editing = true;
            }
        }

        /// <summary>
        /// Restores every field from the backup taken at BeginEdit and clears the backup; does
        /// nothing if no edit is open.
        /// </summary>
        public void CancelEdit() {
            if (_editing) {
                // Computed before any field is restored, while Status still shows the effect of
                // the edit.
                bool raiseChanged = (this.Status & EditStatusMask) != (this.statusOnBeginEdit & EditStatusMask);
                _AtteId = __AtteId;
                _CentinaiaPf = __CentinaiaPf;
                _Commento = __Commento;
                _ComuId = __ComuId;
                _DataFine = __DataFine;
                _DataInizio = __DataInizio;
                _Id = __Id;
                _Numero = __Numero;
                _ProgressivoPf = __ProgressivoPf;
                _RecordVer = __RecordVer;
                _XGb = __XGb;
                _XUtm = __XUtm;
                _YGb = __YGb;
                _YUtm = __YUtm;
                _ZUtm = __ZUtm;
                _DataDemolizione = __DataDemolizione;
                _ZEllissoidica = __ZEllissoidica;
                // Once restored, each backup is reset to its type default, so the backup no longer
                // holds the old Commento string or any other old value.
                this.__AtteId = (Int64)0;
                this.__CentinaiaPf = (Int16)0;
                this.__Commento = null;
                this.__ComuId = (Int64)0;
                this.__DataFine = null;
                this.__DataInizio = default(DateTime);
                this.__Id = (Int64)0;
                this.__Numero = (Int32)0;
                this.__ProgressivoPf = (Int64)0;
                this.__RecordVer = (Int64)0;
                this.__XGb = null;
                this.__XUtm = (Double)0;
                this.__YGb = null;
                this.__YUtm = (Double)0;
                this.__ZUtm = null;
                this.__DataDemolizione = null;
                this.__ZEllissoidica = null;
                _editing = false;
                // Status is assigned directly, so the whole status saved at BeginEdit is restored
                // by a cancel.
                this.Status = this.statusOnBeginEdit;
                // The event fires only when the masked status differs, so cancelling an edit that
                // changed nothing stays silent.
                if (raiseChanged) {
                    RaiseStatusChanged();
                }
            }
        }

        /// <summary>
        /// Keeps the edited values and only drops the backup; the status is left as the edit made
        /// it.
        /// </summary>
        public void EndEdit() {
            if (_editing) {
				// Unlike CancelEdit, this neither touches Status nor raises an event; the edited
				// values and any status they caused simply stay.
				this.__AtteId = (Int64)0;
				this.__CentinaiaPf = (Int16)0;
				this.__Commento = null;
				this.__ComuId = (Int64)0;
				this.__DataFine = null;
				this.__DataInizio = default(DateTime);
				this.__Id = (Int64)0;
				this.__Numero = (Int32)0;
				this.__ProgressivoPf = (Int64)0;
				this.__RecordVer = (Int64)0;
				this.__XGb = null;
				this.__XUtm = (Double)0;
				this.__YGb = null;
				this.__YUtm = (Double)0;
				this.__ZUtm = null;
				this.__DataDemolizione = null;
				this.__ZEllissoidica = null;
                _editing = false;
            }
        }
        #endregion

        #region IMergeable

        public virtual MergeResult Merge(Object toMerge, MergeOption mergeOptions) {
            // The as cast yields null both for a null argument and for any other type, so both
            // cases go to the EntityHelper branch.
            PuntoFiduciale s = toMerge as PuntoFiduciale;
            if (s != null)
                return Merge(s, mergeOptions);
            else {
                // Any other type is handed to EntityHelper.Merge instead of returning
                // IncompatibleTypes as StatoLibretto does.
                return EntityHelper.Merge(this, toMerge, mergeOptions);
            }
        }

        /// <summary>
        /// Copies every field from source and reports whether at least one differed; each
        /// comparison runs before its assignment so it sees the old value.
        /// </summary>
        protected virtual bool CopyValues(PuntoFiduciale source) {
            // Each comparison uses the type's own != operator. Nullable values count as different
            // when exactly one side is null, Commento is compared by string content, and a NaN
            // coordinate always counts as different because NaN is never equal to itself.
            bool changestatus = false || _AtteId != source.AtteId;
            this._AtteId = source.AtteId;
            // The || short-circuits once a difference is found, so the later comparisons are
            // skipped, but every assignment still runs and all fields end up copied.
            changestatus = changestatus || _CentinaiaPf != source.CentinaiaPf;
            this._CentinaiaPf = source.CentinaiaPf;
            changestatus = changestatus || _Commento != source.Commento;
            this._Commento = source.Commento;
            changestatus = changestatus || _ComuId != source.ComuId;
            this._ComuId = source.ComuId;
            changestatus = changestatus || _DataFine != source.DataFine;
            this._DataFine = source.DataFine;
            changestatus = changestatus || _DataInizio != source.DataInizio;
            this._DataInizio = source.DataInizio;
            changestatus = changestatus || _Id != source.Id;
            this._Id = source.Id;
            changestatus = changestatus || _Numero != source.Numero;
            this._Numero = source.Numero;
            changestatus = changestatus || _ProgressivoPf != source.ProgressivoPf;
            this._ProgressivoPf = source.ProgressivoPf;
            changestatus = changestatus || _RecordVer != source.RecordVer;
            this._RecordVer = source.RecordVer;
            changestatus = changestatus || _XGb != source.XGb;
            this._XGb = source.XGb;
            changestatus = changestatus || _XUtm != source.XUtm;
            this._XUtm = source.XUtm;
            changestatus = changestatus || _YGb != source.YGb;
            this._YGb = source.YGb;
            changestatus = changestatus || _YUtm != source.YUtm;
            this._YUtm = source.YUtm;
            changestatus = changestatus || _ZUtm != source.ZUtm;
            this._ZUtm = source.ZUtm;
            changestatus = changestatus || _DataDemolizione != source.DataDemolizione;
            this._DataDemolizione = source.DataDemolizione;
            changestatus = changestatus || _ZEllissoidica != source.ZEllissoidica;
            this._ZEllissoidica = source.ZEllissoidica;
            return changestatus;
        }

        /// <summary>
        /// With NotMergeableIfModified set, a local copy whose status is anything but Unchanged is
        /// left untouched; otherwise this takes the status of toMerge.
        /// </summary>
        public virtual MergeResult Merge(PuntoFiduciale toMerge, MergeOption mergeOptions) {

            // The flag is tested by masking mergeOptions. With the flag set and a local copy that
            // is, for example, Modified, the method returns NotMergeable before CopyValues, so no
            // field and not the status is touched.
            if ((mergeOptions & MergeOption.NotMergeableIfModified) > 0) {
                if (this.Status != EntityStatus.Unchanged) {
                    return MergeResult.NotMergeable;
                }
            }

            // CopyValues runs before the status is set and its result tells
            // SetStatusWithPropertyChanged whether any value changed.
            this.SetStatusWithPropertyChanged(toMerge.Status, CopyValues(toMerge));

            // Success is returned whether or not any value actually differed; the difference is
            // reported only through the flag given to SetStatusWithPropertyChanged.
            return MergeResult.Success;
        }

        #endregion

        /// <summary>
        /// Every setter follows the same pattern: the change is tested against the old value before
        /// storing, and only a real change is passed on as a modification.
        /// </summary>
        public Int64 AtteId {
            get {
                return _AtteId;
            }
            set {
                // Worked case: AtteId 10 set to 10 gives isChanged false, so the value is stored
                // again but no modification is reported. Setting it to 11 gives true.
                bool isChanged = _AtteId != value;
                // The store goes through the virtual method, so an override in a derived class
                // also runs on every normal property set.
                SetAtteIdWithoutStatusChange(value);
                SetModifiedIfPropertyChanged(isChanged, Properties.AtteId);
            }
        }

        /// <summary>
        /// Every Set...WithoutStatusChange stores the value without touching Status or raising the
        /// property change.
        /// </summary>
        public virtual void SetAtteIdWithoutStatusChange(Int64 _AtteId) {
            // Merge and CancelEdit write the backing fields directly rather than through this
            // method, so an override here does not see those writes.
            this._AtteId = _AtteId;
        }
        private Int64 _AtteId;

        public Int16 CentinaiaPf {
            get {
                return _CentinaiaPf;
            }
            set {
                // The field is Int16, so a caller assigning an int needs an explicit cast, and
                // values outside -32768 to 32767 cannot be held.
                bool isChanged = _CentinaiaPf != value;
                SetCentinaiaPfWithoutStatusChange(value);
                SetModifiedIfPropertyChanged(isChanged, Properties.CentinaiaPf);
            }
        }

        public virtual void SetCentinaiaPfWithoutStatusChange(Int16 _CentinaiaPf) {
            this._CentinaiaPf = _CentinaiaPf;
        }
        private Int16 _CentinaiaPf;

        public String Commento {
            get {
                return _Commento;
            }
            set {
                // Strings compare by content here, so assigning an equal copy is no change, while
                // null and an empty string count as different.
                bool isChanged = _Commento != value;
                SetCommentoWithoutStatusChange(value);
                SetModifiedIfPropertyChanged(isChanged, Properties.Commento);
            }
        }

        public virtual void SetCommentoWithoutStatusChange(String _Commento) {
            this._Commento = _Commento;
        }
        private String _Commento;

        public Int64 ComuId {
            get {
                return _ComuId;
            }
            set {
                bool isChanged = _ComuId != value;
                SetComuIdWithoutStatusChange(value);
                SetModifiedIfPropertyChanged(isChanged, Properties.ComuId);
            }
        }

        public virtual void SetComuIdWithoutStatusChange(Int64 _ComuId) {
            this._ComuId = _ComuId;
        }
        private Int64 _ComuId;

        public DateTime? DataFine {
            get {
                return _DataFine;
            }
            set {
                // Two nulls compare equal, so clearing an already empty DataFine reports nothing.
                // Null against any date counts as a change.
                bool isChanged = _DataFine != value;
                SetDataFineWithoutStatusChange(value);
                SetModifiedIfPropertyChanged(isChanged, Properties.DataFine);
            }
        }

        public virtual void SetDataFineWithoutStatusChange(DateTime? _DataFine) {
            this._DataFine = _DataFine;
        }
        private DateTime? _DataFine;

        public DateTime DataInizio {
            get {
                return _DataInizio;
            }
            set {
                // DateTime equality compares ticks only, so two values with the same ticks but
                // different Kind are treated as the same and not reported.
                bool isChanged = _DataInizio != value;
                SetDataInizioWithoutStatusChange(value);
                SetModifiedIfPropertyChanged(isChanged, Properties.DataInizio);
            }
        }

        public virtual void SetDataInizioWithoutStatusChange(DateTime _DataInizio) {
            this._DataInizio = _DataInizio;
        }
        private DateTime _DataInizio;

        public Int64 Id {
            get {
                return _Id;
            }
            set {
                // The Id setter also serves IProvideId.Id and UntypedId below, so setting the id
                // through either interface is recorded as a modification in the same way.
                bool isChanged = _Id != value;
                SetIdWithoutStatusChange(value);
                SetModifiedIfPropertyChanged(isChanged, Properties.Id);
            }
        }

        public virtual void SetIdWithoutStatusChange(Int64 _Id) {
            this._Id = _Id;
        }
        private Int64 _Id;

        public Int32 Numero {
            get {
                return _Numero;
            }
            set {
                // Numero is one of the three CompareTo keys and part of Name. A change here can
                // move the point in a sorted collection without that collection being told.
                bool isChanged = _Numero != value;
                SetNumeroWithoutStatusChange(value);
                SetModifiedIfPropertyChanged(isChanged, Properties.Numero);
            }
        }

        public virtual void SetNumeroWithoutStatusChange(Int32 _Numero) {
            this._Numero = _Numero;
        }
        private Int32 _Numero;

        public Int64 ProgressivoPf {
            get {
                return _ProgressivoPf;
            }
            set {
                bool isChanged = _ProgressivoPf != value;
                SetProgressivoPfWithoutStatusChange(value);
                SetModifiedIfPropertyChanged(isChanged, Properties.ProgressivoPf);
            }
        }

        public virtual void SetProgressivoPfWithoutStatusChange(Int64 _ProgressivoPf) {
            this._ProgressivoPf = _ProgressivoPf;
        }
        private Int64 _ProgressivoPf;

        public Int64 RecordVer {
            get {
                return _RecordVer;
            }
            set {
                // RecordVer is handled like any other field here, so setting it through the
                // property also reports a modification.
                bool isChanged = _RecordVer != value;
                SetRecordVerWithoutStatusChange(value);
                SetModifiedIfPropertyChanged(isChanged, Properties.RecordVer);
            }
        }

        public virtual void SetRecordVerWithoutStatusChange(Int64 _RecordVer) {
            this._RecordVer = _RecordVer;
        }
        private Int64 _RecordVer;

        public Double? XGb {
            get {
                return _XGb;
            }
            set {
                // A null coordinate and 0 count as different, so replacing a missing XGb with 0 is
                // reported as a change.
                bool isChanged = _XGb != value;
                SetXGbWithoutStatusChange(value);
                SetModifiedIfPropertyChanged(isChanged, Properties.XGb);
            }
        }

        public virtual void SetXGbWithoutStatusChange(Double? _XGb) {
            this._XGb = _XGb;
        }
        private Double? _XGb;

        public Double XUtm {
            get {
                return _XUtm;
            }
            set {
                // Double equality treats 0.0 and -0.0 as equal, so that swap is not reported. A
                // NaN value, however, is reported on every assignment, since it never equals the
                // old value.
                bool isChanged = _XUtm != value;
                SetXUtmWithoutStatusChange(value);
                SetModifiedIfPropertyChanged(isChanged, Properties.XUtm);
            }
        }

        public virtual void SetXUtmWithoutStatusChange(Double _XUtm) {
            this._XUtm = _XUtm;
        }
        private Double _XUtm;

        public Double? YGb {
            get {
                return _YGb;
            }
            set {
                // Same nullable comparison as XGb: null to null is no change, and null to any
                // number is one.
                bool isChanged = _YGb != value;
                SetYGbWithoutStatusChange(value);
                SetModifiedIfPropertyChanged(isChanged, Properties.YGb);
            }
        }

        public virtual void SetYGbWithoutStatusChange(Double? _YGb) {
            this._YGb = _YGb;
        }
        private Double? _YGb;

        public Double YUtm {
            get {
                return _YUtm;
            }
            set {
                // Same double comparison as XUtm, including the NaN and signed zero cases.
                bool isChanged = _YUtm != value;
                SetYUtmWithoutStatusChange(value);
                SetModifiedIfPropertyChanged(isChanged, Properties.YUtm);
            }
        }

        public virtual void SetYUtmWithoutStatusChange(Double _YUtm) {
            this._YUtm = _YUtm;
        }
        private Double _YUtm;

        public Double? ZUtm {
            get {
                return _ZUtm;
            }
            set {
                // ZUtm is nullable, unlike XUtm and YUtm, so null is a legal value and is compared
                // as with XGb.
                bool isChanged = _ZUtm != value;
                SetZUtmWithoutStatusChange(value);
                SetModifiedIfPropertyChanged(isChanged, Properties.ZUtm);
            }
        }

        public virtual void SetZUtmWithoutStatusChange(Double? _ZUtm) {
            this._ZUtm = _ZUtm;
        }
        private Double? _ZUtm;

        public DateTime? DataDemolizione {
            get {
                return _DataDemolizione;
            }
            set {
                // Two nulls compare equal, so clearing an already empty DataDemolizione reports
                // nothing.
                bool isChanged = _DataDemolizione != value;
                SetDataDemolizioneWithoutStatusChange(value);
                SetModifiedIfPropertyChanged(isChanged, Properties.DataDemolizione);
            }
        }

        public virtual void SetDataDemolizioneWithoutStatusChange(DateTime? _DataDemolizione) {
            this._DataDemolizione = _DataDemolizione;
        }
        private DateTime? _DataDemolizione;

        public Double? ZEllissoidica {
            get {
                return _ZEllissoidica;
            }
            set {
                // Nullable double like ZUtm: a change between null and a number is reported, and
                // null to null is not.
                bool isChanged = _ZEllissoidica != value;
                SetZEllissoidicaWithoutStatusChange(value);
                SetModifiedIfPropertyChanged(isChanged, Properties.ZEllissoidica);
            }
        }

        public virtual void SetZEllissoidicaWithoutStatusChange(Double? _ZEllissoidica) {
            this._ZEllissoidica = _ZEllissoidica;
        }
        private Double? _ZEllissoidica;

#region IProvideId
		/// <summary>
		/// Explicit implementation of IProvideId.Id with an Int64
		/// </summary>
		Int64 IProvideId<Int64>.Id {
			get { return this.Id; }
			// The setter goes through the public Id property, so it compares, stores and reports a
			// change exactly as a direct assignment does.
			set { this.Id = value; }
		}

		/// <summary>
		/// Implementation of IProvideUntypedId.UntypedId returning an object
		/// It permit more dynamic code in the Entity consumer
		/// </summary>
		public Object UntypedId {
			get { return this.Id; }
			// Unboxing to Int64 only works on a boxed Int64. A boxed Int32 throws
			// InvalidCastException and null throws NullReferenceException, so callers must pass a
			// long.
			set { this.Id = (Int64)value; }
		}
		#endregion
    }
}
