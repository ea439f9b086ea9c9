/*
 * Holds an Id, a RecordVer counter and German and Italian name strings, with change tracking, edit
 * rollback and merging. Setters compare the values, store through a virtual WithoutStatusChange
 * hook and report to the base class with the matching Properties name. BeginEdit snapshots into
 * the double-underscore fields, CancelEdit restores them and EndEdit drops them. Merge copies all
 * four values from another Causale.
 */
using System;
using System.Xml.Serialization;
using System.ComponentModel;
using Beldetor.Base.Entities;

namespace Beldetor.PGEO.Entities
{
	[Serializable]
	[XmlTypeAttribute(Namespace = "http://www.beldetor.it/PGEO/Entities", TypeName="Causale")]
	public class Causale : BaseEntity, IProvideId<long>, IProvideUntypedId, IMergeable<Causale>, IMergeable, IEditableObject
	{

		
		/// <summary>
		/// These are the names given to SetModifiedIfPropertyChanged, so keep each one equal to its
		/// property name.
		/// </summary>
		public static class Properties
		{
			public const string DenominazioneDe = "DenominazioneDe";
			public const string DenominazioneIt = "DenominazioneIt";
			public const string Id = "Id";
			public const string RecordVer = "RecordVer";
		}
		private bool _editing;
		private string _DenominazioneDe;
		private string __DenominazioneDe;
		private string _DenominazioneIt;
		private string __DenominazioneIt;
		private long _Id;
		private long __Id;
		private long _RecordVer;
		private long __RecordVer;

		public Causale()
			: base(true)
		{}
		
		/// <summary>
		/// Sets status and fields without going through the setters, so building an entity from
		/// stored values reports no change.
		/// </summary>
		public Causale(EntityStatus status, string _DenominazioneDe, string _DenominazioneIt, long _Id, long _RecordVer)
			: base(false)
		{
			this.status = status;
			this._DenominazioneDe = _DenominazioneDe;
			this._DenominazioneIt = _DenominazioneIt;
			this._Id = _Id;
			this._RecordVer = _RecordVer;
		}
		
		/// <summary>
		/// The snapshot is taken only when not already editing, so repeated calls keep the first
		/// one.
		/// </summary>
		public void BeginEdit()
		{
			if(!this._editing)
			{
				this.__DenominazioneDe = this._DenominazioneDe;
				this.__DenominazioneIt = this._DenominazioneIt;
				this.__Id = this._Id;
				this.__RecordVer = this._RecordVer;
				this._editing = true;
			}
		}
		
		/// <summary>
		/// Rolls back field values directly and bypasses the setters, so nothing is reported as
		/// changed. Status keeps whatever the setters set during the edit.
		/// </summary>
		public void CancelEdit()
		{
			if(this._editing)
			{
				this._DenominazioneDe = this.__DenominazioneDe;
				this._DenominazioneIt = this.__DenominazioneIt;
				this._Id = this.__Id;
				this._RecordVer = this.__RecordVer;
				this.__DenominazioneDe = default(string);
				this.__DenominazioneIt = default(string);
				this.__Id = default(long);
				this.__RecordVer = default(long);
				this._editing = false;
			}
		}
		
		/// <summary>
		/// Commits by discarding the snapshot, and the values already in the live fields stay.
		/// </summary>
		public void EndEdit()
		{
			if(this._editing)
			{
				this.__DenominazioneDe = default(string);
				this.__DenominazioneIt = default(string);
				this.__Id = default(long);
				this.__RecordVer = default(long);
				this._editing = false;
			}
		}
		
		public virtual MergeResult Merge(object toMerge, MergeOption mergeOptions)
		{
			// The as cast yields null for a null or other-typed argument, and that case returns
			// Failed_DifferentType.
			Causale t = toMerge as Causale;
			if (t != null)
				return this.Merge(t, mergeOptions);
			else
				return MergeResult.Failed_DifferentType;
		}
		
		protected virtual bool CopyValues(Causale source)
		{
			bool isChanged = false;
			// String != compares contents, so "Abc" over an equal "Abc" from the source leaves
			// isChanged false. A null against a non-null string counts as a change.
			isChanged |= this._DenominazioneDe != source.DenominazioneDe;
			this._DenominazioneDe = source.DenominazioneDe;
			isChanged |= this._DenominazioneIt != source.DenominazioneIt;
			this._DenominazioneIt = source.DenominazioneIt;
			isChanged |= this._Id != source.Id;
			this._Id = source.Id;
			isChanged |= this._RecordVer != source.RecordVer;
			this._RecordVer = source.RecordVer;
			return isChanged;
		}
		
		public virtual MergeResult Merge(Causale toMerge, MergeOption mergeOptions)
		{
			// With IgnoreChanges set, an entity that is not Unchanged keeps its own values and
			// returns Skipped_EntityIsChanged.
			if((mergeOptions & MergeOption.IgnoreChanges) > 0 && this.Status != EntityStatus.Unchanged)
				return MergeResult.Skipped_EntityIsChanged;
			// Passes on the source status together with whether any copied value differed.
			this.SetStatusWithPropertyChanged(toMerge.Status, this.CopyValues(toMerge));
			return MergeResult.Success;
		}
		
		public string DenominazioneDe
		{
			get{ return this._DenominazioneDe; }
			set
			{
				// The comparison comes before the store, since afterwards the field already
				// matches value.
				bool changed = this._DenominazioneDe != value;
				this.SetDenominazioneDeWithoutStatusChange(value);
				this.SetModifiedIfPropertyChanged(changed, Properties.DenominazioneDe.ToString());
			}
		}
		/// <summary>
		/// The method is virtual, so a subclass can intercept the store. The public setter still
		/// reports the change afterwards.
		/// </summary>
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
			// This is an unboxing cast: a boxed long works, a boxed int throws
			// InvalidCastException, and null throws NullReferenceException.
			set{ this.Id = (long)value; }
		}
	}
}
