/*
 * Holds an Id, a RecordVer counter, German and Italian names and the strings FlagRedditi and
 * TipoParticella, under one change-tracking scheme. Public setters compare the values, store
 * through overridable WithoutStatusChange methods and tell the base class which named property
 * changed. BeginEdit, CancelEdit and EndEdit share _editing and the double-underscore fields to
 * snapshot, restore or discard values. Merge takes another Colture, copies all six values and
 * passes the source status on to the base class.
 */
using System;
using System.Xml.Serialization;
using System.ComponentModel;
using Beldetor.Base.Entities;

namespace Beldetor.PGEO.Entities
{
	[Serializable]
	[XmlTypeAttribute(Namespace = "http://www.beldetor.it/PGEO/Entities", TypeName="Colture")]
	public class Colture : BaseEntity, IProvideId<long>, IProvideUntypedId, IMergeable<Colture>, IMergeable, IEditableObject
	{
		public static class Properties
		{
			public const string DenominazioneDe = "DenominazioneDe";
			public const string DenominazioneIt = "DenominazioneIt";
			public const string FlagRedditi = "FlagRedditi";
			public const string Id = "Id";
			public const string RecordVer = "RecordVer";
			public const string TipoParticella = "TipoParticella";
		}
		/// <summary>
		/// This flag is set only between BeginEdit and the matching EndEdit or CancelEdit, and the
		/// latter two do nothing while it is false.
		/// </summary>
		private bool _editing;
		/// <summary>
		/// Each value has a double-underscore twin that holds the BeginEdit snapshot. It is reset
		/// to its default after EndEdit or CancelEdit.
		/// </summary>
		private string _DenominazioneDe;
		private string __DenominazioneDe;
		private string _DenominazioneIt;
		private string __DenominazioneIt;
		private string _FlagRedditi;
		private string __FlagRedditi;
		private long _Id;
		private long __Id;
		private long _RecordVer;
		private long __RecordVer;
		private string _TipoParticella;
		private string __TipoParticella;
		
		public Colture()
			: base(true)
		{}
		
		/// <summary>
		/// Fills status and all fields directly, so constructing the entity triggers no change
		/// reporting.
		/// </summary>
		public Colture(EntityStatus status, string _DenominazioneDe, string _DenominazioneIt, string _FlagRedditi, long _Id, long _RecordVer, string _TipoParticella)
			: base(false)
		{
			this.status = status;
			this._DenominazioneDe = _DenominazioneDe;
			this._DenominazioneIt = _DenominazioneIt;
			this._FlagRedditi = _FlagRedditi;
			this._Id = _Id;
			this._RecordVer = _RecordVer;
			this._TipoParticella = _TipoParticella;
		}
		
		/// <summary>
		/// When an edit is already open this does nothing, so nested calls cannot overwrite the
		/// first snapshot.
		/// </summary>
		public void BeginEdit()
		{
			if(!this._editing)
			{
				this.__DenominazioneDe = this._DenominazioneDe;
				this.__DenominazioneIt = this._DenominazioneIt;
				this.__FlagRedditi = this._FlagRedditi;
				this.__Id = this._Id;
				this.__RecordVer = this._RecordVer;
				this.__TipoParticella = this._TipoParticella;
				this._editing = true;
			}
		}
		
		/// <summary>
		/// Copies the snapshot back without the setters, so the base class hears of no change and
		/// the entity status is left as it was. It then clears the snapshot and ends the edit.
		/// </summary>
		public void CancelEdit()
		{
			if(this._editing)
			{
				this._DenominazioneDe = this.__DenominazioneDe;
				this._DenominazioneIt = this.__DenominazioneIt;
				this._FlagRedditi = this.__FlagRedditi;
				this._Id = this.__Id;
				this._RecordVer = this.__RecordVer;
				this._TipoParticella = this.__TipoParticella;
				this.__DenominazioneDe = default(string);
				this.__DenominazioneIt = default(string);
				this.__FlagRedditi = default(string);
				this.__Id = default(long);
				this.__RecordVer = default(long);
				this.__TipoParticella = default(string);
				this._editing = false;
			}
		}
		
		/// <summary>
		/// Accepts the current values by clearing the snapshot, and does nothing when no edit is
		/// open.
		/// </summary>
		public void EndEdit()
		{
			if(this._editing)
			{
				this.__DenominazioneDe = default(string);
				this.__DenominazioneIt = default(string);
				this.__FlagRedditi = default(string);
				this.__Id = default(long);
				this.__RecordVer = default(long);
				this.__TipoParticella = default(string);
				this._editing = false;
			}
		}
		
		public virtual MergeResult Merge(object toMerge, MergeOption mergeOptions)
		{
			Colture t = toMerge as Colture;
			if (t != null)
				return this.Merge(t, mergeOptions);
			else
				return MergeResult.Failed_DifferentType;
		}
		
		/// <summary>
		/// Every field is compared and then copied, and the results are ORed into isChanged. If the
		/// source differs only in TipoParticella, say "A" here and "B" there, the first five
		/// comparisons give false and the last gives true, so the method returns true with every
		/// field now equal to the source.
		/// </summary>
		protected virtual bool CopyValues(Colture source)
		{
			bool isChanged = false;
			isChanged |= this._DenominazioneDe != source.DenominazioneDe;
			this._DenominazioneDe = source.DenominazioneDe;
			isChanged |= this._DenominazioneIt != source.DenominazioneIt;
			this._DenominazioneIt = source.DenominazioneIt;
			isChanged |= this._FlagRedditi != source.FlagRedditi;
			this._FlagRedditi = source.FlagRedditi;
			isChanged |= this._Id != source.Id;
			this._Id = source.Id;
			isChanged |= this._RecordVer != source.RecordVer;
			this._RecordVer = source.RecordVer;
			isChanged |= this._TipoParticella != source.TipoParticella;
			this._TipoParticella = source.TipoParticella;
			return isChanged;
		}
		
		public virtual MergeResult Merge(Colture toMerge, MergeOption mergeOptions)
		{
			// IgnoreChanges is tested as a bit flag. If it is set and this entity is not
			// Unchanged, the merge is skipped.
			if((mergeOptions & MergeOption.IgnoreChanges) > 0 && this.Status != EntityStatus.Unchanged)
				return MergeResult.Skipped_EntityIsChanged;
			// The status of the source and the change flag from CopyValues are handed to the base
			// class together.
			this.SetStatusWithPropertyChanged(toMerge.Status, this.CopyValues(toMerge));
			return MergeResult.Success;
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
		
		public string FlagRedditi
		{
			get{ return this._FlagRedditi; }
			set
			{
				// Read before the store, because comparing afterwards would always find the values
				// equal. Strings compare by content here.
				bool changed = this._FlagRedditi != value;
				this.SetFlagRedditiWithoutStatusChange(value);
				this.SetModifiedIfPropertyChanged(changed, Properties.FlagRedditi.ToString());
			}
		}
		/// <summary>
		/// Overriding this method changes how the value is stored, while the setter above still
		/// decides whether a change is reported.
		/// </summary>
		public virtual void SetFlagRedditiWithoutStatusChange(string _FlagRedditi)
		{
			this._FlagRedditi = _FlagRedditi;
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
		
		public string TipoParticella
		{
			get{ return this._TipoParticella; }
			set
			{
				bool changed = this._TipoParticella != value;
				this.SetTipoParticellaWithoutStatusChange(value);
				this.SetModifiedIfPropertyChanged(changed, Properties.TipoParticella.ToString());
			}
		}
		public virtual void SetTipoParticellaWithoutStatusChange(string _TipoParticella)
		{
			this._TipoParticella = _TipoParticella;
		}
		
		/// <summary>
		/// The explicit interface member routes through the public Id, so setting it through the
		/// interface still reports a change.
		/// </summary>
		long IProvideId<long>.Id
		{
			get{ return this.Id; }
			set{ this.Id = value; }
		}
		
		public object UntypedId
		{
			get{ return this.Id; }
			// Only a boxed long unboxes. Any other boxed type throws InvalidCastException.
			set{ this.Id = (long)value; }
		}
	}
}
