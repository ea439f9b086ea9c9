/*
 * Holds an Id, a RecordVer counter, an integer CodiceDistrettoEstimo, a ProvId string and German
 * and Italian names, and adds a display name chosen by the current UI language. Setters compare
 * the values, store through virtual WithoutStatusChange methods and report to the base class with
 * the matching Properties name. BeginEdit, CancelEdit and EndEdit share _editing and the
 * double-underscore fields for snapshot and rollback. Merge copies all six values from another
 * ComuneCatastale and passes the source status and a changed flag to the base class.
 */
using System;
using System.Xml.Serialization;
using System.ComponentModel;
using Beldetor.Base.Entities;
using Beldetor.PGEO.Common.Helpers;

namespace Beldetor.PGEO.Entities
{
	[Serializable]
	[XmlTypeAttribute(Namespace = "http://www.beldetor.it/PGEO/Entities", TypeName="ComuneCatastale")]
	public class ComuneCatastale : BaseEntity, IProvideId<long>, IProvideUntypedId, IMergeable<ComuneCatastale>, IMergeable, IEditableObject
	{
        /// <summary>
        /// Builds a property name by appending the language code from Localization to
        /// "Denominazione" and reads it through GetPropertyValue. Only a code that turns the name
        /// into DenominazioneDe or DenominazioneIt selects one of the two names stored here.
        /// </summary>
        public string DenominazioneLocalized
        {
            get { return this.GetPropertyValue<string>("Denominazione" + Localization.GetCurrentUICultureTwoLetterISOLanguageName()); }
        }

        public override string ToString()
        {
            // Uses the same language-based lookup as DenominazioneLocalized, so the text follows
            // the current UI culture.
            return GetPropertyValue<string>("Denominazione" + Localization.GetCurrentUICultureTwoLetterISOLanguageName());
        }
    

        
		/// <summary>
		/// These are the property names given to SetModifiedIfPropertyChanged, and each must stay
		/// equal to its property.
		/// </summary>
		public static class Properties
		{
			public const string CodiceDistrettoEstimo = "CodiceDistrettoEstimo";
			public const string DenominazioneDe = "DenominazioneDe";
			public const string DenominazioneIt = "DenominazioneIt";
			public const string Id = "Id";
			public const string ProvId = "ProvId";
			public const string RecordVer = "RecordVer";
		}
		private bool _editing;
		/// <summary>
		/// An int, so its cleared snapshot value is 0 rather than null.
		/// </summary>
		private int _CodiceDistrettoEstimo;
		private int __CodiceDistrettoEstimo;
		private string _DenominazioneDe;
		private string __DenominazioneDe;
		private string _DenominazioneIt;
		private string __DenominazioneIt;
		private long _Id;
		private long __Id;
		private string _ProvId;
		private string __ProvId;
		private long _RecordVer;
		private long __RecordVer;
		
		public ComuneCatastale()
			: base(true)
		{}
		
		/// <summary>
		/// Writes status and every field straight into storage, so no change is reported during
		/// construction.
		/// </summary>
		public ComuneCatastale(EntityStatus status, int _CodiceDistrettoEstimo, string _DenominazioneDe, string _DenominazioneIt, long _Id, string _ProvId, long _RecordVer)
			: base(false)
		{
			this.status = status;
			this._CodiceDistrettoEstimo = _CodiceDistrettoEstimo;
			this._DenominazioneDe = _DenominazioneDe;
			this._DenominazioneIt = _DenominazioneIt;
			this._Id = _Id;
			this._ProvId = _ProvId;
			this._RecordVer = _RecordVer;
		}
		
		/// <summary>
		/// Takes the snapshot only when no edit is open, so a second call keeps the first values.
		/// </summary>
		public void BeginEdit()
		{
			if(!this._editing)
			{
				this.__CodiceDistrettoEstimo = this._CodiceDistrettoEstimo;
				this.__DenominazioneDe = this._DenominazioneDe;
				this.__DenominazioneIt = this._DenominazioneIt;
				this.__Id = this._Id;
				this.__ProvId = this._ProvId;
				this.__RecordVer = this._RecordVer;
				this._editing = true;
			}
		}
		
		/// <summary>
		/// Puts the snapshot back without using the setters, so no change is reported and the
		/// status stays as the edit left it. It then resets the backups and ends the edit.
		/// </summary>
		public void CancelEdit()
		{
			if(this._editing)
			{
				this._CodiceDistrettoEstimo = this.__CodiceDistrettoEstimo;
				this._DenominazioneDe = this.__DenominazioneDe;
				this._DenominazioneIt = this.__DenominazioneIt;
				this._Id = this.__Id;
				this._ProvId = this.__ProvId;
				this._RecordVer = this.__RecordVer;
				this.__CodiceDistrettoEstimo = default(int);
				this.__DenominazioneDe = default(string);
				this.__DenominazioneIt = default(string);
				this.__Id = default(long);
				this.__ProvId = default(string);
				this.__RecordVer = default(long);
				this._editing = false;
			}
		}
		
		/// <summary>
		/// Keeps the edited values, clears the backups, and does nothing when no edit is open.
		/// </summary>
		public void EndEdit()
		{
			if(this._editing)
			{
				this.__CodiceDistrettoEstimo = default(int);
				this.__DenominazioneDe = default(string);
				this.__DenominazioneIt = default(string);
				this.__Id = default(long);
				this.__ProvId = default(string);
				this.__RecordVer = default(long);
				this._editing = false;
			}
		}
		
		public virtual MergeResult Merge(object toMerge, MergeOption mergeOptions)
		{
			// A null or other-typed argument becomes null here and returns Failed_DifferentType.
			ComuneCatastale t = toMerge as ComuneCatastale;
			if (t != null)
				return this.Merge(t, mergeOptions);
			else
				return MergeResult.Failed_DifferentType;
		}
		
		protected virtual bool CopyValues(ComuneCatastale source)
		{
			// Each field is compared before it is overwritten. If the source has
			// CodiceDistrettoEstimo 12 against 10 here and all else equal, only the first
			// comparison is true, which is enough to return true.
			bool isChanged = false;
			isChanged |= this._CodiceDistrettoEstimo != source.CodiceDistrettoEstimo;
			this._CodiceDistrettoEstimo = source.CodiceDistrettoEstimo;
			isChanged |= this._DenominazioneDe != source.DenominazioneDe;
			this._DenominazioneDe = source.DenominazioneDe;
			isChanged |= this._DenominazioneIt != source.DenominazioneIt;
			this._DenominazioneIt = source.DenominazioneIt;
			isChanged |= this._Id != source.Id;
			this._Id = source.Id;
			isChanged |= this._ProvId != source.ProvId;
			this._ProvId = source.ProvId;
			isChanged |= this._RecordVer != source.RecordVer;
			this._RecordVer = source.RecordVer;
			return isChanged;
		}
		
		public virtual MergeResult Merge(ComuneCatastale toMerge, MergeOption mergeOptions)
		{
			// When IgnoreChanges is set and this entity is not Unchanged, the merge returns
			// Skipped_EntityIsChanged and leaves the values alone.
			if((mergeOptions & MergeOption.IgnoreChanges) > 0 && this.Status != EntityStatus.Unchanged)
				return MergeResult.Skipped_EntityIsChanged;
			this.SetStatusWithPropertyChanged(toMerge.Status, this.CopyValues(toMerge));
			return MergeResult.Success;
		}
		
		public int CodiceDistrettoEstimo
		{
			get{ return this._CodiceDistrettoEstimo; }
			set
			{
				// An int compares by value, so setting the same number again reports no change.
				bool changed = this._CodiceDistrettoEstimo != value;
				this.SetCodiceDistrettoEstimoWithoutStatusChange(value);
				this.SetModifiedIfPropertyChanged(changed, Properties.CodiceDistrettoEstimo.ToString());
			}
		}
		public virtual void SetCodiceDistrettoEstimoWithoutStatusChange(int _CodiceDistrettoEstimo)
		{
			this._CodiceDistrettoEstimo = _CodiceDistrettoEstimo;
		}
		
		public string DenominazioneDe
		{
			get{ return this._DenominazioneDe; }
			set
			{
				bool changed = this._DenominazioneDe != value;
				this.SetDenominazioneDeWithoutStatusChange(value);
				this.SetModifiedIfPropertyChanged(changed, Properties.DenominazioneDe.ToString());
			}
		}
		public virtual void SetDenominazioneDeWithoutStatusChange(string _DenominazioneDe)
		{
			this._DenominazioneDe = _DenominazioneDe;
		}
		
		public string DenominazioneIt
		{
			get{ return this._DenominazioneIt; }
			set
			{
				bool changed = this._DenominazioneIt != value;
				this.SetDenominazioneItWithoutStatusChange(value);
				this.SetModifiedIfPropertyChanged(changed, Properties.DenominazioneIt.ToString());
			}
		}
		public virtual void SetDenominazioneItWithoutStatusChange(string _DenominazioneIt)
		{
			this._DenominazioneIt = _DenominazioneIt;
		}
		
		public long Id
		{
			get{ return this._Id; }
			set
			{
				bool changed = this._Id != value;
				this.SetIdWithoutStatusChange(value);
				this.SetModifiedIfPropertyChanged(changed, Properties.Id.ToString());
			}
		}
		public virtual void SetIdWithoutStatusChange(long _Id)
		{
			this._Id = _Id;
		}
		
		public string ProvId
		{
			get{ return this._ProvId; }
			set
			{
				// String != compares contents, so assigning an equal string reports no change.
				bool changed = this._ProvId != value;
				this.SetProvIdWithoutStatusChange(value);
				this.SetModifiedIfPropertyChanged(changed, Properties.ProvId.ToString());
			}
		}
		public virtual void SetProvIdWithoutStatusChange(string _ProvId)
		{
			this._ProvId = _ProvId;
		}
		
		public long RecordVer
		{
			get{ return this._RecordVer; }
			set
			{
				bool changed = this._RecordVer != value;
				this.SetRecordVerWithoutStatusChange(value);
				this.SetModifiedIfPropertyChanged(changed, Properties.RecordVer.ToString());
			}
		}
		public virtual void SetRecordVerWithoutStatusChange(long _RecordVer)
		{
			this._RecordVer = _RecordVer;
		}
		
		long IProvideId<long>.Id
		{
			get{ return this.Id; }
			set{ this.Id = value; }
		}
		
		public object UntypedId
		{
			get{ return this.Id; }
			// Unboxing requires a boxed long, and any other type throws InvalidCastException.
			set{ this.Id = (long)value; }
		}
	}
}
