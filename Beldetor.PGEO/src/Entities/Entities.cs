/*
 * Defines two editable, mergeable entity classes that each hold a German and an Italian name, an
 * identifier and a record version, and report changes to their base class. Each public setter
 * compares the old and new value first, stores the new value through a virtual store method, then
 * passes the comparison result to the base so it can mark the entity modified. The BeginEdit,
 * CancelEdit and EndEdit methods keep a snapshot in double-underscore fields so that edits can be
 * rolled back. The Merge methods copy another instance's values and status into this one, and
 * reject the copy under strict merging when this entity has local changes.
 */
#pragma warning disable 1591

namespace Beldetor.PGEO.Entities
{
	using System;
	using System.ComponentModel;
	using System.Data.SqlTypes;
	using System.Security.Permissions;
	using System.Xml.Serialization;
	using Beldetor.Base.DataAccess;
	using Beldetor.Base.Entities;
	using Beldetor.PGEO.Entities;

	/// <summary>
	/// Entity keyed by a 64-bit Id; its Properties constants supply the names passed with change
	/// notifications.
	/// </summary>
	[System.Serializable()]
	[System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.beldetor.example/PGEO/Entities", TypeName="QualificaTecnica")]
	public class QualificaTecnica : BaseEntity, IProvideId<Int64>, IProvideUntypedId, IMergeable<QualificaTecnica>, IMergeable, IEditableObject
	{
		#region Fields
		
		/// <summary>
		/// True between BeginEdit and either EndEdit or CancelEdit; the double-underscore fields
		/// below are the snapshot taken at BeginEdit and hold meaningful values only while this
		/// flag is set.
		/// </summary>
		private Boolean _editing;
		private String __DenominazioneDe;
		private String _DenominazioneDe;
		private String __DenominazioneIt;
		private String _DenominazioneIt;
		private Int64 __Id;
		private Int64 _Id;
		private Int64 __RecordVer;
		private Int64 _RecordVer;
		#endregion Fields
		
		#region Additional Properties 
		public string DenominazioneLocalized 
		{ 
			get 
			{ 
				// Builds a property name from "Denominazione" plus the current UI language code
				// and reads it reflectively, so the result depends on that code matching the
				// suffix of DenominazioneDe or DenominazioneIt.
				return EntityHelper.GetPropertyValue<string>(this, "Denominazione" + Beldetor.PGEO.Common.Helpers.Localization.GetCurrentUICultureTwoLetterISOLanguageName()); 
			} 
		}
		#endregion Additional Properties
		#region Constructors
		
		public QualificaTecnica() : base(true)
		{
		}
		
		
		/// <summary>
		/// Writes the fields directly and sets status as given, so building an entity this way
		/// raises no change notification and no modified flag.
		/// </summary>
		public QualificaTecnica(EntityStatus status, String _DenominazioneDe, String _DenominazioneIt, Int64 _Id, Int64 _RecordVer) : base(false)
		{
			this.status = status;
			this._DenominazioneDe = _DenominazioneDe;
			this._DenominazioneIt = _DenominazioneIt;
			this._Id = _Id;
			this._RecordVer = _RecordVer;
		}
		
		#endregion Constructors
		
		#region Editor members
		public void BeginEdit()
		{
			// The guard makes a second BeginEdit a no-op, so the snapshot keeps the values from
			// the first call.
			if (_editing == false) 
			{
				this.__DenominazioneDe = this._DenominazioneDe;
				this.__DenominazioneIt = this._DenominazioneIt;
				this.__Id = this._Id;
				this.__RecordVer = this._RecordVer;
				_editing = true;
			}
		}
		
		public void CancelEdit()
		{
			if (_editing == true) 
			{
				// Restores by writing fields directly, bypassing the setters' comparison and
				// status update; the snapshot is then reset to null and 0.
				this._DenominazioneDe = this.__DenominazioneDe;
				this._DenominazioneIt = this.__DenominazioneIt;
				this._Id = this.__Id;
				this._RecordVer = this.__RecordVer;
				this.__DenominazioneDe = null;
				this.__DenominazioneIt = null;
				this.__Id = 0;
				this.__RecordVer = 0;
				_editing = false;
			}
		}
		
		public void EndEdit()
		{
			if (_editing == true) 
			{
				// Accepts the current values by discarding the snapshot; calling this without a
				// prior BeginEdit does nothing.
				this.__DenominazioneDe = null;
				this.__DenominazioneIt = null;
				this.__Id = 0;
				this.__RecordVer = 0;
				_editing = false;
			}
		}
		#endregion Editor members
		#region Merge members

		public virtual MergeResult Merge(object toMerge, MergeOption mergeOptions)
		{
			// A null argument or one of another type yields ChangeTypeRejected rather than an
			// exception.
			QualificaTecnica typedTarget = toMerge as QualificaTecnica;
			return (typedTarget == null) ? MergeResult.ChangeTypeRejected : Merge(typedTarget, mergeOptions);
		}
		
		protected virtual bool CopyValues(QualificaTecnica source)
		{
			// The comparison must run before the assignments below, because afterwards every field
			// would equal the source and the result would always be false; string != compares by
			// value.
			bool changesFound = false 
				                || (this._DenominazioneDe != source.DenominazioneDe) 
				                || (this._DenominazioneIt != source.DenominazioneIt) 
				                || (this._Id != source.Id) 
				                || (this._RecordVer != source.RecordVer);
			this._DenominazioneDe = source.DenominazioneDe;
			this._DenominazioneIt = source.DenominazioneIt;
			this._Id = source.Id;
			this._RecordVer = source.RecordVer;
			return changesFound;
		}
		
		public virtual MergeResult Merge(QualificaTecnica toMerge, MergeOption mergeOptions)
		{
			// Strict is tested as a bit flag; with it set and this entity not Unmodified, the
			// merge returns ChangesLost and copies nothing.
			if (((mergeOptions & MergeOption.Strict) > 0) && (this.Status != EntityStatus.Unmodified))
			{
				return MergeResult.ChangesLost;
			}
			
			// CopyValues runs first as an argument, so the values are already copied when the base
			// receives the source's status and whether anything differed; a null toMerge fails
			// here on toMerge.Status.
			this.SetStatusWithPropertyChanged(toMerge.Status, CopyValues(toMerge), null);
			return MergeResult.Ok;
		}
		#endregion Merge members
		#region Public properties

		public String DenominazioneDe
		{
			get { return this._DenominazioneDe; }
			set
			{
				// Computed before storing, since after the store the old value is gone; setting an
				// equal value passes false, so the base is not told of a change.
				bool needToTriggerNotification = (this._DenominazioneDe != value);
				this.SetDenominazioneDeWithoutStatusChange(value);
				this.SetModifiedIfPropertyChanged(needToTriggerNotification, Properties.DenominazioneDe.ToString());
			}
		}

		/// <summary>
		/// Virtual store used by the setter; calling it directly changes the field without any
		/// status change or notification.
		/// </summary>
		public virtual void SetDenominazioneDeWithoutStatusChange(String _DenominazioneDe)
		{
			this._DenominazioneDe = _DenominazioneDe;
		}

		public String DenominazioneIt
		{
			get { return this._DenominazioneIt; }
			set
			{
				bool needToTriggerNotification = (this._DenominazioneIt != value);
				this.SetDenominazioneItWithoutStatusChange(value);
				this.SetModifiedIfPropertyChanged(needToTriggerNotification, Properties.DenominazioneIt.ToString());
			}
		}

		public virtual void SetDenominazioneItWithoutStatusChange(String _DenominazioneIt)
		{
			this._DenominazioneIt = _DenominazioneIt;
		}

		public Int64 Id
		{
			get { return this._Id; }
			set
			{
				bool needToTriggerNotification = (this._Id != value);
				this.SetIdWithoutStatusChange(value);
				this.SetModifiedIfPropertyChanged(needToTriggerNotification, Properties.Id.ToString());
			}
		}

		public virtual void SetIdWithoutStatusChange(Int64 _Id)
		{
			this._Id = _Id;
		}

		public Int64 RecordVer
		{
			get { return this._RecordVer; }
			set
			{
				bool needToTriggerNotification = (this._RecordVer != value);
				this.SetRecordVerWithoutStatusChange(value);
				this.SetModifiedIfPropertyChanged(needToTriggerNotification, Properties.RecordVer.ToString());
			}
		}

		public virtual void SetRecordVerWithoutStatusChange(Int64 _RecordVer)
		{
			this._RecordVer = _RecordVer;
		}

		#region IProvideId<Int64> Members
		/// <summary>
		/// Explicit interface access goes through the public Id setter, so change tracking still
		/// applies.
		/// </summary>
		Int64 IProvideId<Int64>.Id
		{
			get { return this.Id; }
			set {this.Id = value; }
		}
		#endregion
		#region IProvideUntypedId Members
		public object UntypedId
		{
			get {return this.Id; }
			// The unboxing cast needs a boxed Int64: a boxed int such as 5 throws
			// InvalidCastException, while 5L works, and null throws.
			set { this.Id = (Int64)value; }
		}
		#endregion
		#endregion Public properties
		
		#region Static helper properties
		/// <summary>
		/// Constant names passed to SetModifiedIfPropertyChanged; they match the public property
		/// names.
		/// </summary>
		public static class Properties
		{
			public const string DenominazioneDe = "DenominazioneDe";
			public const string DenominazioneIt = "DenominazioneIt";
			public const string Id = "Id";
			public const string RecordVer = "RecordVer";
		}
		#endregion Static helper properties
	}

	/// <summary>
	/// Same structure as QualificaTecnica, but keyed by a string Id.
	/// </summary>
	[System.Serializable()]
	[System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.beldetor.example/PGEO/Entities", TypeName="Province")]
	public class Province : BaseEntity, IProvideId<String>, IProvideUntypedId, IMergeable<Province>, IMergeable, IEditableObject
	{
		#region Fields
		
		private Boolean _editing;
		private String __DenominazioneDe;
		private String _DenominazioneDe;
		private String __DenominazioneIt;
		private String _DenominazioneIt;
		/// <summary>
		/// Because Id is a string here, the edit snapshot for Id is reset to null instead of 0.
		/// </summary>
		private String __Id;
		private String _Id;
		private Int64 __RecordVer;
		private Int64 _RecordVer;
		#endregion Fields

		#region Constants
		public static string GetProvinceIdByComuneId(long comId) 
		{
			string provinceId = string.Empty;
			// The split point is fixed at 600: for example 599, and any negative id, give "TN",
			// while 600 and above give "BZ"; the initial empty string is always overwritten.
			if (comId < 600L)
			{
				provinceId = "TN";
			}
			else 
			{
				provinceId = "BZ";
			}
			return provinceId;
		}
		#endregion

		#region Constructors
		
		public Province() : base(true)
		{
		}
		
		
		public Province(EntityStatus status, String _DenominazioneDe, String _DenominazioneIt, String _Id, Int64 _RecordVer) : base(false)
		{
			this.status = status;
			this._DenominazioneDe = _DenominazioneDe;
			this._DenominazioneIt = _DenominazioneIt;
			this._Id = _Id;
			this._RecordVer = _RecordVer;
		}
		
		#endregion Constructors
		
		#region Editor members
		public void BeginEdit()
		{
			if (_editing == false) 
			{
				this.__DenominazioneDe = this._DenominazioneDe;
				this.__DenominazioneIt = this._DenominazioneIt;
				this.__Id = this._Id;
				this.__RecordVer = this._RecordVer;
				_editing = true;
			}
		}
		
		public void CancelEdit()
		{
			if (_editing == true) 
			{
				this._DenominazioneDe = this.__DenominazioneDe;
				this._DenominazioneIt = this.__DenominazioneIt;
				this._Id = this.__Id;
				this._RecordVer = this.__RecordVer;
				this.__DenominazioneDe = null;
				this.__DenominazioneIt = null;
				// Resetting the snapshot after restoring keeps stale references from lingering
				// until the next BeginEdit.
				this.__Id = null;
				this.__RecordVer = 0;
				_editing = false;
			}
		}
		
		public void EndEdit()
		{
			if (_editing == true) 
			{
				this.__DenominazioneDe = null;
				this.__DenominazioneIt = null;
				this.__Id = null;
				this.__RecordVer = 0;
				_editing = false;
			}
		}
		#endregion Editor members
		#region Merge members

		public virtual MergeResult Merge(object toMerge, MergeOption mergeOptions)
		{
			Province typedTarget = toMerge as Province;
			return (typedTarget == null) ? MergeResult.ChangeTypeRejected : Merge(typedTarget, mergeOptions);
		}
		
		protected virtual bool CopyValues(Province source)
		{
			// As in QualificaTecnica, differences are detected before overwriting; string Ids
			// compare by value, so equal text in separate instances counts as unchanged.
			bool changesFound = false 
				                || (this._DenominazioneDe != source.DenominazioneDe) 
				                || (this._DenominazioneIt != source.DenominazioneIt) 
				                || (this._Id != source.Id) 
				                || (this._RecordVer != source.RecordVer);
			this._DenominazioneDe = source.DenominazioneDe;
			this._DenominazioneIt = source.DenominazioneIt;
			this._Id = source.Id;
			this._RecordVer = source.RecordVer;
			return changesFound;
		}
		
		public virtual MergeResult Merge(Province toMerge, MergeOption mergeOptions)
		{
			if (((mergeOptions & MergeOption.Strict) > 0) && (this.Status != EntityStatus.Unmodified))
			{
				return MergeResult.ChangesLost;
			}
			
			// The source's status is adopted even when no value differed, so a merge can still
			// change status alone.
			this.SetStatusWithPropertyChanged(toMerge.Status, CopyValues(toMerge), null);
			return MergeResult.Ok;
		}
		#endregion Merge members
		#region Public properties

		public String DenominazioneDe
		{
			get { return this._DenominazioneDe; }
			set
			{
				bool needToTriggerNotification = (this._DenominazioneDe != value);
				this.SetDenominazioneDeWithoutStatusChange(value);
				this.SetModifiedIfPropertyChanged(needToTriggerNotification, Properties.DenominazioneDe.ToString());
			}
		}

		public virtual void SetDenominazioneDeWithoutStatusChange(String _DenominazioneDe)
		{
			this._DenominazioneDe = _DenominazioneDe;
		}

		public String DenominazioneIt
		{
			get { return this._DenominazioneIt; }
			set
			{
				bool needToTriggerNotification = (this._DenominazioneIt != value);
				this.SetDenominazioneItWithoutStatusChange(value);
				this.SetModifiedIfPropertyChanged(needToTriggerNotification, Properties.DenominazioneIt.ToString());
			}
		}

		public virtual void SetDenominazioneItWithoutStatusChange(String _DenominazioneIt)
		{
			this._DenominazioneIt = _DenominazioneIt;
		}

		public String Id
		{
			get { return this._Id; }
			set
			{
				// A null Id and a non-null Id compare as different, so moving between them reports
				// a change.
				bool needToTriggerNotification = (this._Id != value);
				this.SetIdWithoutStatusChange(value);
				this.SetModifiedIfPropertyChanged(needToTriggerNotification, Properties.Id.ToString());
			}
		}

		public virtual void SetIdWithoutStatusChange(String _Id)
		{
			this._Id = _Id;
		}

		public Int64 RecordVer
		{
			get { return this._RecordVer; }
			set
			{
				bool needToTriggerNotification = (this._RecordVer != value);
				this.SetRecordVerWithoutStatusChange(value);
				this.SetModifiedIfPropertyChanged(needToTriggerNotification, Properties.RecordVer.ToString());
			}
		}

		public virtual void SetRecordVerWithoutStatusChange(Int64 _RecordVer)
		{
			this._RecordVer = _RecordVer;
		}

		#region IProvideId<String> Members
		String IProvideId<String>.Id
		{
			get { return this.Id; }
			set {this.Id = value; }
		}
		#endregion
		#region IProvideUntypedId Members
		public object UntypedId
		{
			get {return this.Id; }
			// The cast accepts null or a string, and any other type throws InvalidCastException;
			// the value then goes through the Id setter with its change tracking.
			set { this.Id = (String)value; }
		}
		#endregion
		#endregion Public properties
		
		#region Static helper properties
		/// <summary>
		/// Same names as QualificaTecnica.Properties, so both entities report their changes under
		/// the same property names.
		/// </summary>
		public static class Properties
		{
			public const string DenominazioneDe = "DenominazioneDe";
			public const string DenominazioneIt = "DenominazioneIt";
			public const string Id = "Id";
			public const string RecordVer = "RecordVer";
		}
		#endregion Static helper properties
	}
}
#pragma warning restore 1591
