/*
 * Holds an Id, a RecordVer counter and four byte arrays, and tracks edits to them through the base
 * entity. Each public setter compares the new value with the stored one, stores it through a
 * virtual hook, and reports the result and the property name to the base class. BeginEdit,
 * CancelEdit and EndEdit share the _editing flag and the double-underscore backup fields to take
 * and roll back a snapshot. Merge copies every field from another Binary and hands the source
 * status plus a changed flag to the base class.
 */
using System;
using System.Xml.Serialization;
using System.ComponentModel;
using Beldetor.Base.Entities;
using System.Text;

namespace Beldetor.PGEO.Entities
{
	[Serializable]
    [XmlTypeAttribute(Namespace = "http://www.beldetor.it/PGEO/Entities", TypeName="Binary")]
	public class Binary : BaseEntity, IProvideId<long>, IProvideUntypedId, IMergeable<Binary>, IMergeable, IEditableObject
	{

        /// <summary>
        /// Prints the Id, then for Dat, Out, Apr and PdfTecnico either the byte count or a null
        /// notice, one per line, and leaves RecordVer out. With Id 7, a 3-byte Dat and the rest
        /// null, the lines read "Id: 7", "Dat.Length: 3", "Out is null", "Apr is null", "PdfTecnico
        /// is null".
        /// </summary>
        public override string ToString()
        {
            StringBuilder sb = new StringBuilder();
            sb.Append("Id: ");
            sb.AppendLine(this.Id.ToString());
            if (this.Dat != null)
            {
                sb.Append("Dat.Length: ");
                sb.AppendLine(this.Dat.Length.ToString());
            }
            else
            {
                sb.AppendLine("Dat is null");
            }
            if (this.Out != null)
            {
                sb.Append("Out.Length: ");
                sb.AppendLine(this.Out.Length.ToString());
            }
            else
            {
                sb.AppendLine("Out is null");
            }
            if (this.Apr != null)
            {
                sb.Append("Apr.Length: ");
                sb.AppendLine(this.Apr.Length.ToString());
            }
            else
            {
                sb.AppendLine("Apr is null");
            }

            if (this.PdfTecnico != null)
            {
                sb.Append("PdfTecnico.Length: ");
                sb.AppendLine(this.PdfTecnico.Length.ToString());
            }
            else
            {
                sb.AppendLine("PdfTecnico is null");
            }

            return sb.ToString();
        }
        
		/// <summary>
		/// These are the names the setters pass to SetModifiedIfPropertyChanged, so each value must
		/// match its property name, and renaming a property means updating its constant.
		/// </summary>
		public static class Properties
		{
			public const string Apr = "Apr";
			public const string Dat = "Dat";
			public const string Id = "Id";
			public const string Out = "Out";
			public const string PdfTecnico = "PdfTecnico";
			public const string RecordVer = "RecordVer";
		}
		/// <summary>
		/// True from BeginEdit until EndEdit or CancelEdit, and it guards the snapshot so that only
		/// the first BeginEdit of an edit records values.
		/// </summary>
		private bool _editing;
		/// <summary>
		/// Each single-underscore field holds the live value, and its double-underscore twin holds
		/// the snapshot taken by BeginEdit, which is meaningful only while _editing is true.
		/// </summary>
		private byte[] _Apr;
		private byte[] __Apr;
		private byte[] _Dat;
		private byte[] __Dat;
		private long _Id;
		private long __Id;
		private byte[] _Out;
		private byte[] __Out;
		private byte[] _PdfTecnico;
		private byte[] __PdfTecnico;
		private long _RecordVer;
		private long __RecordVer;
		
		public Binary()
			: base(true)
		{}
		
		/// <summary>
		/// Assigns status and every field directly, so no setter runs and no change is reported
		/// while the entity is built.
		/// </summary>
		public Binary(EntityStatus status, byte[] _Apr, byte[] _Dat, long _Id, byte[] _Out, byte[] _PdfTecnico, long _RecordVer)
			: base(false)
		{
			this.status = status;
			this._Apr = _Apr;
			this._Dat = _Dat;
			this._Id = _Id;
			this._Out = _Out;
			this._PdfTecnico = _PdfTecnico;
			this._RecordVer = _RecordVer;
		}
		
		/// <summary>
		/// A second call while already editing does nothing, so the snapshot keeps the values from
		/// the first call.
		/// </summary>
		public void BeginEdit()
		{
			if(!this._editing)
			{
				this.__Apr = this._Apr;
				this.__Dat = this._Dat;
				this.__Id = this._Id;
				this.__Out = this._Out;
				this.__PdfTecnico = this._PdfTecnico;
				this.__RecordVer = this._RecordVer;
				this._editing = true;
			}
		}
		
		/// <summary>
		/// Restores the snapshot by writing fields directly, so no change is reported, and status
		/// is not part of the rollback. Arrays come back by reference, so bytes changed inside a
		/// snapshotted array stay changed.
		/// </summary>
		public void CancelEdit()
		{
			if(this._editing)
			{
				this._Apr = this.__Apr;
				this._Dat = this.__Dat;
				this._Id = this.__Id;
				this._Out = this.__Out;
				this._PdfTecnico = this.__PdfTecnico;
				this._RecordVer = this.__RecordVer;
				this.__Apr = default(byte[]);
				this.__Dat = default(byte[]);
				this.__Id = default(long);
				this.__Out = default(byte[]);
				this.__PdfTecnico = default(byte[]);
				this.__RecordVer = default(long);
				this._editing = false;
			}
		}
		
		/// <summary>
		/// Keeps the current values and only drops the snapshot. Without a prior BeginEdit it does
		/// nothing.
		/// </summary>
		public void EndEdit()
		{
			if(this._editing)
			{
				this.__Apr = default(byte[]);
				this.__Dat = default(byte[]);
				this.__Id = default(long);
				this.__Out = default(byte[]);
				this.__PdfTecnico = default(byte[]);
				this.__RecordVer = default(long);
				this._editing = false;
			}
		}
		
		public virtual MergeResult Merge(object toMerge, MergeOption mergeOptions)
		{
			Binary t = toMerge as Binary;
			if (t != null)
				return this.Merge(t, mergeOptions);
			else
				return MergeResult.Failed_DifferentType;
		}
		
		/// <summary>
		/// Compares each field before overwriting it and ORs the results, so a single differing
		/// field makes the result true. Arrays compare by reference: a source array with equal
		/// bytes but a different instance still counts as a change.
		/// </summary>
		protected virtual bool CopyValues(Binary source)
		{
			bool isChanged = false;
			isChanged |= this._Apr != source.Apr;
			this._Apr = source.Apr;
			isChanged |= this._Dat != source.Dat;
			this._Dat = source.Dat;
			isChanged |= this._Id != source.Id;
			this._Id = source.Id;
			isChanged |= this._Out != source.Out;
			this._Out = source.Out;
			isChanged |= this._PdfTecnico != source.PdfTecnico;
			this._PdfTecnico = source.PdfTecnico;
			isChanged |= this._RecordVer != source.RecordVer;
			this._RecordVer = source.RecordVer;
			return isChanged;
		}
		
		public virtual MergeResult Merge(Binary toMerge, MergeOption mergeOptions)
		{
			// When the IgnoreChanges flag is set and this entity is not Unchanged, its local
			// values win, nothing is copied and Skipped_EntityIsChanged is returned.
			if((mergeOptions & MergeOption.IgnoreChanges) > 0 && this.Status != EntityStatus.Unchanged)
				return MergeResult.Skipped_EntityIsChanged;
			this.SetStatusWithPropertyChanged(toMerge.Status, this.CopyValues(toMerge));
			return MergeResult.Success;
		}
		
		public byte[] Apr
		{
			get{ return this._Apr; }
			set
			{
				// The flag has to be computed before the store, because afterwards the field
				// already equals value.
				bool changed = this._Apr != value;
				this.SetAprWithoutStatusChange(value);
				this.SetModifiedIfPropertyChanged(changed, Properties.Apr.ToString());
			}
		}
		public virtual void SetAprWithoutStatusChange(byte[] _Apr)
		{
			this._Apr = _Apr;
		}
		
		public byte[] Dat
		{
			get{ return this._Dat; }
			set
			{
				bool changed = this._Dat != value;
				this.SetDatWithoutStatusChange(value);
				this.SetModifiedIfPropertyChanged(changed, Properties.Dat.ToString());
			}
		}
		public virtual void SetDatWithoutStatusChange(byte[] _Dat)
		{
			this._Dat = _Dat;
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
		
		public byte[] Out
		{
			get{ return this._Out; }
			set
			{
				bool changed = this._Out != value;
				this.SetOutWithoutStatusChange(value);
				this.SetModifiedIfPropertyChanged(changed, Properties.Out.ToString());
			}
		}
		public virtual void SetOutWithoutStatusChange(byte[] _Out)
		{
			this._Out = _Out;
		}
		
		public byte[] PdfTecnico
		{
			get{ return this._PdfTecnico; }
			set
			{
				bool changed = this._PdfTecnico != value;
				this.SetPdfTecnicoWithoutStatusChange(value);
				this.SetModifiedIfPropertyChanged(changed, Properties.PdfTecnico.ToString());
			}
		}
		public virtual void SetPdfTecnicoWithoutStatusChange(byte[] _PdfTecnico)
		{
			this._PdfTecnico = _PdfTecnico;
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
			// The cast unboxes, so only a boxed long works. A boxed int such as 5 throws
			// InvalidCastException.
			set{ this.Id = (long)value; }
		}
	}
}
