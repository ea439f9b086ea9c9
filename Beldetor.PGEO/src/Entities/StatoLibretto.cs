/*
 * Holds one StatoLibretto record with German and Italian names, an Id and a RecordVer, and tracks
 * changes through its BaseEntity base. Each public setter compares the old and new value, writes
 * through a virtual Set...WithoutStatusChange method, then passes the result and the property name
 * to SetModifiedIfPropertyChanged. BeginEdit, CancelEdit and EndEdit keep a snapshot of the four
 * backing fields for IEditableObject rollback. Merge copies another instance's values and status
 * into this one, and can refuse when this instance is not Unchanged.
 */
using System;
using System.ComponentModel;
using System.Xml.Serialization;

using Beldetor.Base.Entities;
using Beldetor.PGEO.Common.Helpers;

namespace Beldetor.PGEO.Entities {
    [Serializable()]
    [XmlType(TypeName = "StatoLibretto", Namespace = "http://www.beldetor.it/PGEO/Entities")]
    public class StatoLibretto : BaseEntity, IProvideId<Int64>, IProvideUntypedId, IMergeable<StatoLibretto>, IMergeable, IEditableObject {

        #region override of ToString()
        /// <summary>
        /// Builds a property name from "Denominazione" plus the current UI culture's two-letter
        /// code and reads it through EntityHelper. The code must match a property suffix such as De
        /// or It for the lookup to find one.
        /// </summary>
        public override string ToString() {
            return EntityHelper.GetPropertyValue<String>(this, String.Concat("Denominazione", Localization.GetCurrentUICultureTwoLetterISOLanguageName()));
        }
        #endregion

        #region Static class containing costants to identify attributes
        /// <summary>
        /// Names passed when reporting a change, so each must match its property name exactly.
        /// </summary>
        public static class Properties {
            public const string DenominazioneDe = "DenominazioneDe";
            public const string DenominazioneIt = "DenominazioneIt";
            public const string Id = "Id";
            public const string RecordVer = "RecordVer";

        }
        #endregion

        #region Constructors
        public StatoLibretto()
            : base(true) {
        }

        /// <summary>
        /// Sets the backing fields directly instead of through the setters, so no change is
        /// reported and the given status stands as passed.
        /// </summary>
        public StatoLibretto(EntityStatus status, String _DenominazioneDe, String _DenominazioneIt, Int64 _Id, Int64 _RecordVer)
            : base(false) {
                this.status = status;
            this._DenominazioneDe = _DenominazioneDe;
            this._DenominazioneIt = _DenominazioneIt;
            this._Id = _Id;
            this._RecordVer = _RecordVer;

        }
        #endregion

        #region Editing
        #region Private members necessary for IEditableObject implementation
        /// <summary>
        /// True between BeginEdit and EndEdit or CancelEdit; the double-underscore fields hold the
        /// snapshot only while it is set.
        /// </summary>
        private Boolean _editing = false;

        private String __DenominazioneDe;
        private String __DenominazioneIt;
        private Int64 __Id;
        private Int64 __RecordVer;
        #endregion

        public void BeginEdit() {
            // A nested BeginEdit does nothing, so the snapshot from the first call is kept.
            if (!_editing) {
                __DenominazioneDe = _DenominazioneDe;
                __DenominazioneIt = _DenominazioneIt;
                __Id = _Id;
                __RecordVer = _RecordVer;
                _editing = true;
            }
        }

        public void CancelEdit() {
            if (_editing) {
                // Restores the backing fields directly, so no change is reported and the entity
                // status is not rolled back.
                _DenominazioneDe = __DenominazioneDe;
                _DenominazioneIt = __DenominazioneIt;
                _Id = __Id;
                _RecordVer = __RecordVer;
                this.__DenominazioneDe = null;
                this.__DenominazioneIt = null;
                this.__Id = (Int64)0;
                this.__RecordVer = (Int64)0;
                _editing = false;
            }
        }

        /// <summary>
        /// Commits by discarding the snapshot, since the setters already wrote the current values.
        /// </summary>
        public void EndEdit() {
            if (_editing) {
				this.__DenominazioneDe = null;
				this.__DenominazioneIt = null;
				this.__Id = (Int64)0;
				this.__RecordVer = (Int64)0;
                _editing = false;
            }
        }
        #endregion

        #region IMergeable
        public virtual MergeResult Merge(Object toMerge, MergeOption mergeOptions) {
            // Any other type, or null, yields IncompatibleTypes rather than an exception.
            Beldetor.PGEO.Entities.StatoLibretto s = toMerge as Beldetor.PGEO.Entities.StatoLibretto;
            if (s != null)
                return Merge(s, mergeOptions);
            else
                return MergeResult.IncompatibleTypes;
        }

        /// <summary>
        /// Copies all four values and returns whether any of them differed. The || short-circuits
        /// only the comparisons, never the assignments. For example, if only RecordVer goes from 3
        /// to 4, the first three comparisons give false and the last gives true.
        /// </summary>
        protected virtual bool CopyValues(StatoLibretto source) {
            bool changestatus = false || _DenominazioneDe != source.DenominazioneDe;
            this._DenominazioneDe = source.DenominazioneDe;
            changestatus = changestatus || _DenominazioneIt != source.DenominazioneIt;
            this._DenominazioneIt = source.DenominazioneIt;
            changestatus = changestatus || _Id != source.Id;
            this._Id = source.Id;
            changestatus = changestatus || _RecordVer != source.RecordVer;
            this._RecordVer = source.RecordVer;
            return changestatus;
        }

        public virtual MergeResult Merge(Beldetor.PGEO.Entities.StatoLibretto toMerge, MergeOption mergeOptions) {

            // Bitwise test of the flag. When it is set, any pending change in this instance blocks
            // the merge and nothing is copied.
            if ((mergeOptions & MergeOption.NotMergeableIfModified) > 0) {
                if (this.Status != EntityStatus.Unchanged) {
                    return MergeResult.NotMergeable;
                }
            }

            // CopyValues runs while the arguments are evaluated, so the values are copied before
            // toMerge's status is applied along with the changed flag.
            this.SetStatusWithPropertyChanged(toMerge.Status, CopyValues(toMerge));

            return MergeResult.Success;
        }

        #endregion

        public String DenominazioneDe {
            get {
                return _DenominazioneDe;
            }
            set {
                // Compared before assignment, because afterwards the old and new values would
                // always be equal.
                bool isChanged = _DenominazioneDe != value;
                SetDenominazioneDeWithoutStatusChange(value);
                SetModifiedIfPropertyChanged(isChanged, Properties.DenominazioneDe);
            }
        }

        /// <summary>
        /// Virtual hook that only assigns, so callers using it directly skip change reporting.
        /// </summary>
        public virtual void SetDenominazioneDeWithoutStatusChange(String _DenominazioneDe) {
            this._DenominazioneDe = _DenominazioneDe;
        }
        private String _DenominazioneDe;

        public String DenominazioneIt {
            get {
                return _DenominazioneIt;
            }
            set {
                bool isChanged = _DenominazioneIt != value;
                SetDenominazioneItWithoutStatusChange(value);
                SetModifiedIfPropertyChanged(isChanged, Properties.DenominazioneIt);
            }
        }

        public virtual void SetDenominazioneItWithoutStatusChange(String _DenominazioneIt) {
            this._DenominazioneIt = _DenominazioneIt;
        }
        private String _DenominazioneIt;

        public Int64 Id {
            get {
                return _Id;
            }
            set {
                bool isChanged = _Id != value;
                SetIdWithoutStatusChange(value);
                SetModifiedIfPropertyChanged(isChanged, Properties.Id);
            }
        }

        public virtual void SetIdWithoutStatusChange(Int64 _Id) {
            this._Id = _Id;
        }
        private Int64 _Id;

        public Int64 RecordVer {
            get {
                return _RecordVer;
            }
            set {
                bool isChanged = _RecordVer != value;
                SetRecordVerWithoutStatusChange(value);
                SetModifiedIfPropertyChanged(isChanged, Properties.RecordVer);
            }
        }

        public virtual void SetRecordVerWithoutStatusChange(Int64 _RecordVer) {
            this._RecordVer = _RecordVer;
        }
        private Int64 _RecordVer;

		#region IProvideId
		/// <summary>
		/// Explicit implementation of IProvideId.Id with an Int64
		/// </summary>
		Int64 IProvideId<Int64>.Id {
			// Routes through the public Id so interface callers also get change tracking.
			get { return this.Id; }
			set { this.Id = value; }
		}

		/// <summary>
		/// Implementation of IProvideUntypedId.UntypedId returning an object
		/// It permit more dynamic code in the Entity consumer
		/// </summary>
		public Object UntypedId {
			get { return this.Id; }
			// Unboxing needs a boxed Int64: a boxed int such as 5 throws InvalidCastException, and
			// null throws NullReferenceException.
			set { this.Id = (Int64)value; }
		}
		#endregion
    }
}
