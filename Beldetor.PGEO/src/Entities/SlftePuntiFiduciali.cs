/*
 * Keeps one entity record of thirty-seven fields (strings, nullable decimals, a nullable byte, a
 * nullable date and one non-nullable decimal) and tracks how it is edited, on top of a base entity
 * class. Each public setter compares the stored value with the incoming one before storing it,
 * stores it through a virtual Set...WithoutStatusChange hook, and then passes the result of that
 * comparison and a name from the nested Properties class to the base class. BeginEdit copies every
 * field into a double-underscore twin. CancelEdit writes the twins back and restores the status
 * saved at BeginEdit, and EndEdit only clears the twins. Merge copies all fields from another
 * instance of this type and hands the change flag and the source status to the base class.
 */
#pragma warning disable 1591

namespace Beldetor.PGEO.Entities
{
	using System;
	using System.Text;
	using System.Xml.Serialization;
	using System.ComponentModel;
	using Beldetor.Base.Entities;


	/// <summary>
	/// There are no comments for Beldetor.PGEO.Entities.SlftePuntiFiduciali in the schema.
	/// </summary>
	[XmlTypeAttribute(Namespace="http://entities.example/PGEO/Entities", TypeName="SlftePuntiFiduciali")]
	[Serializable()]
	public partial class SlftePuntiFiduciali : Beldetor.Base.Entities.BaseEntity, Beldetor.Base.Entities.IMergeable<Beldetor.PGEO.Entities.SlftePuntiFiduciali>, IMergeable, IEditableObject
	{
	
		//This field is used to mark the object's state
		private bool _editing;
		//This field stores the status of the object BEFORE the edit operation
		private EntityStatus statusOnBeginEdit;

		#region Fields
		/// <summary>
		/// Each value has two fields. The single-underscore field holds the current value. The
		/// double-underscore twin holds the value saved by BeginEdit and is read only by
		/// CancelEdit. Any new value needs both fields, plus a line in BeginEdit, CancelEdit,
		/// EndEdit, CopyValues and Properties.
		/// </summary>
		private string __AnnoDefPunto;
		private string _AnnoDefPunto;
		/// <summary>
		/// This is a nullable byte, and its setter widens both sides to nullable int before
		/// comparing them; the other nullable fields compare directly.
		/// </summary>
		private Nullable<byte> __Attendibilita;
		private Nullable<byte> _Attendibilita;
		private string __CodCc;
		private string _CodCc;
		private Nullable<decimal> __CoordE;
		private Nullable<decimal> _CoordE;
		private Nullable<decimal> __CoordN;
		private Nullable<decimal> _CoordN;
		private Nullable<System.DateTime> __DataUltimaRicog;
		private Nullable<System.DateTime> _DataUltimaRicog;
		private string __DescAccessoItaSd;
		private string _DescAccessoItaSd;
		private string __DescAccessoTedSd;
		private string _DescAccessoTedSd;
		private string __DescPerAttendibilita;
		private string _DescPerAttendibilita;
		private string __DescrMonograficaIta;
		private string _DescrMonograficaIta;
		private string __DescrMonograficaTed;
		private string _DescrMonograficaTed;
		private string __DescTedPerAttendibilita;
		private string _DescTedPerAttendibilita;
		private string __FlagCtp;
		private string _FlagCtp;
		private string __FlagFoto1;
		private string _FlagFoto1;
		private string __FlagFoto2;
		private string _FlagFoto2;
		private string __FlagSchizzo;
		private string _FlagSchizzo;
		private string __FlagVett;
		private string _FlagVett;
		private string __LocalitaIta;
		private string _LocalitaIta;
		private string __LocalitaTed;
		private string _LocalitaTed;
		private string __NomeIta;
		private string _NomeIta;
		private string __NomeTed;
		private string _NomeTed;
		/// <summary>
		/// This is the only non-nullable value in the set. Its snapshot twin is reset to 0 rather
		/// than null, so the twin's value cannot tell whether an edit is open; only _editing
		/// records that.
		/// </summary>
		private decimal __Numero;
		private decimal _Numero;
		private string __PianoDiParagoneIta;
		private string _PianoDiParagoneIta;
		private string __PianoDiParagoneTed;
		private string _PianoDiParagoneTed;
		private Nullable<decimal> __QuotaPf;
		private Nullable<decimal> _QuotaPf;
		private string __RifCarNazionali;
		private string _RifCarNazionali;
		private string __RifCartogCartaTecnica;
		private string _RifCartogCartaTecnica;
		private string __RifCartogParticella;
		private string _RifCartogParticella;
		private string __RifCatFoglioMappa;
		private string _RifCatFoglioMappa;
		private string __RiferimentoIta1;
		private string _RiferimentoIta1;
		private string __RiferimentoIta2;
		private string _RiferimentoIta2;
		private string __RiferimentoIta3;
		private string _RiferimentoIta3;
		private string __RiferimentoIta4;
		private string _RiferimentoIta4;
		private string __RiferimentoTed1;
		private string _RiferimentoTed1;
		private string __RiferimentoTed2;
		private string _RiferimentoTed2;
		private string __RiferimentoTed3;
		private string _RiferimentoTed3;
		private string __RiferimentoTed4;
		private string _RiferimentoTed4;
		#endregion //Fields
	
		#region Constructors

		///<summary>
		/// Creates a new <see cref="SlftePuntiFiduciali"/> instance.
		///</summary>
		public SlftePuntiFiduciali():base(true)
		{
		}
		
		///<summary>
		/// Creates a new <see cref="SlftePuntiFiduciali"/> instance.
		///</summary>
		public SlftePuntiFiduciali(EntityStatus status,
					string _AnnoDefPunto,
					Nullable<byte> _Attendibilita,
					string _CodCc,
					Nullable<decimal> _CoordE,
					Nullable<decimal> _CoordN,
					Nullable<System.DateTime> _DataUltimaRicog,
					string _DescAccessoItaSd,
					string _DescAccessoTedSd,
					string _DescPerAttendibilita,
					string _DescrMonograficaIta,
					string _DescrMonograficaTed,
					string _DescTedPerAttendibilita,
					string _FlagCtp,
					string _FlagFoto1,
					string _FlagFoto2,
					string _FlagSchizzo,
					string _FlagVett,
					string _LocalitaIta,
					string _LocalitaTed,
					string _NomeIta,
					string _NomeTed,
					decimal _Numero,
					string _PianoDiParagoneIta,
					string _PianoDiParagoneTed,
					Nullable<decimal> _QuotaPf,
					string _RifCarNazionali,
					string _RifCartogCartaTecnica,
					string _RifCartogParticella,
					string _RifCatFoglioMappa,
					string _RiferimentoIta1,
					string _RiferimentoIta2,
					string _RiferimentoIta3,
					string _RiferimentoIta4,
					string _RiferimentoTed1,
					string _RiferimentoTed2,
					string _RiferimentoTed3,
					string _RiferimentoTed4):base(false)
		{
			// This writes the base class's status field directly, not the Status property, so
			// building an object with this constructor sets its status without going through the
			// property.
			this.status = status;
			// All fields are assigned directly, so the virtual hooks and the change reporting of
			// the public setters do not run during construction. Overrides of the
			// Set...WithoutStatusChange methods will not see these initial values.
			this._AnnoDefPunto = _AnnoDefPunto;
			this._Attendibilita = _Attendibilita;
			this._CodCc = _CodCc;
			this._CoordE = _CoordE;
			this._CoordN = _CoordN;
			this._DataUltimaRicog = _DataUltimaRicog;
			this._DescAccessoItaSd = _DescAccessoItaSd;
			this._DescAccessoTedSd = _DescAccessoTedSd;
			this._DescPerAttendibilita = _DescPerAttendibilita;
			this._DescrMonograficaIta = _DescrMonograficaIta;
			this._DescrMonograficaTed = _DescrMonograficaTed;
			this._DescTedPerAttendibilita = _DescTedPerAttendibilita;
			this._FlagCtp = _FlagCtp;
			this._FlagFoto1 = _FlagFoto1;
			this._FlagFoto2 = _FlagFoto2;
			this._FlagSchizzo = _FlagSchizzo;
			this._FlagVett = _FlagVett;
			this._LocalitaIta = _LocalitaIta;
			this._LocalitaTed = _LocalitaTed;
			this._NomeIta = _NomeIta;
			this._NomeTed = _NomeTed;
			this._Numero = _Numero;
			this._PianoDiParagoneIta = _PianoDiParagoneIta;
			this._PianoDiParagoneTed = _PianoDiParagoneTed;
			this._QuotaPf = _QuotaPf;
			this._RifCarNazionali = _RifCarNazionali;
			this._RifCartogCartaTecnica = _RifCartogCartaTecnica;
			this._RifCartogParticella = _RifCartogParticella;
			this._RifCatFoglioMappa = _RifCatFoglioMappa;
			this._RiferimentoIta1 = _RiferimentoIta1;
			this._RiferimentoIta2 = _RiferimentoIta2;
			this._RiferimentoIta3 = _RiferimentoIta3;
			this._RiferimentoIta4 = _RiferimentoIta4;
			this._RiferimentoTed1 = _RiferimentoTed1;
			this._RiferimentoTed2 = _RiferimentoTed2;
			this._RiferimentoTed3 = _RiferimentoTed3;
			this._RiferimentoTed4 = _RiferimentoTed4;
		}
		#endregion //Constructors
		
		#region IEditableObject Members

		/// <summary>
		/// Begins the edit transaction.
		/// </summary>
		/// <seealso href="http://msdn2.microsoft.com/en-us/library/system.componentmodel.ieditableobject.beginedit.aspx">IEditableObject.BeginEdit Method</seealso>
		public void BeginEdit()
		{
			// A second BeginEdit while an edit is open does nothing, so the first snapshot
			// survives. A later CancelEdit therefore rolls back to the state before the first
			// BeginEdit, not the latest one.
			if (!this._editing)
			{
				//Set the new state
				this.statusOnBeginEdit = this.Status;
				//Make a copy of all the fields
				this.__AnnoDefPunto = this._AnnoDefPunto;
				// Strings are immutable and the other types are value types, so copying each field
				// is enough for a full snapshot. No deep copy is needed.
				this.__Attendibilita = this._Attendibilita;
				this.__CodCc = this._CodCc;
				this.__CoordE = this._CoordE;
				this.__CoordN = this._CoordN;
				this.__DataUltimaRicog = this._DataUltimaRicog;
				this.__DescAccessoItaSd = this._DescAccessoItaSd;
				this.__DescAccessoTedSd = this._DescAccessoTedSd;
				this.__DescPerAttendibilita = this._DescPerAttendibilita;
				this.__DescrMonograficaIta = this._DescrMonograficaIta;
				this.__DescrMonograficaTed = this._DescrMonograficaTed;
				this.__DescTedPerAttendibilita = this._DescTedPerAttendibilita;
				this.__FlagCtp = this._FlagCtp;
				this.__FlagFoto1 = this._FlagFoto1;
				this.__FlagFoto2 = this._FlagFoto2;
				this.__FlagSchizzo = this._FlagSchizzo;
				this.__FlagVett = this._FlagVett;
				this.__LocalitaIta = this._LocalitaIta;
				this.__LocalitaTed = this._LocalitaTed;
				this.__NomeIta = this._NomeIta;
				this.__NomeTed = this._NomeTed;
				// The non-nullable decimal is snapshotted like the rest. Its twin holds a real
				// value until EndEdit or CancelEdit sets it back to 0.
				this.__Numero = this._Numero;
				this.__PianoDiParagoneIta = this._PianoDiParagoneIta;
				this.__PianoDiParagoneTed = this._PianoDiParagoneTed;
				this.__QuotaPf = this._QuotaPf;
				this.__RifCarNazionali = this._RifCarNazionali;
				this.__RifCartogCartaTecnica = this._RifCartogCartaTecnica;
				this.__RifCartogParticella = this._RifCartogParticella;
				this.__RifCatFoglioMappa = this._RifCatFoglioMappa;
				this.__RiferimentoIta1 = this._RiferimentoIta1;
				this.__RiferimentoIta2 = this._RiferimentoIta2;
				this.__RiferimentoIta3 = this._RiferimentoIta3;
				this.__RiferimentoIta4 = this._RiferimentoIta4;
				this.__RiferimentoTed1 = this._RiferimentoTed1;
				this.__RiferimentoTed2 = this._RiferimentoTed2;
				this.__RiferimentoTed3 = this._RiferimentoTed3;
				this.__RiferimentoTed4 = this._RiferimentoTed4;
				// The flag is set only after all copies are made, and from then on the guard above
				// skips any further BeginEdit.
				this._editing = true;
			}
		}

		/// <summary>
		/// Discards changes since the last <see cref="M:BeginEdit">BeginEdit</see> call.
		/// </summary>
		/// <seealso href="http://msdn2.microsoft.com/en-us/library/system.componentmodel.ieditableobject.cancelEdit.aspx">IEditableObject.CancelEdit</seealso>
		public void CancelEdit()
		{
			// Without an open edit, CancelEdit leaves every field and the status untouched. It can
			// be called any number of times.
			if (this._editing)
			{
				// This must be computed before Status is restored below. It compares the current
				// status and the saved one with IsDirty masked off on both sides. So an object that
				// only became dirty during the edit gives false, and no StatusChanged event is raised
				// for it.
				bool changedStatus = ((int)this.Status & ~(int)EntityStatus.IsDirty) != ((int)this.statusOnBeginEdit & ~(int)EntityStatus.IsDirty);
				//Restore values
				this._AnnoDefPunto = this.__AnnoDefPunto;
				// The restore writes the backing fields directly. Neither the setters nor their
				// virtual hooks run, so no per-property change is reported for the values being
				// rolled back.
				this._Attendibilita = this.__Attendibilita;
				this._CodCc = this.__CodCc;
				this._CoordE = this.__CoordE;
				this._CoordN = this.__CoordN;
				this._DataUltimaRicog = this.__DataUltimaRicog;
				this._DescAccessoItaSd = this.__DescAccessoItaSd;
				this._DescAccessoTedSd = this.__DescAccessoTedSd;
				this._DescPerAttendibilita = this.__DescPerAttendibilita;
				this._DescrMonograficaIta = this.__DescrMonograficaIta;
				this._DescrMonograficaTed = this.__DescrMonograficaTed;
				this._DescTedPerAttendibilita = this.__DescTedPerAttendibilita;
				this._FlagCtp = this.__FlagCtp;
				this._FlagFoto1 = this.__FlagFoto1;
				this._FlagFoto2 = this.__FlagFoto2;
				this._FlagSchizzo = this.__FlagSchizzo;
				this._FlagVett = this.__FlagVett;
				this._LocalitaIta = this.__LocalitaIta;
				this._LocalitaTed = this.__LocalitaTed;
				this._NomeIta = this.__NomeIta;
				this._NomeTed = this.__NomeTed;
				// Numero is restored from its twin like the others, and its twin is reset to 0 in
				// the clearing block below.
				this._Numero = this.__Numero;
				this._PianoDiParagoneIta = this.__PianoDiParagoneIta;
				this._PianoDiParagoneTed = this.__PianoDiParagoneTed;
				this._QuotaPf = this.__QuotaPf;
				this._RifCarNazionali = this.__RifCarNazionali;
				this._RifCartogCartaTecnica = this.__RifCartogCartaTecnica;
				this._RifCartogParticella = this.__RifCartogParticella;
				this._RifCatFoglioMappa = this.__RifCatFoglioMappa;
				this._RiferimentoIta1 = this.__RiferimentoIta1;
				this._RiferimentoIta2 = this.__RiferimentoIta2;
				this._RiferimentoIta3 = this.__RiferimentoIta3;
				this._RiferimentoIta4 = this.__RiferimentoIta4;
				this._RiferimentoTed1 = this.__RiferimentoTed1;
				this._RiferimentoTed2 = this.__RiferimentoTed2;
				this._RiferimentoTed3 = this.__RiferimentoTed3;
				this._RiferimentoTed4 = this.__RiferimentoTed4;
				//Discard the restore place
				this.__AnnoDefPunto = null;
				// The twins are cleared only after every current field has been restored from
				// them. Swapping these two blocks would restore nulls instead of the saved values.
				this.__Attendibilita = null;
				this.__CodCc = null;
				this.__CoordE = null;
				this.__CoordN = null;
				this.__DataUltimaRicog = null;
				this.__DescAccessoItaSd = null;
				this.__DescAccessoTedSd = null;
				this.__DescPerAttendibilita = null;
				this.__DescrMonograficaIta = null;
				this.__DescrMonograficaTed = null;
				this.__DescTedPerAttendibilita = null;
				this.__FlagCtp = null;
				this.__FlagFoto1 = null;
				this.__FlagFoto2 = null;
				this.__FlagSchizzo = null;
				this.__FlagVett = null;
				this.__LocalitaIta = null;
				this.__LocalitaTed = null;
				this.__NomeIta = null;
				this.__NomeTed = null;
				// A decimal cannot hold null, so 0 is the cleared state of this twin.
				this.__Numero = 0;
				this.__PianoDiParagoneIta = null;
				this.__PianoDiParagoneTed = null;
				this.__QuotaPf = null;
				this.__RifCarNazionali = null;
				this.__RifCartogCartaTecnica = null;
				this.__RifCartogParticella = null;
				this.__RifCatFoglioMappa = null;
				this.__RiferimentoIta1 = null;
				this.__RiferimentoIta2 = null;
				this.__RiferimentoIta3 = null;
				this.__RiferimentoIta4 = null;
				this.__RiferimentoTed1 = null;
				this.__RiferimentoTed2 = null;
				this.__RiferimentoTed3 = null;
				this.__RiferimentoTed4 = null;
				// Edit mode ends before Status is assigned and before any event, so code that runs
				// during that assignment or in an event handler sees the object as not being
				// edited.
				this._editing = false;
				//Set the state to the restored state
				this.Status = this.statusOnBeginEdit;
				//Fire event change if needed
				if(changedStatus)
				{
					// The event is raised after all fields and Status are restored, so handlers
					// read the rolled-back state.
					this.RaiseStatusChanged();
				}

			}
		}

		/// <summary>
		/// Pushes changes since the last <see cref="M:BeginEdit">BeginEdit</see> call.
		/// </summary>
		/// <seealso href="http://msdn2.microsoft.com/en-us/library/system.componentmodel.ieditableobject.endedit.aspx">IEditableObject.EndEdit</seealso>
		public void EndEdit()
		{
			// EndEdit keeps the current values as they are and does not touch Status. Whatever the
			// setters changed during the edit stays in place. Without an open edit, it does
			// nothing.
			if (this._editing)
			{
				//Discard the restore place
				this.__AnnoDefPunto = null;
				// Clearing the twins releases the saved strings and leaves the object ready for a
				// fresh BeginEdit.
				this.__Attendibilita = null;
				this.__CodCc = null;
				this.__CoordE = null;
				this.__CoordN = null;
				this.__DataUltimaRicog = null;
				this.__DescAccessoItaSd = null;
				this.__DescAccessoTedSd = null;
				this.__DescPerAttendibilita = null;
				this.__DescrMonograficaIta = null;
				this.__DescrMonograficaTed = null;
				this.__DescTedPerAttendibilita = null;
				this.__FlagCtp = null;
				this.__FlagFoto1 = null;
				this.__FlagFoto2 = null;
				this.__FlagSchizzo = null;
				this.__FlagVett = null;
				this.__LocalitaIta = null;
				this.__LocalitaTed = null;
				this.__NomeIta = null;
				this.__NomeTed = null;
				// As in CancelEdit, 0 is the cleared state for the non-nullable twin.
				this.__Numero = 0;
				this.__PianoDiParagoneIta = null;
				this.__PianoDiParagoneTed = null;
				this.__QuotaPf = null;
				this.__RifCarNazionali = null;
				this.__RifCartogCartaTecnica = null;
				this.__RifCartogParticella = null;
				this.__RifCatFoglioMappa = null;
				this.__RiferimentoIta1 = null;
				this.__RiferimentoIta2 = null;
				this.__RiferimentoIta3 = null;
				this.__RiferimentoIta4 = null;
				this.__RiferimentoTed1 = null;
				this.__RiferimentoTed2 = null;
				this.__RiferimentoTed3 = null;
				this.__RiferimentoTed4 = null;
				// Once this is false, a following CancelEdit is a no-op. Calling EndEdit and then
				// CancelEdit does not roll anything back.
				this._editing = false;

			}
		}
		#endregion
		#region IMergeable implementation

		/// <summary>
		/// Merge (including fields and referenced entities) toMerge with !this into !this, using mergeOptions when fields have different values.
		/// </summary>
		/// <param name="toMerge"></param>
		/// <param name="mergeOptions"></param>
		/// <returns>
		/// MergeResult.Conflict if toMerge is not a compatible entity
		/// </returns>
		/// <seealso cref="Beldetor.Base.Entities.MergeOption"/>
		public virtual MergeResult Merge(object toMerge, MergeOption mergeOptions)
		{
			// The as-cast turns a null argument or an object of another type into null, and both
			// cases return Conflict without touching this object. Instances of a derived type pass
			// the cast and go to the typed overload.
			SlftePuntiFiduciali source = toMerge as SlftePuntiFiduciali;
			// Only a compatible source reaches the typed Merge, where the status check and the
			// field copy happen.
			if (source != null)
				return Merge(source, mergeOptions);
			else
				return MergeResult.Conflict;
		}

		/// <summary>
		/// Copies non-identity fields from a compatible source into !this. Overriding versions can store previous values
		/// and perform additional calculations, logging, etc
		/// </summary>
		/// <returns>true iff the two copy processes were NOT identical (something changed)</returns>
		/// <param name="source"></param>
		protected virtual bool CopyValues(SlftePuntiFiduciali source)
		{
			
			// The source is read through its public properties, but this object's backing fields
			// are written directly. None of this object's setters or virtual hooks run during a
			// merge, and the one change flag returned here stands for all fields.
			bool local_changed = false;
			// Because of the short-circuit, once one field differs the later comparisons are
			// skipped, but every assignment still runs. For example, if AnnoDefPunto differs, the
			// flag becomes true and the other 36 fields are copied without being compared.
			local_changed = local_changed || (this._AnnoDefPunto != source.AnnoDefPunto);
			this._AnnoDefPunto = source.AnnoDefPunto;
			// Nullable byte comparison is lifted, so null against null counts as equal, while null
			// against 0 counts as different.
			local_changed = local_changed || (this._Attendibilita != source.Attendibilita);
			this._Attendibilita = source.Attendibilita;
			local_changed = local_changed || (this._CodCc != source.CodCc);
			this._CodCc = source.CodCc;
			// Decimal equality ignores scale, so a stored 12.5 and a source 12.50 compare equal
			// and do not set the flag. The field still takes the source value with its scale of
			// two digits.
			local_changed = local_changed || (this._CoordE != source.CoordE);
			this._CoordE = source.CoordE;
			local_changed = local_changed || (this._CoordN != source.CoordN);
			this._CoordN = source.CoordN;
			// DateTime equality compares ticks only, so two values with the same ticks but a
			// different Kind count as unchanged. The field still takes the source's Kind.
			local_changed = local_changed || (this._DataUltimaRicog != source.DataUltimaRicog);
			this._DataUltimaRicog = source.DataUltimaRicog;
			local_changed = local_changed || (this._DescAccessoItaSd != source.DescAccessoItaSd);
			this._DescAccessoItaSd = source.DescAccessoItaSd;
			local_changed = local_changed || (this._DescAccessoTedSd != source.DescAccessoTedSd);
			this._DescAccessoTedSd = source.DescAccessoTedSd;
			local_changed = local_changed || (this._DescPerAttendibilita != source.DescPerAttendibilita);
			this._DescPerAttendibilita = source.DescPerAttendibilita;
			local_changed = local_changed || (this._DescrMonograficaIta != source.DescrMonograficaIta);
			this._DescrMonograficaIta = source.DescrMonograficaIta;
			local_changed = local_changed || (this._DescrMonograficaTed != source.DescrMonograficaTed);
			this._DescrMonograficaTed = source.DescrMonograficaTed;
			local_changed = local_changed || (this._DescTedPerAttendibilita != source.DescTedPerAttendibilita);
			this._DescTedPerAttendibilita = source.DescTedPerAttendibilita;
			local_changed = local_changed || (this._FlagCtp != source.FlagCtp);
			this._FlagCtp = source.FlagCtp;
			local_changed = local_changed || (this._FlagFoto1 != source.FlagFoto1);
			this._FlagFoto1 = source.FlagFoto1;
			local_changed = local_changed || (this._FlagFoto2 != source.FlagFoto2);
			this._FlagFoto2 = source.FlagFoto2;
			local_changed = local_changed || (this._FlagSchizzo != source.FlagSchizzo);
			this._FlagSchizzo = source.FlagSchizzo;
			local_changed = local_changed || (this._FlagVett != source.FlagVett);
			this._FlagVett = source.FlagVett;
			local_changed = local_changed || (this._LocalitaIta != source.LocalitaIta);
			this._LocalitaIta = source.LocalitaIta;
			local_changed = local_changed || (this._LocalitaTed != source.LocalitaTed);
			this._LocalitaTed = source.LocalitaTed;
			local_changed = local_changed || (this._NomeIta != source.NomeIta);
			this._NomeIta = source.NomeIta;
			local_changed = local_changed || (this._NomeTed != source.NomeTed);
			this._NomeTed = source.NomeTed;
			// Numero compares as a plain decimal, and the same scale rule applies: 7 and 7.0 are
			// equal.
			local_changed = local_changed || (this._Numero != source.Numero);
			this._Numero = source.Numero;
			local_changed = local_changed || (this._PianoDiParagoneIta != source.PianoDiParagoneIta);
			this._PianoDiParagoneIta = source.PianoDiParagoneIta;
			local_changed = local_changed || (this._PianoDiParagoneTed != source.PianoDiParagoneTed);
			this._PianoDiParagoneTed = source.PianoDiParagoneTed;
			local_changed = local_changed || (this._QuotaPf != source.QuotaPf);
			this._QuotaPf = source.QuotaPf;
			local_changed = local_changed || (this._RifCarNazionali != source.RifCarNazionali);
			this._RifCarNazionali = source.RifCarNazionali;
			local_changed = local_changed || (this._RifCartogCartaTecnica != source.RifCartogCartaTecnica);
			this._RifCartogCartaTecnica = source.RifCartogCartaTecnica;
			local_changed = local_changed || (this._RifCartogParticella != source.RifCartogParticella);
			this._RifCartogParticella = source.RifCartogParticella;
			local_changed = local_changed || (this._RifCatFoglioMappa != source.RifCatFoglioMappa);
			this._RifCatFoglioMappa = source.RifCatFoglioMappa;
			local_changed = local_changed || (this._RiferimentoIta1 != source.RiferimentoIta1);
			this._RiferimentoIta1 = source.RiferimentoIta1;
			local_changed = local_changed || (this._RiferimentoIta2 != source.RiferimentoIta2);
			this._RiferimentoIta2 = source.RiferimentoIta2;
			local_changed = local_changed || (this._RiferimentoIta3 != source.RiferimentoIta3);
			this._RiferimentoIta3 = source.RiferimentoIta3;
			local_changed = local_changed || (this._RiferimentoIta4 != source.RiferimentoIta4);
			this._RiferimentoIta4 = source.RiferimentoIta4;
			local_changed = local_changed || (this._RiferimentoTed1 != source.RiferimentoTed1);
			this._RiferimentoTed1 = source.RiferimentoTed1;
			local_changed = local_changed || (this._RiferimentoTed2 != source.RiferimentoTed2);
			this._RiferimentoTed2 = source.RiferimentoTed2;
			local_changed = local_changed || (this._RiferimentoTed3 != source.RiferimentoTed3);
			this._RiferimentoTed3 = source.RiferimentoTed3;
			local_changed = local_changed || (this._RiferimentoTed4 != source.RiferimentoTed4);
			this._RiferimentoTed4 = source.RiferimentoTed4;
			
			// The result is true if at least one field differed and false if all 37 matched. The
			// copy has already happened either way.
			return local_changed;
		}

		/// <summary>
		/// Merge (including fields and referenced entities) toMerge with !this into !this, using mergeOptions when fields have different values.
		/// </summary>
		/// <param name="toMerge"></param>
		/// <param name="mergeOptions"></param>
		/// <returns>
		/// MergeResult.Failed if MergeOption.UpdateNeededFail is set and !this is not in the fetched state
		/// </returns>
		/// <seealso cref="Beldetor.Base.Entities.MergeOption"/>
		public virtual MergeResult Merge(SlftePuntiFiduciali toMerge, MergeOption mergeOptions)
		{
			// UpdateNeededFail is tested as a bit in mergeOptions. When it is set, the merge goes
			// ahead only if Status equals Fetched exactly; any other status, including one with
			// extra flags set, returns Failed with nothing copied.
			if((mergeOptions & MergeOption.UpdateNeededFail) > 0 && (this.Status != EntityStatus.Fetched))
				return MergeResult.Failed;
			// Arguments are evaluated left to right, so the source status is read first and
			// CopyValues then copies every field before SetStatusWithPropertyChanged is called.
			// toMerge must not be null here, because its Status is read at once.
			base.SetStatusWithPropertyChanged(toMerge.Status, this.CopyValues(toMerge), null);
			// Successful is returned whether or not any field changed, so callers cannot tell from
			// the result alone whether this object was modified.
			return MergeResult.Successful;
		}
		#endregion
		
		#region Class Property Declarations
		/// <summary> The AnnoDefPunto property of the Entity SlftePuntiFiduciali<br/><br/></summary>
		public string AnnoDefPunto
		{
			get { return _AnnoDefPunto; }
			set	
			{
				// The comparison must come before the store. Once the field holds value, comparing
				// again would always report no change. Strings use value equality here, so a new
				// but equal string does not count as a change.
				bool changed = _AnnoDefPunto != value;
				// The store goes through the virtual hook, so an override of
				// SetAnnoDefPuntoWithoutStatusChange sees every value assigned through this
				// property.
				SetAnnoDefPuntoWithoutStatusChange(value);
				// Properties.AnnoDefPunto is already a string, so ToString returns the same name.
				// The base class receives the flag computed before the store, even if an override
				// of the hook altered or ignored the value.
				this.SetModifiedIfPropertyChanged(changed, Properties.AnnoDefPunto.ToString());
			}
		}
		
		/// <summary>
		/// This hook stores the value without any comparison or change reporting. The setter, not
		/// this method, reports the change, so calling the hook directly leaves the base class
		/// unaware of it.
		/// </summary>
		public virtual void SetAnnoDefPuntoWithoutStatusChange(string _AnnoDefPunto)
		{
			this._AnnoDefPunto = _AnnoDefPunto;
		}

		/// <summary> The Attendibilita property of the Entity SlftePuntiFiduciali<br/><br/></summary>
		public Nullable<byte> Attendibilita
		{
			get { return _Attendibilita; }
			set	
			{
				// Both sides become either null or the byte widened to int. For example, stored 3
				// and new 3 give 3 == 3, so no change; stored null and new 0 give null != 0, so a
				// change; stored null and new null count as equal.
				bool changed = (((_Attendibilita.HasValue)?((int?)_Attendibilita.Value):null) != ((value.HasValue)?((int?)value.Value):null));
				SetAttendibilitaWithoutStatusChange(value);
				this.SetModifiedIfPropertyChanged(changed, Properties.Attendibilita.ToString());
			}
		}
		
		/// <summary>
		/// This hook receives the nullable byte unchanged. Widening happens only in the setter's
		/// comparison, not in the stored value.
		/// </summary>
		public virtual void SetAttendibilitaWithoutStatusChange(Nullable<byte> _Attendibilita)
		{
			this._Attendibilita = _Attendibilita;
		}

		/// <summary> The CodCc property of the Entity SlftePuntiFiduciali<br/><br/></summary>
		public string CodCc
		{
			get { return _CodCc; }
			set	
			{
				// String comparison is ordinal and case-sensitive, so changing "a" to "A" counts
				// as a change, and so does changing null to any string.
				bool changed = _CodCc != value;
				SetCodCcWithoutStatusChange(value);
				this.SetModifiedIfPropertyChanged(changed, Properties.CodCc.ToString());
			}
		}
		
		public virtual void SetCodCcWithoutStatusChange(string _CodCc)
		{
			this._CodCc = _CodCc;
		}

		/// <summary> The CoordE property of the Entity SlftePuntiFiduciali<br/><br/></summary>
		public Nullable<decimal> CoordE
		{
			get { return _CoordE; }
			set	
			{
				// Decimal equality ignores scale. Setting 100.0 over a stored 100.00 reports no
				// change but still stores 100.0 through the hook.
				bool changed = _CoordE != value;
				SetCoordEWithoutStatusChange(value);
				this.SetModifiedIfPropertyChanged(changed, Properties.CoordE.ToString());
			}
		}
		
		public virtual void SetCoordEWithoutStatusChange(Nullable<decimal> _CoordE)
		{
			this._CoordE = _CoordE;
		}

		/// <summary> The CoordN property of the Entity SlftePuntiFiduciali<br/><br/></summary>
		public Nullable<decimal> CoordN
		{
			get { return _CoordN; }
			set	
			{
				// This follows the same rule as CoordE: null against null is no change, and null
				// against any number is a change.
				bool changed = _CoordN != value;
				SetCoordNWithoutStatusChange(value);
				this.SetModifiedIfPropertyChanged(changed, Properties.CoordN.ToString());
			}
		}
		
		public virtual void SetCoordNWithoutStatusChange(Nullable<decimal> _CoordN)
		{
			this._CoordN = _CoordN;
		}

		/// <summary> The DataUltimaRicog property of the Entity SlftePuntiFiduciali<br/><br/></summary>
		public Nullable<System.DateTime> DataUltimaRicog
		{
			get { return _DataUltimaRicog; }
			set	
			{
				// DateTime comparison uses ticks only. Replacing a value with one of the same
				// ticks but a different Kind is not reported, though the new Kind is stored.
				bool changed = _DataUltimaRicog != value;
				SetDataUltimaRicogWithoutStatusChange(value);
				this.SetModifiedIfPropertyChanged(changed, Properties.DataUltimaRicog.ToString());
			}
		}
		
		public virtual void SetDataUltimaRicogWithoutStatusChange(Nullable<System.DateTime> _DataUltimaRicog)
		{
			this._DataUltimaRicog = _DataUltimaRicog;
		}

		/// <summary> The DescAccessoItaSd property of the Entity SlftePuntiFiduciali<br/><br/></summary>
		public string DescAccessoItaSd
		{
			get { return _DescAccessoItaSd; }
			set	
			{
				// This follows the same string rule as the other text fields, and the name
				// reported comes from Properties.DescAccessoItaSd.
				bool changed = _DescAccessoItaSd != value;
				SetDescAccessoItaSdWithoutStatusChange(value);
				this.SetModifiedIfPropertyChanged(changed, Properties.DescAccessoItaSd.ToString());
			}
		}
		
		public virtual void SetDescAccessoItaSdWithoutStatusChange(string _DescAccessoItaSd)
		{
			this._DescAccessoItaSd = _DescAccessoItaSd;
		}

		/// <summary> The DescAccessoTedSd property of the Entity SlftePuntiFiduciali<br/><br/></summary>
		public string DescAccessoTedSd
		{
			get { return _DescAccessoTedSd; }
			set	
			{
				bool changed = _DescAccessoTedSd != value;
				SetDescAccessoTedSdWithoutStatusChange(value);
				this.SetModifiedIfPropertyChanged(changed, Properties.DescAccessoTedSd.ToString());
			}
		}
		
		public virtual void SetDescAccessoTedSdWithoutStatusChange(string _DescAccessoTedSd)
		{
			this._DescAccessoTedSd = _DescAccessoTedSd;
		}

		/// <summary> The DescPerAttendibilita property of the Entity SlftePuntiFiduciali<br/><br/></summary>
		public string DescPerAttendibilita
		{
			get { return _DescPerAttendibilita; }
			set	
			{
				bool changed = _DescPerAttendibilita != value;
				SetDescPerAttendibilitaWithoutStatusChange(value);
				this.SetModifiedIfPropertyChanged(changed, Properties.DescPerAttendibilita.ToString());
			}
		}
		
		public virtual void SetDescPerAttendibilitaWithoutStatusChange(string _DescPerAttendibilita)
		{
			this._DescPerAttendibilita = _DescPerAttendibilita;
		}

		/// <summary> The DescrMonograficaIta property of the Entity SlftePuntiFiduciali<br/><br/></summary>
		public string DescrMonograficaIta
		{
			get { return _DescrMonograficaIta; }
			set	
			{
				// The comparison again runs before the hook. An override of
				// SetDescrMonograficaItaWithoutStatusChange that changes the stored text does not
				// change what is reported.
				bool changed = _DescrMonograficaIta != value;
				SetDescrMonograficaItaWithoutStatusChange(value);
				this.SetModifiedIfPropertyChanged(changed, Properties.DescrMonograficaIta.ToString());
			}
		}
		
		public virtual void SetDescrMonograficaItaWithoutStatusChange(string _DescrMonograficaIta)
		{
			this._DescrMonograficaIta = _DescrMonograficaIta;
		}

		/// <summary> The DescrMonograficaTed property of the Entity SlftePuntiFiduciali<br/><br/></summary>
		public string DescrMonograficaTed
		{
			get { return _DescrMonograficaTed; }
			set	
			{
				bool changed = _DescrMonograficaTed != value;
				SetDescrMonograficaTedWithoutStatusChange(value);
				this.SetModifiedIfPropertyChanged(changed, Properties.DescrMonograficaTed.ToString());
			}
		}
		
		public virtual void SetDescrMonograficaTedWithoutStatusChange(string _DescrMonograficaTed)
		{
			this._DescrMonograficaTed = _DescrMonograficaTed;
		}

		/// <summary> The DescTedPerAttendibilita property of the Entity SlftePuntiFiduciali<br/><br/></summary>
		public string DescTedPerAttendibilita
		{
			get { return _DescTedPerAttendibilita; }
			set	
			{
				bool changed = _DescTedPerAttendibilita != value;
				SetDescTedPerAttendibilitaWithoutStatusChange(value);
				this.SetModifiedIfPropertyChanged(changed, Properties.DescTedPerAttendibilita.ToString());
			}
		}
		
		public virtual void SetDescTedPerAttendibilitaWithoutStatusChange(string _DescTedPerAttendibilita)
		{
			this._DescTedPerAttendibilita = _DescTedPerAttendibilita;
		}

		/// <summary> The FlagCtp property of the Entity SlftePuntiFiduciali<br/><br/></summary>
		public string FlagCtp
		{
			get { return _FlagCtp; }
			set	
			{
				// Flag fields are plain strings here, and no check limits which values they may
				// hold.
				bool changed = _FlagCtp != value;
				SetFlagCtpWithoutStatusChange(value);
				this.SetModifiedIfPropertyChanged(changed, Properties.FlagCtp.ToString());
			}
		}
		
		public virtual void SetFlagCtpWithoutStatusChange(string _FlagCtp)
		{
			this._FlagCtp = _FlagCtp;
		}

		/// <summary> The FlagFoto1 property of the Entity SlftePuntiFiduciali<br/><br/></summary>
		public string FlagFoto1
		{
			get { return _FlagFoto1; }
			set	
			{
				bool changed = _FlagFoto1 != value;
				SetFlagFoto1WithoutStatusChange(value);
				this.SetModifiedIfPropertyChanged(changed, Properties.FlagFoto1.ToString());
			}
		}
		
		public virtual void SetFlagFoto1WithoutStatusChange(string _FlagFoto1)
		{
			this._FlagFoto1 = _FlagFoto1;
		}

		/// <summary> The FlagFoto2 property of the Entity SlftePuntiFiduciali<br/><br/></summary>
		public string FlagFoto2
		{
			get { return _FlagFoto2; }
			set	
			{
				bool changed = _FlagFoto2 != value;
				SetFlagFoto2WithoutStatusChange(value);
				this.SetModifiedIfPropertyChanged(changed, Properties.FlagFoto2.ToString());
			}
		}
		
		public virtual void SetFlagFoto2WithoutStatusChange(string _FlagFoto2)
		{
			this._FlagFoto2 = _FlagFoto2;
		}

		/// <summary> The FlagSchizzo property of the Entity SlftePuntiFiduciali<br/><br/></summary>
		public string FlagSchizzo
		{
			get { return _FlagSchizzo; }
			set	
			{
				bool changed = _FlagSchizzo != value;
				SetFlagSchizzoWithoutStatusChange(value);
				this.SetModifiedIfPropertyChanged(changed, Properties.FlagSchizzo.ToString());
			}
		}
		
		public virtual void SetFlagSchizzoWithoutStatusChange(string _FlagSchizzo)
		{
			this._FlagSchizzo = _FlagSchizzo;
		}

		/// <summary> The FlagVett property of the Entity SlftePuntiFiduciali<br/><br/></summary>
		public string FlagVett
		{
			get { return _FlagVett; }
			set	
			{
				bool changed = _FlagVett != value;
				SetFlagVettWithoutStatusChange(value);
				this.SetModifiedIfPropertyChanged(changed, Properties.FlagVett.ToString());
			}
		}
		
		public virtual void SetFlagVettWithoutStatusChange(string _FlagVett)
		{
			this._FlagVett = _FlagVett;
		}

		/// <summary> The LocalitaIta property of the Entity SlftePuntiFiduciali<br/><br/></summary>
		public string LocalitaIta
		{
			get { return _LocalitaIta; }
			set	
			{
				// The pattern is the same as for the other strings: the old and new values are
				// compared, stored through the virtual hook, and the change is reported under the
				// property's own name.
				bool changed = _LocalitaIta != value;
				SetLocalitaItaWithoutStatusChange(value);
				this.SetModifiedIfPropertyChanged(changed, Properties.LocalitaIta.ToString());
			}
		}
		
		public virtual void SetLocalitaItaWithoutStatusChange(string _LocalitaIta)
		{
			this._LocalitaIta = _LocalitaIta;
		}

		/// <summary> The LocalitaTed property of the Entity SlftePuntiFiduciali<br/><br/></summary>
		public string LocalitaTed
		{
			get { return _LocalitaTed; }
			set	
			{
				bool changed = _LocalitaTed != value;
				SetLocalitaTedWithoutStatusChange(value);
				this.SetModifiedIfPropertyChanged(changed, Properties.LocalitaTed.ToString());
			}
		}
		
		public virtual void SetLocalitaTedWithoutStatusChange(string _LocalitaTed)
		{
			this._LocalitaTed = _LocalitaTed;
		}

		/// <summary> The NomeIta property of the Entity SlftePuntiFiduciali<br/><br/></summary>
		public string NomeIta
		{
			get { return _NomeIta; }
			set	
			{
				bool changed = _NomeIta != value;
				SetNomeItaWithoutStatusChange(value);
				this.SetModifiedIfPropertyChanged(changed, Properties.NomeIta.ToString());
			}
		}
		
		public virtual void SetNomeItaWithoutStatusChange(string _NomeIta)
		{
			this._NomeIta = _NomeIta;
		}

		/// <summary> The NomeTed property of the Entity SlftePuntiFiduciali<br/><br/></summary>
		public string NomeTed
		{
			get { return _NomeTed; }
			set	
			{
				bool changed = _NomeTed != value;
				SetNomeTedWithoutStatusChange(value);
				this.SetModifiedIfPropertyChanged(changed, Properties.NomeTed.ToString());
			}
		}
		
		public virtual void SetNomeTedWithoutStatusChange(string _NomeTed)
		{
			this._NomeTed = _NomeTed;
		}

		/// <summary> The Numero property of the Entity SlftePuntiFiduciali<br/><br/></summary>
		public decimal Numero
		{
			get { return _Numero; }
			set	
			{
				// Numero cannot be null, so the comparison is a plain decimal inequality. Setting
				// 0 on a new object, whose field starts at 0, is not a change.
				bool changed = _Numero != value;
				SetNumeroWithoutStatusChange(value);
				this.SetModifiedIfPropertyChanged(changed, Properties.Numero.ToString());
			}
		}
		
		/// <summary>
		/// This hook is the only place an override can see Numero values coming through the public
		/// setter. CancelEdit, CopyValues and the full constructor assign _Numero directly.
		/// </summary>
		public virtual void SetNumeroWithoutStatusChange(decimal _Numero)
		{
			this._Numero = _Numero;
		}

		/// <summary> The PianoDiParagoneIta property of the Entity SlftePuntiFiduciali<br/><br/></summary>
		public string PianoDiParagoneIta
		{
			get { return _PianoDiParagoneIta; }
			set	
			{
				bool changed = _PianoDiParagoneIta != value;
				SetPianoDiParagoneItaWithoutStatusChange(value);
				this.SetModifiedIfPropertyChanged(changed, Properties.PianoDiParagoneIta.ToString());
			}
		}
		
		public virtual void SetPianoDiParagoneItaWithoutStatusChange(string _PianoDiParagoneIta)
		{
			this._PianoDiParagoneIta = _PianoDiParagoneIta;
		}

		/// <summary> The PianoDiParagoneTed property of the Entity SlftePuntiFiduciali<br/><br/></summary>
		public string PianoDiParagoneTed
		{
			get { return _PianoDiParagoneTed; }
			set	
			{
				bool changed = _PianoDiParagoneTed != value;
				SetPianoDiParagoneTedWithoutStatusChange(value);
				this.SetModifiedIfPropertyChanged(changed, Properties.PianoDiParagoneTed.ToString());
			}
		}
		
		public virtual void SetPianoDiParagoneTedWithoutStatusChange(string _PianoDiParagoneTed)
		{
			this._PianoDiParagoneTed = _PianoDiParagoneTed;
		}

		/// <summary> The QuotaPf property of the Entity SlftePuntiFiduciali<br/><br/></summary>
		public Nullable<decimal> QuotaPf
		{
			get { return _QuotaPf; }
			set	
			{
				// The value is a nullable decimal, so clearing it to null from any number is a
				// change, while null to null is not.
				bool changed = _QuotaPf != value;
				SetQuotaPfWithoutStatusChange(value);
				this.SetModifiedIfPropertyChanged(changed, Properties.QuotaPf.ToString());
			}
		}
		
		public virtual void SetQuotaPfWithoutStatusChange(Nullable<decimal> _QuotaPf)
		{
			this._QuotaPf = _QuotaPf;
		}

		/// <summary> The RifCarNazionali property of the Entity SlftePuntiFiduciali<br/><br/></summary>
		public string RifCarNazionali
		{
			get { return _RifCarNazionali; }
			set	
			{
				// Each reported name must match an entry in Properties. Renaming a property
				// without renaming its constant would report the old name.
				bool changed = _RifCarNazionali != value;
				SetRifCarNazionaliWithoutStatusChange(value);
				this.SetModifiedIfPropertyChanged(changed, Properties.RifCarNazionali.ToString());
			}
		}
		
		public virtual void SetRifCarNazionaliWithoutStatusChange(string _RifCarNazionali)
		{
			this._RifCarNazionali = _RifCarNazionali;
		}

		/// <summary> The RifCartogCartaTecnica property of the Entity SlftePuntiFiduciali<br/><br/></summary>
		public string RifCartogCartaTecnica
		{
			get { return _RifCartogCartaTecnica; }
			set	
			{
				bool changed = _RifCartogCartaTecnica != value;
				SetRifCartogCartaTecnicaWithoutStatusChange(value);
				this.SetModifiedIfPropertyChanged(changed, Properties.RifCartogCartaTecnica.ToString());
			}
		}
		
		public virtual void SetRifCartogCartaTecnicaWithoutStatusChange(string _RifCartogCartaTecnica)
		{
			this._RifCartogCartaTecnica = _RifCartogCartaTecnica;
		}

		/// <summary> The RifCartogParticella property of the Entity SlftePuntiFiduciali<br/><br/></summary>
		public string RifCartogParticella
		{
			get { return _RifCartogParticella; }
			set	
			{
				bool changed = _RifCartogParticella != value;
				SetRifCartogParticellaWithoutStatusChange(value);
				this.SetModifiedIfPropertyChanged(changed, Properties.RifCartogParticella.ToString());
			}
		}
		
		public virtual void SetRifCartogParticellaWithoutStatusChange(string _RifCartogParticella)
		{
			this._RifCartogParticella = _RifCartogParticella;
		}

		/// <summary> The RifCatFoglioMappa property of the Entity SlftePuntiFiduciali<br/><br/></summary>
		public string RifCatFoglioMappa
		{
			get { return _RifCatFoglioMappa; }
			set	
			{
				bool changed = _RifCatFoglioMappa != value;
				SetRifCatFoglioMappaWithoutStatusChange(value);
				this.SetModifiedIfPropertyChanged(changed, Properties.RifCatFoglioMappa.ToString());
			}
		}
		
		public virtual void SetRifCatFoglioMappaWithoutStatusChange(string _RifCatFoglioMappa)
		{
			this._RifCatFoglioMappa = _RifCatFoglioMappa;
		}

		/// <summary> The RiferimentoIta1 property of the Entity SlftePuntiFiduciali<br/><br/></summary>
		public string RiferimentoIta1
		{
			get { return _RiferimentoIta1; }
			set	
			{
				// The four numbered reference fields on each side are independent values, each
				// with its own hook, its own snapshot twin and its own reported name.
				bool changed = _RiferimentoIta1 != value;
				SetRiferimentoIta1WithoutStatusChange(value);
				this.SetModifiedIfPropertyChanged(changed, Properties.RiferimentoIta1.ToString());
			}
		}
		
		public virtual void SetRiferimentoIta1WithoutStatusChange(string _RiferimentoIta1)
		{
			this._RiferimentoIta1 = _RiferimentoIta1;
		}

		/// <summary> The RiferimentoIta2 property of the Entity SlftePuntiFiduciali<br/><br/></summary>
		public string RiferimentoIta2
		{
			get { return _RiferimentoIta2; }
			set	
			{
				bool changed = _RiferimentoIta2 != value;
				SetRiferimentoIta2WithoutStatusChange(value);
				this.SetModifiedIfPropertyChanged(changed, Properties.RiferimentoIta2.ToString());
			}
		}
		
		public virtual void SetRiferimentoIta2WithoutStatusChange(string _RiferimentoIta2)
		{
			this._RiferimentoIta2 = _RiferimentoIta2;
		}

		/// <summary> The RiferimentoIta3 property of the Entity SlftePuntiFiduciali<br/><br/></summary>
		public string RiferimentoIta3
		{
			get { return _RiferimentoIta3; }
			set	
			{
				bool changed = _RiferimentoIta3 != value;
				SetRiferimentoIta3WithoutStatusChange(value);
				this.SetModifiedIfPropertyChanged(changed, Properties.RiferimentoIta3.ToString());
			}
		}
		
		public virtual void SetRiferimentoIta3WithoutStatusChange(string _RiferimentoIta3)
		{
			this._RiferimentoIta3 = _RiferimentoIta3;
		}

		/// <summary> The RiferimentoIta4 property of the Entity SlftePuntiFiduciali<br/><br/></summary>
		public string RiferimentoIta4
		{
			get { return _RiferimentoIta4; }
			set	
			{
				bool changed = _RiferimentoIta4 != value;
				SetRiferimentoIta4WithoutStatusChange(value);
				this.SetModifiedIfPropertyChanged(changed, Properties.RiferimentoIta4.ToString());
			}
		}
		
		public virtual void SetRiferimentoIta4WithoutStatusChange(string _RiferimentoIta4)
		{
			this._RiferimentoIta4 = _RiferimentoIta4;
		}

		/// <summary> The RiferimentoTed1 property of the Entity SlftePuntiFiduciali<br/><br/></summary>
		public string RiferimentoTed1
		{
			get { return _RiferimentoTed1; }
			set	
			{
				bool changed = _RiferimentoTed1 != value;
				SetRiferimentoTed1WithoutStatusChange(value);
				this.SetModifiedIfPropertyChanged(changed, Properties.RiferimentoTed1.ToString());
			}
		}
		
		public virtual void SetRiferimentoTed1WithoutStatusChange(string _RiferimentoTed1)
		{
			this._RiferimentoTed1 = _RiferimentoTed1;
		}

		/// <summary> The RiferimentoTed2 property of the Entity SlftePuntiFiduciali<br/><br/></summary>
		public string RiferimentoTed2
		{
			get { return _RiferimentoTed2; }
			set	
			{
				bool changed = _RiferimentoTed2 != value;
				SetRiferimentoTed2WithoutStatusChange(value);
				this.SetModifiedIfPropertyChanged(changed, Properties.RiferimentoTed2.ToString());
			}
		}
		
		public virtual void SetRiferimentoTed2WithoutStatusChange(string _RiferimentoTed2)
		{
			this._RiferimentoTed2 = _RiferimentoTed2;
		}

		/// <summary> The RiferimentoTed3 property of the Entity SlftePuntiFiduciali<br/><br/></summary>
		public string RiferimentoTed3
		{
			get { return _RiferimentoTed3; }
			set	
			{
				bool changed = _RiferimentoTed3 != value;
				SetRiferimentoTed3WithoutStatusChange(value);
				this.SetModifiedIfPropertyChanged(changed, Properties.RiferimentoTed3.ToString());
			}
		}
		
		public virtual void SetRiferimentoTed3WithoutStatusChange(string _RiferimentoTed3)
		{
			this._RiferimentoTed3 = _RiferimentoTed3;
		}

		/// <summary> The RiferimentoTed4 property of the Entity SlftePuntiFiduciali<br/><br/></summary>
		public string RiferimentoTed4
		{
			get { return _RiferimentoTed4; }
			set	
			{
				// The last setter uses the same order as every other: compare, store through the
				// hook, then report.
				bool changed = _RiferimentoTed4 != value;
				SetRiferimentoTed4WithoutStatusChange(value);
				this.SetModifiedIfPropertyChanged(changed, Properties.RiferimentoTed4.ToString());
			}
		}
		
		/// <summary>
		/// Like every hook here, this one only assigns. An override can add work without changing
		/// how the public setter decides whether to report a change.
		/// </summary>
		public virtual void SetRiferimentoTed4WithoutStatusChange(string _RiferimentoTed4)
		{
			this._RiferimentoTed4 = _RiferimentoTed4;
		}
		#endregion
		
		#region Custom Methods
		/// <summary>
		/// Builds three labelled lines from NomeIta, CodCc and Numero only. The other fields do not
		/// appear. For NomeIta "X", CodCc "Y" and Numero 12 it yields "Nome_IT:X", "Cod_CC: Y" and
		/// "Numero: 12", each followed by Environment.NewLine.
		/// </summary>
		public override string ToString ()
		{
			StringBuilder sb = new StringBuilder();		
		
			sb.Append("Nome_IT:");
			// StringBuilder.AppendLine with a null string appends only the line terminator, so a
			// null NomeIta gives the line "Nome_IT:" and no exception.
			sb.AppendLine(NomeIta);
			sb.Append("Cod_CC: ");
			sb.AppendLine(CodCc);
			sb.Append("Numero: ");
			// Decimal.ToString with no arguments uses the current culture, so the separator in a
			// fractional Numero, such as 12.5, depends on the thread's culture.
			sb.AppendLine(Numero.ToString());
			return sb.ToString();
		}
		#endregion

		#region Property Names
		/// <summary>
		/// Holds one constant per property, each equal to that property's own name. The setters
		/// read these constants to name the property they report, so code can use them instead of
		/// literal strings.
		/// </summary>
		public static class Properties
		{
			public const string AnnoDefPunto = "AnnoDefPunto";
			public const string Attendibilita = "Attendibilita";
			public const string CodCc = "CodCc";
			public const string CoordE = "CoordE";
			public const string CoordN = "CoordN";
			public const string DataUltimaRicog = "DataUltimaRicog";
			public const string DescAccessoItaSd = "DescAccessoItaSd";
			public const string DescAccessoTedSd = "DescAccessoTedSd";
			public const string DescPerAttendibilita = "DescPerAttendibilita";
			public const string DescrMonograficaIta = "DescrMonograficaIta";
			public const string DescrMonograficaTed = "DescrMonograficaTed";
			public const string DescTedPerAttendibilita = "DescTedPerAttendibilita";
			public const string FlagCtp = "FlagCtp";
			public const string FlagFoto1 = "FlagFoto1";
			public const string FlagFoto2 = "FlagFoto2";
			public const string FlagSchizzo = "FlagSchizzo";
			public const string FlagVett = "FlagVett";
			public const string LocalitaIta = "LocalitaIta";
			public const string LocalitaTed = "LocalitaTed";
			public const string NomeIta = "NomeIta";
			public const string NomeTed = "NomeTed";
			/// <summary>
			/// This constant matches the Numero property, which the setter at the Numero property
			/// reports on every change.
			/// </summary>
			public const string Numero = "Numero";
			public const string PianoDiParagoneIta = "PianoDiParagoneIta";
			public const string PianoDiParagoneTed = "PianoDiParagoneTed";
			public const string QuotaPf = "QuotaPf";
			public const string RifCarNazionali = "RifCarNazionali";
			public const string RifCartogCartaTecnica = "RifCartogCartaTecnica";
			public const string RifCartogParticella = "RifCartogParticella";
			public const string RifCatFoglioMappa = "RifCatFoglioMappa";
			public const string RiferimentoIta1 = "RiferimentoIta1";
			public const string RiferimentoIta2 = "RiferimentoIta2";
			public const string RiferimentoIta3 = "RiferimentoIta3";
			public const string RiferimentoIta4 = "RiferimentoIta4";
			public const string RiferimentoTed1 = "RiferimentoTed1";
			public const string RiferimentoTed2 = "RiferimentoTed2";
			public const string RiferimentoTed3 = "RiferimentoTed3";
			/// <summary>
			/// The last constant closes the set of 37, one for each public value property in the
			/// class.
			/// </summary>
			public const string RiferimentoTed4 = "RiferimentoTed4";
		}
		#endregion

	}
}
#pragma warning restore 1591
