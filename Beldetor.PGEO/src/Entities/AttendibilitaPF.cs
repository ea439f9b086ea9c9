/*
 * Holds one reliability record with German and Italian names, a numeric id and a record version,
 * and tracks its edits for data binding. Each public setter compares the new value with the stored
 * one, writes through a virtual Set…WithoutStatusChange method and reports the change under the
 * property's name from the nested Properties class. BeginEdit, CancelEdit and EndEdit keep a
 * snapshot in the double-underscore fields. Merge copies another instance's fields directly,
 * bypassing the setters, and then hands the source's status and the change flag to the base class.
 */
using System;
using System.ComponentModel;
using System.Xml.Serialization;
using Beldetor.Base.Entities;
using Beldetor.PGEO.Common.Helpers;

namespace Beldetor.PGEO.Entities
{
[System.Serializable()]
[XmlType(Namespace="http://www.beldetor.it/PGEO/Entities", TypeName="AttendibilitaPF")]
public class AttendibilitaPF : BaseEntity
    , Beldetor.Base.Entities.IProvideId<Int64>
    , Beldetor.Base.Entities.IProvideUntypedId
    , Beldetor.Base.Entities.IMergeable<AttendibilitaPF>
    , Beldetor.Base.Entities.IMergeable
    , IEditableObject
{

    #region private fields

    /// <summary>
    /// True between BeginEdit and EndEdit or CancelEdit; it guards the snapshot so that it is taken
    /// once and is restored or cleared only while an edit is open.
    /// </summary>
    private bool _editing = false;

    /// <summary>
    /// Each field with a double underscore holds the BeginEdit snapshot of the matching
    /// single-underscore field and is reset to null or 0 when the edit closes.
    /// </summary>
    private string __DenominazioneDe;

    private string _DenominazioneDe;

    private string __DenominazioneIt;

    private string _DenominazioneIt;

    private long __Id;

    private long _Id;

    private long __RecordVer;

    private long _RecordVer;

    #endregion  // end private fields

    #region Proprietà aggiuntive di utilità

    /// <summary>
    /// Restituisce la denominazione nella lingua di tipo 'cooked' in base alla cultura corrente
    /// </summary>
    public string DenominazioneLocalized {
        get {
            // The property name is built by appending the language code of the current UI culture
            // to "Denominazione", so it resolves only for cultures with a matching property such
            // as DenominazioneDe or DenominazioneIt; what happens for any other language depends
            // on EntityHelper.
            return EntityHelper.GetPropertyValue<string>(this, "Denominazione" + Localization.GetCurrentUICultureTwoLetterISOLanguageName());
        }
    }

    public override string ToString()
    {
        // Display text therefore follows the current UI culture.
        return this.DenominazioneLocalized;
    }
    #endregion  // end Proprietà aggiuntive di utilità

		#region constructors

		#region Default
		public AttendibilitaPF() : base(true)
		{
		}
		#endregion  // end Default

		#region Full

		/// <summary>
		/// Writes the status and fields directly instead of going through the setters, so building
		/// an instance this way raises no per-property change reports.
		/// </summary>
		public AttendibilitaPF(EntityStatus status, string _DenominazioneDe, string _DenominazioneIt, long _Id, long _RecordVer)
			: base(false)
		{
			this.status = status;
			this._DenominazioneDe = _DenominazioneDe;
			this._DenominazioneIt = _DenominazioneIt;
			this._Id = _Id;
			this._RecordVer = _RecordVer;
		}
		#endregion  // end Full
		#endregion  // end constructors

    #region Implementation of IEditableObject

    public void BeginEdit() {
        // A second BeginEdit while an edit is open is ignored, so the snapshot keeps the values
        // from the first call.
        if (!this._editing) {

            this.__DenominazioneDe = this._DenominazioneDe;

            this.__DenominazioneIt = this._DenominazioneIt;

            this.__Id = this._Id;

            this.__RecordVer = this._RecordVer;

            this._editing = true;
        }
    }

    public void CancelEdit() {
        if (this._editing) {

            // Restores the snapshot straight into the fields, bypassing the setters, so the
            // rollback reports no change; does nothing when no edit is open.
            this._DenominazioneDe = this.__DenominazioneDe;

            this._DenominazioneIt = this.__DenominazioneIt;

            this._Id = this.__Id;

            this._RecordVer = this.__RecordVer;
            this.__DenominazioneDe = null;

            this.__DenominazioneIt = null;

            this.__Id = 0;

            this.__RecordVer = 0;
            this.
 _editing = false;
        }
    }

    public void EndEdit() {
        // Accepts the current values by dropping the snapshot; calling it outside an edit has no
        // effect.
        if (this._editing) {this.__DenominazioneDe = null;

            this.__DenominazioneIt = null;

            this.__Id = 0;

            this.__RecordVer = 0;
            this.
 _editing = false;
        }
    }

    #endregion  // end Implementation of IEditableObject

		#region IMergeable methods


        public virtual Beldetor.Base.Entities.MergeResult Merge(object toMerge, Beldetor.Base.Entities.MergeOption mergeOptions) {
            // The as-cast yields null for a null argument or an object that is not an
            // AttendibilitaPF, and that case is reported as SourceObjectNotValid instead of
            // throwing.
            AttendibilitaPF typedObj = toMerge as AttendibilitaPF;
            if (typedObj != null) {
                return this.Merge(typedObj, mergeOptions);
            } else {
                return Beldetor.Base.Entities.MergeResult.SourceObjectNotValid;
            }
        }

        /// Copia i valori di tutte le proprietà di source nelle proprietà di stesso nome (e compatibile) di this.
        /// <returns>true se almeno una proprietà è cambiata di valore</returns>
        protected virtual bool CopyValues(AttendibilitaPF source) {
            // Each field is compared before it is overwritten and the results are OR-ed, so one
            // differing field is enough: if only RecordVer differs, 3 here and 4 in source,
            // changed ends true. Values are read through source's properties but written to this
            // instance's fields, so no setter change reports are raised.
            bool changed = 
                 false 
                 || this._DenominazioneDe != source.DenominazioneDe
                 ;
            this._DenominazioneDe = source.DenominazioneDe;
            changed |= this._DenominazioneIt != source.DenominazioneIt;
            this._DenominazioneIt = source.DenominazioneIt;
            changed |= this._Id != source.Id;
            this._Id = source.Id;
            changed |= this._RecordVer != source.RecordVer;
            this._RecordVer = source.RecordVer;
            return changed;
        }

				/// <remarks>
				/// Compatibile solo con AttendibilitaPF, non con classi derivate o base.
				/// </remarks>
				public virtual Beldetor.Base.Entities.MergeResult Merge(AttendibilitaPF toMerge, Beldetor.Base.Entities.MergeOption mergeOptions) {
            // When OverwriteChanges is requested and this entity is not Unchanged, nothing is
            // copied and OverwriteChangesIsFalse is returned; in every other case the values are
            // copied.
            if ((mergeOptions & Beldetor.Base.Entities.MergeOption.OverwriteChanges) != 0 && this.Status != Beldetor.Base.Entities.EntityStatus.Unchanged) {
                return Beldetor.Base.Entities.MergeResult.OverwriteChangesIsFalse;
            } else {
                // CopyValues runs first as the argument, so the fields already hold the merged
                // values when the source status and the change flag reach the base class.
                this.SetStatusWithPropertyChanged(toMerge.Status, this.CopyValues(toMerge));   
                return Beldetor.Base.Entities.MergeResult.Success;
            }

        }
        #endregion  // end IMergeable methods
        #region Properties and indexers

        /// <summary>
        /// Denominazione attendibilità in tedesco
        /// </summary>
        public string DenominazioneDe {
            get {
                return this._DenominazioneDe;
            }
            set
            {
               // The comparison must happen before the write, because afterwards the old and new
               // values would always be equal and the change would never be reported.
               bool changed = this._DenominazioneDe != value;
               // Goes through the virtual method so an override also affects assignments made
               // through the property.
               this.SetDenominazioneDeWithoutStatusChange(value);
               this.SetModifiedIfPropertyChanged(changed,@Properties.DenominazioneDe.ToString());
            }
        }

        /// <summary>
        /// Denominazione attendibilità in tedesco
        /// </summary>
        public virtual void SetDenominazioneDeWithoutStatusChange(string _DenominazioneDe) {
            // Writes the field only: no change is reported and the status is left as it is.
            this._DenominazioneDe = _DenominazioneDe;
        }

        /// <summary>
        /// Denominazione attendibilità in italiano
        /// </summary>
        public string DenominazioneIt {
            get {
                return this._DenominazioneIt;
            }
            set
            {
               bool changed = this._DenominazioneIt != value;
               this.SetDenominazioneItWithoutStatusChange(value);
               this.SetModifiedIfPropertyChanged(changed,@Properties.DenominazioneIt.ToString());
            }
        }

        /// <summary>
        /// Denominazione attendibilità in italiano
        /// </summary>
        public virtual void SetDenominazioneItWithoutStatusChange(string _DenominazioneIt) {
            this._DenominazioneIt = _DenominazioneIt;
        }

        public long Id {
            get {
                return this._Id;
            }
            set
            {
               bool changed = this._Id != value;
               this.SetIdWithoutStatusChange(value);
               this.SetModifiedIfPropertyChanged(changed,@Properties.Id.ToString());
            }
        }

        public virtual void SetIdWithoutStatusChange(long _Id) {
            this._Id = _Id;
        }

        public long RecordVer {
            get {
                return this._RecordVer;
            }
            set
            {
               bool changed = this._RecordVer != value;
               this.SetRecordVerWithoutStatusChange(value);
               this.SetModifiedIfPropertyChanged(changed,@Properties.RecordVer.ToString());
            }
        }

        /// <summary>
        /// Serve per la gestione dell'optimistic lock.
        /// </summary>
        public virtual void SetRecordVerWithoutStatusChange(long _RecordVer) {
            this._RecordVer = _RecordVer;
        }

        #endregion  // end Properties and indexers
        #region Explicit interface implementations

        #region Implementation of Beldetor.Base.Entities.IProvideId<Int64>

        /// <summary>
        /// Delegates to the public Id property, so assignments made through the interface are
        /// tracked like any other.
        /// </summary>
        long Beldetor.Base.Entities.IProvideId<Int64>.Id {
            get {
                return this.Id;
            }
            set {
                this.Id = value;
            }
        }

        #endregion

        #region Implementation of Beldetor.Base.Entities.IProvideUntypedId

        public object UntypedId {
            get {
                return this.Id;
            }
            set {
                // The cast unboxes, so value must be a boxed long: a boxed int throws
                // InvalidCastException and null throws NullReferenceException.
                this.Id = (long)value;
            }
        }

        #endregion

        #endregion  // end Explicit interface implementations

    #region class Properties

    /// <summary>
    /// These names are passed with each change report and match the property names.
    /// </summary>
    public static class Properties {

        public const string DenominazioneDe = "DenominazioneDe";
        public const string DenominazioneIt = "DenominazioneIt";
        public const string Id = "Id";
        public const string RecordVer = "RecordVer";

    }
    #endregion  // end class Properties

}


} // end of namespace Beldetor.PGEO.Entities
