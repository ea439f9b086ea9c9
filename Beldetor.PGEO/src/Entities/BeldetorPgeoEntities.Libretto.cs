/*
 * Holds one Libretto record as an editable entity whose writes feed the base class's change
 * tracking. Each public setter compares the new value with its backing field, stores it through a
 * virtual hook and reports the result, with the matching Properties name, to
 * SetModifiedIfPropertyChanged. Merge copies every field from another Libretto and passes its
 * status and a changed flag to SetStatusWithPropertyChanged, unless PreserveChanges is set while
 * this entity is not Unchanged. BeginEdit, CancelEdit and EndEdit implement IEditableObject
 * through a second set of double-underscore fields that snapshot values and status; the other two
 * do nothing unless BeginEdit ran first.
 */
namespace Beldetor.PGEO.Entities
{
    using System;
    using System.ComponentModel;
    using System.Xml.Serialization;
    using System.Text;
    using Beldetor.Base.Entities;


    /// <summary>
    /// Serializable marks the type for binary serialization of its fields, which include the edit
    /// snapshot fields; XmlType sets the type name and namespace that XmlSerializer uses for this
    /// class.
    /// </summary>
    [Serializable]
    [XmlType(TypeName="Libretto", Namespace="http://www.Beldetor.example/PGEO/Entities")]
    public class Libretto : BaseEntity, IProvideId<Int64>, IProvideUntypedId, IMergeable<Libretto>, IMergeable, IEditableObject
    {
        /// <summary>
        /// True between BeginEdit and the matching EndEdit or CancelEdit; a second BeginEdit while
        /// it is set keeps the first snapshot.
        /// </summary>
        private bool _editing;
        /// <summary>
        /// Status captured by BeginEdit and written back by CancelEdit; only meaningful while
        /// _editing is true, since EndEdit does not reset it.
        /// </summary>
        private EntityStatus statusOnBeginEdit;
        /// <summary>
        /// The 27 data fields recur in the same order in the full constructor, CopyValues, the
        /// properties, the Properties constants, the snapshot fields and all three edit methods, so
        /// adding or removing one means touching each of those places. Non-nullable ones default to
        /// 0, false or DateTime.MinValue.
        /// </summary>
        private Nullable<Byte> _Attendibilita;
        private Int64 _CausId;
        private Int64 _ComuId;
        private Nullable<DateTime> _DataAnnullamento;
        private DateTime _DataCreazione;
        private DateTime _DataInserimento;
        private Nullable<DateTime> _DataModifica;
        private Nullable<DateTime> _DataSospensione;
        private Nullable<DateTime> _DataValidazione;
        private Int64 _Id;
        private String _Lingua;
        private Boolean _Locked;
        private Nullable<Double> _NumeroIscrizione;
        private Int16 _ProtocolloAnno;
        private Int32 _ProtocolloNumero;
        private Nullable<Int16> _ProtocolloUffAnno;
        private Nullable<Int32> _ProtocolloUffNumero;
        private String _ProvId;
        private Int64 _QualId;
        private Int64 _RecordVer;
        private Int64 _StatId;
        private String _TecnicoCompilatore;
        private String _TecnicoUfficio;
        private Nullable<Int64> _UffiId;
        private String _UtenteInserimento;
        private String _UtenteModifica;
        private Boolean _DatValido;
        
        #region ToString

        /// <summary>
        /// Builds a short summary from four fields only, each as label, value and line terminator,
        /// with ProvId printed under the label Province. A null TecnicoCompilatore or ProvId gives
        /// the label followed by an empty value, since AppendLine(null) appends just the
        /// terminator. Example: Id 42, TecnicoCompilatore null, ProvId "AB", ProtocolloAnno 15
        /// gives the lines "Id: 42", "TecnicoCompilatore: ", "Province: AB" and "ProtocolloAnno:
        /// 15".
        /// </summary>
        public override string ToString()
        {
            StringBuilder sb = new StringBuilder();

            sb.Append("Id: ");
            sb.AppendLine(Id.ToString());

            sb.Append("TecnicoCompilatore: ");
            sb.AppendLine(TecnicoCompilatore);

            sb.Append("Province: ");
            sb.AppendLine(ProvId);

            sb.Append("ProtocolloAnno: ");
            sb.AppendLine(ProtocolloAnno.ToString());

            return sb.ToString();
        }

        #endregion

        /// <summary>
        /// Creates an empty entity through base(true); every field keeps its default of 0, false,
        /// null or DateTime.MinValue, and the status is whatever the base constructor sets.
        /// </summary>
        public Libretto()
            : base(true)
        {
        }

        /// <summary>
        /// Rebuilds an entity from stored values through base(false). Each parameter shares its
        /// name with a field, hence the this. prefix on every assignment. Values go straight into
        /// the backing fields, so no setter, hook or SetModifiedIfPropertyChanged runs and no
        /// property is reported as changed.
        /// </summary>
        public Libretto(EntityStatus status, Nullable<Byte> _Attendibilita, Int64 _CausId, Int64 _ComuId, Nullable<DateTime> _DataAnnullamento, DateTime _DataCreazione, DateTime _DataInserimento, Nullable<DateTime> _DataModifica, Nullable<DateTime> _DataSospensione, Nullable<DateTime> _DataValidazione, Int64 _Id, String _Lingua, Boolean _Locked, Nullable<Double> _NumeroIscrizione, Int16 _ProtocolloAnno, Int32 _ProtocolloNumero, Nullable<Int16> _ProtocolloUffAnno, Nullable<Int32> _ProtocolloUffNumero, String _ProvId, Int64 _QualId, Int64 _RecordVer, Int64 _StatId, String _TecnicoCompilatore, String _TecnicoUfficio, Nullable<Int64> _UffiId, String _UtenteInserimento, String _UtenteModifica, Boolean _DatValido)
            : base(false)
        {
            // The given status goes into the inherited status field directly rather than through
            // the Status property.
            this.status = status;
            this._Attendibilita = _Attendibilita;
            this._CausId = _CausId;
            this._ComuId = _ComuId;
            this._DataAnnullamento = _DataAnnullamento;
            this._DataCreazione = _DataCreazione;
            this._DataInserimento = _DataInserimento;
            this._DataModifica = _DataModifica;
            this._DataSospensione = _DataSospensione;
            this._DataValidazione = _DataValidazione;
            this._Id = _Id;
            this._Lingua = _Lingua;
            this._Locked = _Locked;
            this._NumeroIscrizione = _NumeroIscrizione;
            this._ProtocolloAnno = _ProtocolloAnno;
            this._ProtocolloNumero = _ProtocolloNumero;
            this._ProtocolloUffAnno = _ProtocolloUffAnno;
            this._ProtocolloUffNumero = _ProtocolloUffNumero;
            this._ProvId = _ProvId;
            this._QualId = _QualId;
            this._RecordVer = _RecordVer;
            this._StatId = _StatId;
            this._TecnicoCompilatore = _TecnicoCompilatore;
            this._TecnicoUfficio = _TecnicoUfficio;
            this._UffiId = _UffiId;
            this._UtenteInserimento = _UtenteInserimento;
            this._UtenteModifica = _UtenteModifica;
            this._DatValido = _DatValido;
        }

        #region Implements IMergeable<Libretto>

        /// <summary>
        /// Entry point for untyped merges. A Libretto argument, subclass instances included, goes
        /// to the typed overload; anything else, null included, is handed to EntityHelper.Merge
        /// with this entity as the target.
        /// </summary>
        public virtual MergeResult Merge(object toMerge, MergeOption mergeOptions)
        {
            Libretto libretto = toMerge as Libretto;
            
            if (libretto != null)
            {
                return Merge(libretto, mergeOptions);
            }
            
            return EntityHelper.Merge((object)this, toMerge, mergeOptions);
        }

        /// <summary>
        /// Copies all 27 fields from source into the backing fields, bypassing the public setters
        /// and their virtual hooks, and returns true when at least one value differed. Each
        /// comparison runs before its assignment, so it sees the old value. Strings compare by
        /// ordinal content; lifted nullable operators treat two nulls as equal and null against a
        /// value as different; a NaN NumeroIscrizione on both sides still counts as different. A
        /// null source throws NullReferenceException at the first property read. Example: if only
        /// Lingua differs, "it" here and "en" in source, the result is true.
        /// </summary>
        protected virtual bool CopyValues(Libretto source)
        {
			bool propertyChanged = false;
			// Attendibilita
			if (_Attendibilita != source.Attendibilita) propertyChanged = true;
			_Attendibilita = source.Attendibilita;
			// CausId
			if (_CausId != source.CausId) propertyChanged = true;
			_CausId = source.CausId;
			// ComuId
			if (_ComuId != source.ComuId) propertyChanged = true;
			_ComuId = source.ComuId;
			// DataAnnullamento
			if (_DataAnnullamento != source.DataAnnullamento) propertyChanged = true;
			_DataAnnullamento = source.DataAnnullamento;
			// DataCreazione
			if (_DataCreazione != source.DataCreazione) propertyChanged = true;
			_DataCreazione = source.DataCreazione;
			// DataInserimento
			if (_DataInserimento != source.DataInserimento) propertyChanged = true;
			_DataInserimento = source.DataInserimento;
			// DataModifica
			if (_DataModifica != source.DataModifica) propertyChanged = true;
			_DataModifica = source.DataModifica;
			// DataSospensione
			if (_DataSospensione != source.DataSospensione) propertyChanged = true;
			_DataSospensione = source.DataSospensione;
			// DataValidazione
			if (_DataValidazione != source.DataValidazione) propertyChanged = true;
			_DataValidazione = source.DataValidazione;
			// Id
			if (_Id != source.Id) propertyChanged = true;
			// Id is copied like any other field, so merging a Libretto that carries another Id
			// gives this entity that Id.
			_Id = source.Id;
			// Lingua
			if (_Lingua != source.Lingua) propertyChanged = true;
			_Lingua = source.Lingua;
			// Locked
			if (_Locked != source.Locked) propertyChanged = true;
			_Locked = source.Locked;
			// NumeroIscrizione
			if (_NumeroIscrizione != source.NumeroIscrizione) propertyChanged = true;
			_NumeroIscrizione = source.NumeroIscrizione;
			// ProtocolloAnno
			if (_ProtocolloAnno != source.ProtocolloAnno) propertyChanged = true;
			_ProtocolloAnno = source.ProtocolloAnno;
			// ProtocolloNumero
			if (_ProtocolloNumero != source.ProtocolloNumero) propertyChanged = true;
			_ProtocolloNumero = source.ProtocolloNumero;
			// ProtocolloUffAnno
			if (_ProtocolloUffAnno != source.ProtocolloUffAnno) propertyChanged = true;
			_ProtocolloUffAnno = source.ProtocolloUffAnno;
			// ProtocolloUffNumero
			if (_ProtocolloUffNumero != source.ProtocolloUffNumero) propertyChanged = true;
			_ProtocolloUffNumero = source.ProtocolloUffNumero;
			// ProvId
			if (_ProvId != source.ProvId) propertyChanged = true;
			_ProvId = source.ProvId;
			// QualId
			if (_QualId != source.QualId) propertyChanged = true;
			_QualId = source.QualId;
			// RecordVer
			if (_RecordVer != source.RecordVer) propertyChanged = true;
			_RecordVer = source.RecordVer;
			// StatId
			if (_StatId != source.StatId) propertyChanged = true;
			_StatId = source.StatId;
			// TecnicoCompilatore
			if (_TecnicoCompilatore != source.TecnicoCompilatore) propertyChanged = true;
			_TecnicoCompilatore = source.TecnicoCompilatore;
			// TecnicoUfficio
			if (_TecnicoUfficio != source.TecnicoUfficio) propertyChanged = true;
			_TecnicoUfficio = source.TecnicoUfficio;
			// UffiId
			if (_UffiId != source.UffiId) propertyChanged = true;
			_UffiId = source.UffiId;
			// UtenteInserimento
			if (_UtenteInserimento != source.UtenteInserimento) propertyChanged = true;
			_UtenteInserimento = source.UtenteInserimento;
			// UtenteModifica
			if (_UtenteModifica != source.UtenteModifica) propertyChanged = true;
			_UtenteModifica = source.UtenteModifica;
			// DatValido
			if (_DatValido != source.DatValido) propertyChanged = true;
			_DatValido = source.DatValido;

            // True once any single field differed; later equal fields never clear it.
            return propertyChanged;
        }

        /// <summary>
        /// Typed merge that takes both values and status from toMerge. The PreserveChanges test is
        /// bitwise, so it also applies when PreserveChanges is combined with other MergeOption
        /// flags.
        /// </summary>
        public virtual MergeResult Merge(Libretto toMerge, MergeOption mergeOptions)
        {
            // If mode is PreserveChanges and status is anything but unchanged, abort
            if ((mergeOptions & MergeOption.PreserveChanges) > 0 && Status != EntityStatus.Unchanged)
            {
                // Nothing has been copied and Status is untouched, so the caller learns that local
                // changes were kept.
                return MergeResult.CurrentEntityChanged;
            }
            
            // Arguments evaluate left to right: toMerge.Status is read, then CopyValues overwrites
            // the fields, and the base receives the source status together with whether any value
            // really changed. A null toMerge throws NullReferenceException here, after the
            // PreserveChanges test.
            SetStatusWithPropertyChanged(toMerge.Status, CopyValues(toMerge), null);
            return MergeResult.Success;
        }
        #endregion

        #region Properties

        /// <summary>
        /// Every property below follows this pattern: the getter returns the backing field, and the
        /// setter compares, stores through the virtual SetXWithoutStatusChange hook, then reports
        /// the property name. Assigning an equal value still calls the hook but passes false to
        /// SetModifiedIfPropertyChanged.
        /// </summary>
        public Nullable<Byte> Attendibilita {
			get { 
				return _Attendibilita; 
			}
			set { 
				// Computed before the store, because afterwards the field would always equal value
				// and no change would ever be reported.
				bool changed = _Attendibilita != value;
				SetAttendibilitaWithoutStatusChange(value);			
				SetModifiedIfPropertyChanged(changed, Properties.Attendibilita.ToString());
            }
        }
		
		/// <summary>
		/// Virtual so a subclass can intercept each store made through the Attendibilita setter;
		/// this version only assigns the field and leaves status alone. The constructors,
		/// CopyValues and CancelEdit write the field directly and never reach this hook.
		/// </summary>
		public virtual void SetAttendibilitaWithoutStatusChange(Nullable<Byte> _Attendibilita) {
			this._Attendibilita = _Attendibilita;
		}
		
        public Int64 CausId {
			get { 
				return _CausId; 
			}
			set { 
				bool changed = _CausId != value;
				SetCausIdWithoutStatusChange(value);			
				SetModifiedIfPropertyChanged(changed, Properties.CausId.ToString());
            }
        }
        
		public virtual void SetCausIdWithoutStatusChange(Int64 _CausId) {
			this._CausId = _CausId;
		}
		
        public Int64 ComuId {
			get { 
				return _ComuId; 
			}
			set { 
				bool changed = _ComuId != value;
				SetComuIdWithoutStatusChange(value);			
				SetModifiedIfPropertyChanged(changed, Properties.ComuId.ToString());
            }
        }
        
		public virtual void SetComuIdWithoutStatusChange(Int64 _ComuId) {
			this._ComuId = _ComuId;
		}
		
        public Nullable<DateTime> DataAnnullamento {
			get { 
				return _DataAnnullamento; 
			}
			set { 
				bool changed = _DataAnnullamento != value;
				SetDataAnnullamentoWithoutStatusChange(value);			
				SetModifiedIfPropertyChanged(changed, Properties.DataAnnullamento.ToString());
            }
        }
		
		public virtual void SetDataAnnullamentoWithoutStatusChange(Nullable<DateTime> _DataAnnullamento) {
			this._DataAnnullamento = _DataAnnullamento;
		}
		
        public DateTime DataCreazione {
			get { 
				return _DataCreazione; 
			}
			set { 
				// DateTime equality compares ticks and ignores Kind, so two values with equal
				// ticks but different Kind count as unchanged.
				bool changed = _DataCreazione != value;
				SetDataCreazioneWithoutStatusChange(value);			
				SetModifiedIfPropertyChanged(changed, Properties.DataCreazione.ToString());
            }
        }
		
		public virtual void SetDataCreazioneWithoutStatusChange(DateTime _DataCreazione) {
			this._DataCreazione = _DataCreazione;
		}
		
        public DateTime DataInserimento {
			get { 
				return _DataInserimento; 
			}
			set { 
				bool changed = _DataInserimento != value;
				SetDataInserimentoWithoutStatusChange(value);			
				SetModifiedIfPropertyChanged(changed, Properties.DataInserimento.ToString());
            }
        }
		
		public virtual void SetDataInserimentoWithoutStatusChange(DateTime _DataInserimento) {
			this._DataInserimento = _DataInserimento;
		}
		
        public Nullable<DateTime> DataModifica {
			get { 
				return _DataModifica; 
			}
			set { 
				bool changed = _DataModifica != value;
				SetDataModificaWithoutStatusChange(value);			
				SetModifiedIfPropertyChanged(changed, Properties.DataModifica.ToString());
            }
        }
		
		public virtual void SetDataModificaWithoutStatusChange(Nullable<DateTime> _DataModifica) {
			this._DataModifica = _DataModifica;
		}
		
        public Nullable<DateTime> DataSospensione {
			get { 
				return _DataSospensione; 
			}
			set { 
				bool changed = _DataSospensione != value;
				SetDataSospensioneWithoutStatusChange(value);			
				SetModifiedIfPropertyChanged(changed, Properties.DataSospensione.ToString());
            }
        }
		
		public virtual void SetDataSospensioneWithoutStatusChange(Nullable<DateTime> _DataSospensione) {
			this._DataSospensione = _DataSospensione;
		}
		
        public Nullable<DateTime> DataValidazione {
			get { 
				return _DataValidazione; 
			}
			set { 
				bool changed = _DataValidazione != value;
				SetDataValidazioneWithoutStatusChange(value);			
				SetModifiedIfPropertyChanged(changed, Properties.DataValidazione.ToString());
            }
        }
		
		public virtual void SetDataValidazioneWithoutStatusChange(Nullable<DateTime> _DataValidazione) {
			this._DataValidazione = _DataValidazione;
		}
		
        /// <summary>
        /// Id is tracked like the other fields, so changing it marks the entity modified; both
        /// interface views of the id go through this setter.
        /// </summary>
        public Int64 Id {
			get { 
				return _Id; 
			}
			set { 
				bool changed = _Id != value;
				SetIdWithoutStatusChange(value);			
				SetModifiedIfPropertyChanged(changed, Properties.Id.ToString());
            }
        }
		
		public virtual void SetIdWithoutStatusChange(Int64 _Id) {
			this._Id = _Id;
		}
		
        public String Lingua {
			get { 
				return _Lingua; 
			}
			set { 
				// String inequality compares content ordinally and case-sensitively, so "IT"
				// replacing "it" counts as a change, while null replacing null does not.
				bool changed = _Lingua != value;
				SetLinguaWithoutStatusChange(value);			
				SetModifiedIfPropertyChanged(changed, Properties.Lingua.ToString());
            }
        }
		
		public virtual void SetLinguaWithoutStatusChange(String _Lingua) {
			this._Lingua = _Lingua;
		}
		
        public Boolean Locked {
			get { 
				return _Locked; 
			}
			set { 
				// Locked is stored and tracked like any other field; no setter in this class reads
				// it.
				bool changed = _Locked != value;
				SetLockedWithoutStatusChange(value);			
				SetModifiedIfPropertyChanged(changed, Properties.Locked.ToString());
            }
        }
		
		public virtual void SetLockedWithoutStatusChange(Boolean _Locked) {
			this._Locked = _Locked;
		}
		
        public Nullable<Double> NumeroIscrizione {
			get { 
				return _NumeroIscrizione; 
			}
			set { 
				// NaN compares unequal to itself, so assigning NaN while NaN is already stored
				// still reports a change.
				bool changed = _NumeroIscrizione != value;
				SetNumeroIscrizioneWithoutStatusChange(value);			
				SetModifiedIfPropertyChanged(changed, Properties.NumeroIscrizione.ToString());
            }
        }
		
		public virtual void SetNumeroIscrizioneWithoutStatusChange(Nullable<Double> _NumeroIscrizione) {
			this._NumeroIscrizione = _NumeroIscrizione;
		}
		
        public Int16 ProtocolloAnno {
			get { 
				return _ProtocolloAnno; 
			}
			set { 
				bool changed = _ProtocolloAnno != value;
				SetProtocolloAnnoWithoutStatusChange(value);			
				SetModifiedIfPropertyChanged(changed, Properties.ProtocolloAnno.ToString());
            }
        }
		
		public virtual void SetProtocolloAnnoWithoutStatusChange(Int16 _ProtocolloAnno) {
			this._ProtocolloAnno = _ProtocolloAnno;
		}
		
        public Int32 ProtocolloNumero {
			get { 
				return _ProtocolloNumero; 
			}
			set { 
				bool changed = _ProtocolloNumero != value;
				SetProtocolloNumeroWithoutStatusChange(value);			
				SetModifiedIfPropertyChanged(changed, Properties.ProtocolloNumero.ToString());
            }
        }
		
		public virtual void SetProtocolloNumeroWithoutStatusChange(Int32 _ProtocolloNumero) {
			this._ProtocolloNumero = _ProtocolloNumero;
		}
		
        public Nullable<Int16> ProtocolloUffAnno {
			get { 
				return _ProtocolloUffAnno; 
			}
			set { 
				bool changed = _ProtocolloUffAnno != value;
				SetProtocolloUffAnnoWithoutStatusChange(value);			
				SetModifiedIfPropertyChanged(changed, Properties.ProtocolloUffAnno.ToString());
            }
        }
		
		public virtual void SetProtocolloUffAnnoWithoutStatusChange(Nullable<Int16> _ProtocolloUffAnno) {
			this._ProtocolloUffAnno = _ProtocolloUffAnno;
		}
		
        public Nullable<Int32> ProtocolloUffNumero {
			get { 
				return _ProtocolloUffNumero; 
			}
			set { 
				bool changed = _ProtocolloUffNumero != value;
				SetProtocolloUffNumeroWithoutStatusChange(value);			
				SetModifiedIfPropertyChanged(changed, Properties.ProtocolloUffNumero.ToString());
            }
        }
		
		public virtual void SetProtocolloUffNumeroWithoutStatusChange(Nullable<Int32> _ProtocolloUffNumero) {
			this._ProtocolloUffNumero = _ProtocolloUffNumero;
		}
		
        public String ProvId {
			get { 
				return _ProvId; 
			}
			set { 
				bool changed = _ProvId != value;
				SetProvIdWithoutStatusChange(value);			
				SetModifiedIfPropertyChanged(changed, Properties.ProvId.ToString());
            }
        }
		
		public virtual void SetProvIdWithoutStatusChange(String _ProvId) {
			this._ProvId = _ProvId;
		}
		
        public Int64 QualId {
			get { 
				return _QualId; 
			}
			set { 
				bool changed = _QualId != value;
				SetQualIdWithoutStatusChange(value);			
				SetModifiedIfPropertyChanged(changed, Properties.QualId.ToString());
            }
        }
        
		public virtual void SetQualIdWithoutStatusChange(Int64 _QualId) {
			this._QualId = _QualId;
		}
		
        public Int64 RecordVer {
			get { 
				return _RecordVer; 
			}
			set { 
				bool changed = _RecordVer != value;
				SetRecordVerWithoutStatusChange(value);			
				SetModifiedIfPropertyChanged(changed, Properties.RecordVer.ToString());
            }
        }
		
		public virtual void SetRecordVerWithoutStatusChange(Int64 _RecordVer) {
			this._RecordVer = _RecordVer;
		}
		
        public Int64 StatId {
			get { 
				return _StatId; 
			}
			set { 
				bool changed = _StatId != value;
				SetStatIdWithoutStatusChange(value);			
				SetModifiedIfPropertyChanged(changed, Properties.StatId.ToString());
            }
        }
		
		public virtual void SetStatIdWithoutStatusChange(Int64 _StatId) {
			this._StatId = _StatId;
		}
		
        public String TecnicoCompilatore {
			get { 
				return _TecnicoCompilatore; 
			}
			set { 
				bool changed = _TecnicoCompilatore != value;
				SetTecnicoCompilatoreWithoutStatusChange(value);			
				SetModifiedIfPropertyChanged(changed, Properties.TecnicoCompilatore.ToString());
            }
        }
		
		public virtual void SetTecnicoCompilatoreWithoutStatusChange(String _TecnicoCompilatore) {
			this._TecnicoCompilatore = _TecnicoCompilatore;
		}
		
        public String TecnicoUfficio {
			get { 
				return _TecnicoUfficio; 
			}
			set { 
				bool changed = _TecnicoUfficio != value;
				SetTecnicoUfficioWithoutStatusChange(value);			
				SetModifiedIfPropertyChanged(changed, Properties.TecnicoUfficio.ToString());
            }
        }
		
		public virtual void SetTecnicoUfficioWithoutStatusChange(String _TecnicoUfficio) {
			this._TecnicoUfficio = _TecnicoUfficio;
		}
		
        public Nullable<Int64> UffiId {
			get { 
				return _UffiId; 
			}
			set { 
				bool changed = _UffiId != value;
				SetUffiIdWithoutStatusChange(value);			
				SetModifiedIfPropertyChanged(changed, Properties.UffiId.ToString());
            }
        }
		
		public virtual void SetUffiIdWithoutStatusChange(Nullable<Int64> _UffiId) {
			this._UffiId = _UffiId;
		}
		
        public String UtenteInserimento {
			get { 
				return _UtenteInserimento; 
			}
			set { 
				bool changed = _UtenteInserimento != value;
				SetUtenteInserimentoWithoutStatusChange(value);			
				SetModifiedIfPropertyChanged(changed, Properties.UtenteInserimento.ToString());
            }
        }
		
		public virtual void SetUtenteInserimentoWithoutStatusChange(String _UtenteInserimento) {
			this._UtenteInserimento = _UtenteInserimento;
		}
		
        public String UtenteModifica {
			get { 
				return _UtenteModifica; 
			}
			set { 
				bool changed = _UtenteModifica != value;
				SetUtenteModificaWithoutStatusChange(value);			
				SetModifiedIfPropertyChanged(changed, Properties.UtenteModifica.ToString());
            }
        }
		
		public virtual void SetUtenteModificaWithoutStatusChange(String _UtenteModifica) {
			this._UtenteModifica = _UtenteModifica;
		}
		
        public Boolean DatValido {
			get { 
				return _DatValido; 
			}
			set { 
				bool changed = _DatValido != value;
				SetDatValidoWithoutStatusChange(value);			
				SetModifiedIfPropertyChanged(changed, Properties.DatValido.ToString());
            }
        }
		
		public virtual void SetDatValidoWithoutStatusChange(Boolean _DatValido) {
			this._DatValido = _DatValido;
		}
		
        #endregion

        #region IProvideId<long> Members

        /// <summary>
        /// Explicit implementation for callers typed as IProvideId&lt;Int64&gt;; it forwards to the
        /// public Id property, so a write through the interface also marks the entity modified.
        /// </summary>
        Int64 IProvideId<Int64>.Id
        {
            get { return Id; }
            set { Id = value; }
        }
        
        #endregion

        #region IProvideUntypedId Members

        /// <summary>
        /// Exposes Id as object; reading boxes the Int64 value.
        /// </summary>
        public object UntypedId
        {
            get { return Id; }
            // Unboxing needs an exact boxed Int64: a boxed Int32 such as 5 throws
            // InvalidCastException, and null throws NullReferenceException. A successful write
            // passes through the Id setter and its change tracking.
            set { Id = (Int64)value; }
        }
        #endregion

        #region Properties metadata
        
        /// <summary>
        /// Constant property names passed to SetModifiedIfPropertyChanged; calling ToString on them
        /// returns the same string. Each value spells its property's name, so a renamed property
        /// needs its constant renamed too for the reported name to stay right.
        /// </summary>
        public static class Properties
        {
            public const string Attendibilita = "Attendibilita";
            public const string CausId = "CausId";
            public const string ComuId = "ComuId";
            public const string DataAnnullamento = "DataAnnullamento";
            public const string DataCreazione = "DataCreazione";
            public const string DataInserimento = "DataInserimento";
            public const string DataModifica = "DataModifica";
            public const string DataSospensione = "DataSospensione";
            public const string DataValidazione = "DataValidazione";
            public const string Id = "Id";
            public const string Lingua = "Lingua";
            public const string Locked = "Locked";
            public const string NumeroIscrizione = "NumeroIscrizione";
            public const string ProtocolloAnno = "ProtocolloAnno";
            public const string ProtocolloNumero = "ProtocolloNumero";
            public const string ProtocolloUffAnno = "ProtocolloUffAnno";
            public const string ProtocolloUffNumero = "ProtocolloUffNumero";
            public const string ProvId = "ProvId";
            public const string QualId = "QualId";
            public const string RecordVer = "RecordVer";
            public const string StatId = "StatId";
            public const string TecnicoCompilatore = "TecnicoCompilatore";
            public const string TecnicoUfficio = "TecnicoUfficio";
            public const string UffiId = "UffiId";
            public const string UtenteInserimento = "UtenteInserimento";
            public const string UtenteModifica = "UtenteModifica";
            public const string DatValido = "DatValido";
        }
        #endregion

        #region IEditableObject Members

        /// <summary>
        /// Snapshot taken by BeginEdit, one per data field with the same type. Outside an edit they
        /// hold defaults, because CancelEdit and EndEdit reset them, which also drops the
        /// snapshot's string references.
        /// </summary>
        private Nullable<byte> __Attendibilita;
        private Int64 __CausId;
        private Int64 __ComuId;
        private Nullable<DateTime> __DataAnnullamento;
        private DateTime __DataCreazione;
        private DateTime __DataInserimento;
        private Nullable<DateTime> __DataModifica;
        private Nullable<DateTime> __DataSospensione;
        private Nullable<DateTime> __DataValidazione;
        private Int64 __Id;
        private String __Lingua;
        private Boolean __Locked;
        private Nullable<Double> __NumeroIscrizione;
        private Int16 __ProtocolloAnno;
        private Int32 __ProtocolloNumero;
        private Nullable<Int16> __ProtocolloUffAnno;
        private Nullable<Int32> __ProtocolloUffNumero;
        private String __ProvId;
        private Int64 __QualId;
        private Int64 __RecordVer;
        private Int64 __StatId;
        private String __TecnicoCompilatore;
        private String __TecnicoUfficio;
        private Nullable<Int64> __UffiId;
        private String __UtenteInserimento;
        private String __UtenteModifica;
        private Boolean __DatValido;
		
        

        /// <summary>
        /// Starts an edit by copying the current status and every field value into the snapshot.
        /// Only the first call takes effect; nested calls keep the original snapshot until EndEdit
        /// or CancelEdit closes the edit.
        /// </summary>
        public void BeginEdit()
        {
            if (!_editing)
            {
				// Storing the full status lets CancelEdit restore a Modified flag that was already
				// set before the edit, while it masks that flag when comparing for StatusChanged.
				statusOnBeginEdit = Status;
				__Attendibilita = _Attendibilita;
				__CausId = _CausId;
				__ComuId = _ComuId;
				__DataAnnullamento = _DataAnnullamento;
				__DataCreazione = _DataCreazione;
				__DataInserimento = _DataInserimento;
				__DataModifica = _DataModifica;
				__DataSospensione = _DataSospensione;
				__DataValidazione = _DataValidazione;
				__Id = _Id;
				__Lingua = _Lingua;
				__Locked = _Locked;
				__NumeroIscrizione = _NumeroIscrizione;
				__ProtocolloAnno = _ProtocolloAnno;
				__ProtocolloNumero = _ProtocolloNumero;
				__ProtocolloUffAnno = _ProtocolloUffAnno;
				__ProtocolloUffNumero = _ProtocolloUffNumero;
				__ProvId = _ProvId;
				__QualId = _QualId;
				__RecordVer = _RecordVer;
				__StatId = _StatId;
				__TecnicoCompilatore = _TecnicoCompilatore;
				__TecnicoUfficio = _TecnicoUfficio;
				__UffiId = _UffiId;
				__UtenteInserimento = _UtenteInserimento;
				__UtenteModifica = _UtenteModifica;
				__DatValido = _DatValido;
				// Set last, once the snapshot is complete.
				_editing = true;
            }
        }
 
        /// <summary>
        /// Rolls back to the BeginEdit snapshot; without an open edit it does nothing.
        /// </summary>
        public void CancelEdit()
        {
            if (_editing)
            {
				// Must be computed before Status is restored below, while Status still shows the
				// edited state. Example: if the only difference from BeginEdit is a Modified flag
				// added by a setter, masking makes both sides equal, statusChanged is false and
				// RaiseStatusChanged is skipped.
				bool statusChanged = (Status & ~EntityStatus.Modified) != (statusOnBeginEdit & ~EntityStatus.Modified);
				// Fields are restored directly, so no hook runs and no property is reported
				// modified during the rollback.
				_Attendibilita = __Attendibilita;
				_CausId = __CausId;
				_ComuId = __ComuId;
				_DataAnnullamento = __DataAnnullamento;
				_DataCreazione = __DataCreazione;
				_DataInserimento = __DataInserimento;
				_DataModifica = __DataModifica;
				_DataSospensione = __DataSospensione;
				_DataValidazione = __DataValidazione;
				_Id = __Id;
				_Lingua = __Lingua;
				_Locked = __Locked;
				_NumeroIscrizione = __NumeroIscrizione;
				_ProtocolloAnno = __ProtocolloAnno;
				_ProtocolloNumero = __ProtocolloNumero;
				_ProtocolloUffAnno = __ProtocolloUffAnno;
				_ProtocolloUffNumero = __ProtocolloUffNumero;
				_ProvId = __ProvId;
				_QualId = __QualId;
				_RecordVer = __RecordVer;
				_StatId = __StatId;
				_TecnicoCompilatore = __TecnicoCompilatore;
				_TecnicoUfficio = __TecnicoUfficio;
				_UffiId = __UffiId;
				_UtenteInserimento = __UtenteInserimento;
				_UtenteModifica = __UtenteModifica;
				_DatValido = __DatValido;
				// Snapshot reset to defaults, the same as in EndEdit.
				__Attendibilita = null;
				__CausId = 0;
				__ComuId = 0;
				__DataAnnullamento = null;
				__DataCreazione = default(DateTime);
				__DataInserimento = default(DateTime);
				__DataModifica = null;
				__DataSospensione = null;
				__DataValidazione = null;
				__Id = 0;
				__Lingua = null;
				__Locked = false;
				__NumeroIscrizione = null;
				__ProtocolloAnno = 0;
				__ProtocolloNumero = 0;
				__ProtocolloUffAnno = null;
				__ProtocolloUffNumero = null;
				__ProvId = null;
				__QualId = 0;
				__RecordVer = 0;
				__StatId = 0;
				__TecnicoCompilatore = null;
				__TecnicoUfficio = null;
				__UffiId = null;
				__UtenteInserimento = null;
				__UtenteModifica = null;
				__DatValido = false;
                // Cleared before Status is written, so the entity is already out of edit mode when
                // the status is restored.
                _editing = false;
				// The restored status is exactly the status held before BeginEdit, including any
				// Modified flag that was already set.
				Status = statusOnBeginEdit;
				// Raised only when a status bit other than Modified differs between now and
				// BeginEdit.
				if (statusChanged) RaiseStatusChanged();
			}
        }
 
        /// <summary>
        /// Commits an edit: current values and status stay as they are and only the snapshot is
        /// discarded. Without an open edit it does nothing, and statusOnBeginEdit keeps its old
        /// value either way.
        /// </summary>
        public void EndEdit()
        {
            if (_editing)
            {
				// Snapshot reset to defaults so no value from the closed edit remains.
				__Attendibilita = null;
				__CausId = 0;
				__ComuId = 0;
				__DataAnnullamento = null;
				__DataCreazione = default(DateTime);
				__DataInserimento = default(DateTime);
				__DataModifica = null;
				__DataSospensione = null;
				__DataValidazione = null;
				__Id = 0;
				__Lingua = null;
				__Locked = false;
				__NumeroIscrizione = null;
				__ProtocolloAnno = 0;
				__ProtocolloNumero = 0;
				__ProtocolloUffAnno = null;
				__ProtocolloUffNumero = null;
				__ProvId = null;
				__QualId = 0;
				__RecordVer = 0;
				__StatId = 0;
				__TecnicoCompilatore = null;
				__TecnicoUfficio = null;
				__UffiId = null;
				__UtenteInserimento = null;
				__UtenteModifica = null;
				__DatValido = false;
                // After this a new BeginEdit takes a fresh snapshot.
                _editing = false;
            }
        }

        #endregion
    }
}
