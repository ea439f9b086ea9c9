/*
 * Saves, loads, removes and locks booklets by pairing a database entity with a binary record under
 * the same id. The entity is found by presentation protocol number, presentation year and office,
 * and the binary record holds the serialized DAT plus optional APR data. SaveBooklet validates the
 * DAT, finds or creates the entity, maps DAT fields onto it and persists it, and only then writes
 * the binary and maps database values back into the DAT. LoadBooklet goes the other way: it reads
 * the entity and binary, enforces another user's lock, deserializes the DAT, then sets or clears
 * the lock. Lock state lives in the entity's Locked and UtenteModifica fields, which the load,
 * save, unlock and check methods all share.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using IT.JALNORIA.ResourceManager;
using Microsoft.Practices.EnterpriseLibrary.Logging;
using Beldetor.Base.BusinessLogic;
using Beldetor.Base.BusinessLogic.Rules;
using Beldetor.Base.Entities;
using Beldetor.PGEO.BusinessLogic.Rules;
using Beldetor.PGEO.BusinessLogicInterface;
using Beldetor.PGEO.Common.Exceptions;
using Beldetor.PGEO.Common.Helpers;
using Beldetor.PGEO.Entities;
using Beldetor.PGEO.DataAccessInterface;
using System.Diagnostics;
using IT.JALNORIA.Libretto.DAT;
using Libretto = IT.JALNORIA.Libretto.DAT.Libretto;


namespace Beldetor.PGEO.BusinessLogic
{
	#region LibrettoBL

	public partial class LibrettoBL : ILibrettoBL
	{
		/// <summary>
		/// Fills only the blank fields of copyTo from copyFrom and keeps any value copyTo already
		/// has. For example, an empty old identifier on copyTo with "12" on copyFrom becomes "12",
		/// while "7" stays "7". The class field is tested for null only.
		/// </summary>
		private static void CopyProperties(DatiParticelle copyFrom, DatiParticelle copyTo)
		{
			if (string.IsNullOrEmpty(copyTo.ParticellaStatoVecchioIdentificativo))
				copyTo.ParticellaStatoVecchioIdentificativo = copyFrom.ParticellaStatoVecchioIdentificativo;
			if (copyTo.ParticellaStatoVecchioClasse == null)
				copyTo.ParticellaStatoVecchioClasse = copyFrom.ParticellaStatoVecchioClasse;
			if (string.IsNullOrEmpty(copyTo.ParticellaStatoNuovoIdentificativo))
				copyTo.ParticellaStatoNuovoIdentificativo = copyFrom.ParticellaStatoNuovoIdentificativo;
		}

		/// <summary>
		/// Flags the parcel only when it is longer than one character and missing from the list.
		/// Empty and one-character parcels are never reported, and the match uses the list's exact
		/// string equality.
		/// </summary>
		private static void AddErrorIfParcelNotInList(ValidationError returnValue, List<string> parcelsProspetto, string parcel)
		{
			if (!string.IsNullOrEmpty(parcel) && parcel.Length > 1 && parcelsProspetto.Contains(parcel) == false)
				 returnValue.AddViolatedRule(new ParticellaInMovimentiSuperficeRule("Particella0NotInProspettoDellaDivisione",typeof(MovimentiSuperfici), new string[0], EntityStatusCondition.AlwaysError, Properties.Resources.ResourceManager, parcel));
		}


		/// <summary>
		/// Flattens errorsToAdd into returnValue: its own rules, then the rules of each nested
		/// error one level down. A null errorsToAdd adds nothing.
		/// </summary>
		private static void AddErrors(ValidationError returnValue, ValidationError errorsToAdd)
		{
			if (errorsToAdd != null){
				if (errorsToAdd.ViolatedRules != null) {
					foreach (IBusinessRule rule in errorsToAdd.ViolatedRules) {
						returnValue.AddViolatedRule(rule);
					}
				}
				if (errorsToAdd.NestedErrors != null) {
					foreach (ValidationError validationError in errorsToAdd.NestedErrors) {
						foreach (IBusinessRule rule in validationError.ViolatedRules) {
							returnValue.AddViolatedRule(rule);
						}
						
					}
				}
			}
		}

		#region public ValidationError RemoveLibretto(Libretto librettoDat)
		/// <summary>
		/// Looks the booklet up by protocol and presentation year within the current office. The
		/// binary is deleted before the entity, and the entity delete still runs when the binary
		/// delete reported errors, with both results merged.
		/// </summary>
		public ValidationError RemoveLibretto(Libretto librettoDat)
		{
			ValidationError returnValue = new ValidationError();
			Entities.Libretto libretto = this.GetExistingLibretto(librettoDat.DatiStatistici.ProtocolloPresentazione, Convert.ToInt16(librettoDat.DatiStatistici.DataPresentazione.Year));
			if (libretto == null) {
				returnValue.AddViolatedRule(new CustomBusinessRule("LibrettoNotExistentInDb",typeof(object), new string[0], EntityStatusCondition.AlwaysError, Properties.Resources.ResourceManager));
			} else {
				ValidationError valErrors = this.DeleteBinary(libretto.Id);
				AddErrors(returnValue, valErrors);
				valErrors = this.DeleteLibretto(libretto.Id);
				AddErrors(returnValue, valErrors);
			}
			return (returnValue);
		}
		#endregion

		#region public ValidationError RemoveLockFromLibretto(Libretto librettoDat)
		public ValidationError RemoveLockFromLibretto(Libretto librettoDat)
		{
			ValidationError returnValue = new ValidationError();
			// A null or key-less input returns this empty rule list instead of a null list.
			returnValue.ViolatedRules = new List<IBusinessRule>();
			if ((librettoDat != null) && (librettoDat.DatiStatistici != null))
			{
				Entities.Libretto libretto = this.GetExistingLibretto(librettoDat.DatiStatistici.ProtocolloPresentazione, Convert.ToInt16(librettoDat.DatiStatistici.DataPresentazione.Year));
				if (libretto == null) {
					 returnValue.AddViolatedRule(new CustomBusinessRule("LibrettoNotFoundToUnloock",typeof(Libretto), new string[1]{"Status"}, EntityStatusCondition.AlwaysError, Properties.Resources.ResourceManager));
				} else if (libretto.Locked) {
					libretto.Locked = false;
					// The out parameter replaces returnValue, so the caller gets the persist
					// result rather than the list created above.
					libretto = this.PersistLibretto(libretto, true, out returnValue);
				}
			}
			return (returnValue);
		}
		#endregion
		#region public bool CheckIfLibrettoLocked(Libretto librettoDat)
		/// <summary>
		/// Returns false for a null input, missing statistical data, or no matching entity in the
		/// current office.
		/// </summary>
		public bool CheckIfLibrettoLocked(Libretto librettoDat)
		{
			if ((librettoDat != null) && (librettoDat.DatiStatistici != null)) {
				Entities.Libretto libretto = this.GetExistingLibretto(librettoDat.DatiStatistici.ProtocolloPresentazione, Convert.ToInt16(librettoDat.DatiStatistici.DataPresentazione.Year));
				if (libretto == null) {
					return false;
				} else {
					return libretto.Locked;
				}
			}
			return false;
		}
		#endregion

		#region public List<ValidationError> SaveBooklet(Libretto librettoDat, bool force, bool lockLibretto = false)
		public List<ValidationError> SaveBooklet(Libretto librettoDat, bool force, bool lockLibretto = false)
		{
			Logger.Write("SaveBooklet() ");
			List<ValidationError> validationResult = this.ValidateLibrettoCustom(librettoDat);
			
			bool anyErrorFromValidation = false;
			// Stops at the first error-level rule; warnings alone never block saving.
			foreach (ValidationError verror in validationResult)
			{
				if (ValidationError.HasViolatedRules(verror, RuleType.Error))
				{
					anyErrorFromValidation = true;
					break;
				}
			}

			// With force set, the booklet is saved even when validation found errors.
			if (force || !anyErrorFromValidation)
			{
				Entities.Libretto libretto = null;
				// Without statistical data no lookup is made, so a new entity is always created.
				if (librettoDat.DatiStatistici != null)
					libretto = GetExistingLibretto(librettoDat.DatiStatistici.ProtocolloPresentazione, Convert.ToInt16(librettoDat.DatiStatistici.DataPresentazione.Year));

				bool newLibrettoCreated = false;
				if (libretto == null) {
					libretto = new Entities.Libretto();
					libretto.DatValido = true;
					newLibrettoCreated = true;
				}

                if (lockLibretto)
                {
                    // Locking records the current user as lock holder; unlocking below leaves
                    // UtenteModifica untouched.
                    libretto.Locked = true;
                    libretto.UtenteModifica = this.UserName;
                }
                else
                {
                    libretto.Locked = false;
                }
				MapLibretto(ref libretto, librettoDat, newLibrettoCreated);
				ValidationError valErrors;
				libretto = this.PersistLibretto(libretto, true, out valErrors);
				// Persist errors are appended to the same list the validation results are in.
				validationResult.Add(valErrors);

                // The binary is keyed by the entity id, so it is written only when the entity
                // persisted without errors.
                if (!ValidationError.HasViolatedRules(valErrors, RuleType.Error))
				{
					Trace.Assert(libretto != null, "Libretto is null, was not inserted!");
					this.PersistLibrettoBinary(libretto.Id, librettoDat, ref validationResult);
					// Copies state, database id and municipality back into the caller's DAT, so
					// later calls such as SetStateToValid can find the stored binary.
					this.MapLibrettoFromDb(ref librettoDat, libretto);
				}
			}
			
			// Logs every entry, including validation results when nothing was saved.
			foreach (ValidationError validationError in validationResult)
			{
				StringUtils.LogViolatedRules("SaveBooklet", validationError, Properties.Resources.ResourceManager);
			}
			return (validationResult);
		}
		#endregion

		#region private void PersistLibrettoBinary(long librettoId, Libretto librettoDat, ref List<ValidationError> errors)
		/// <summary>
		/// Reuses the stored binary when there is one, so Out and Apr keep their old values unless
		/// replaced below. Apr is only overwritten when the DAT carries APR data.
		/// </summary>
		private void PersistLibrettoBinary(long librettoId, Libretto librettoDat, ref List<ValidationError> errors)
		{
			Binary binary = this.ReadBinaryById(librettoId);
			if (binary == null) {
				 binary = new Binary();
			}
			binary.Id = librettoId;

			binary.Dat = librettoDat.SerializeLibrettoAsByteArray();
			if (librettoDat.APRArcInfo != null) {
				 binary.Apr = librettoDat.APRArcInfo.SerializeAsByteArray();
			}
			if (librettoDat.IsRestored){
				binary.Out = null; //not coherent anymore
			}
			ValidationError valErrors;
			this.PersistBinary(binary, true, out valErrors);
			errors.Add(valErrors);
		}
		#endregion

		#region public Entities.Libretto GetExistingLibretto(int protocolloPresentazione, short anno, long uffiId)
		/// <summary>
		/// Protocol, year and office act as a unique key: more than one match throws, none returns
		/// null.
		/// </summary>
		public Entities.Libretto GetExistingLibretto(int protocolloPresentazione, short anno, long uffiId)
		{
			long count;
			IList<Entities.Libretto> finds = ReadLibrettiByFilter(null, anno, protocolloPresentazione, null, null, null, null, uffiId, null, null, null, false, false, false, null, null, null, out count);

			if (finds.Count > 1)
				throw new ApplicationException(string.Format("More Librettis with same Alternate Key found (protocollo, anno, ufficioId) = ({0},{1},{2})", protocolloPresentazione, anno, uffiId));

			if (finds.Count == 1)
				return finds[0];

			return null;
		}
		#endregion

		#region public Entities.Libretto GetExistingLibretto(int protocolloPresentazione, short anno)
		/// <summary>
		/// Uses the current user's office as the third key part.
		/// </summary>
		public Entities.Libretto GetExistingLibretto(int protocolloPresentazione, short anno)
		{
			return (this.GetExistingLibretto(protocolloPresentazione, anno, this.OfficeId));
		}
		#endregion

		/// <summary>
		/// A null office falls back to the current office.
		/// </summary>
		public Entities.Libretto GetExistingLibretto(int protocolloPresentazione, short anno, Nullable<long> ufficioId)
		{
			if (ufficioId == null)
			{
				ufficioId = this.OfficeId;
			}
			return (this.GetExistingLibretto(protocolloPresentazione, anno, (long)ufficioId));
		}

		#region private void MapLibrettoFromDb(ref Libretto librettoDAT, Entities.Libretto libretto)
		private void MapLibrettoFromDb(ref Libretto librettoDAT, Entities.Libretto libretto)
		{
			// The entity's numeric state is cast through int to the DAT state enum, and the
			// province is derived from the municipality rather than stored separately.
			librettoDAT.Stato = (enumStato)(int)libretto.StatId;
			librettoDAT.IdInDatabase = libretto.Id;
			librettoDAT.ComuId = libretto.ComuId;
			librettoDAT.ProvId = Entities.Province.GetProvinceIdByComuneId(libretto.ComuId);
		}
		#endregion

		#region MapLibretto(ref Entities.Libretto libretto, Libretto librettoDat, bool newLibrettoCreated)
		private void MapLibretto(ref Entities.Libretto libretto, Libretto librettoDat, bool newLibrettoCreated)
		{
			if (librettoDat.DatiStatistici != null)
			{
				// Key fields are only mapped when the DAT has statistical data, which leaves a new
				// entity's key empty.
				libretto.ProvId = librettoDat.DatiStatistici.Provincia;
				libretto.ComuId = librettoDat.DatiStatistici.CodiceComuneId;
				libretto.TecnicoCompilatore = librettoDat.DatiStatistici.TecnicoRedattore;
				libretto.NumeroIscrizione = librettoDat.DatiStatistici.NumeroIscrizione;
				libretto.ProtocolloAnno = Convert.ToInt16(librettoDat.DatiStatistici.DataPresentazione.Year);
				libretto.ProtocolloNumero = librettoDat.DatiStatistici.ProtocolloPresentazione;
			}

			// The language is overwritten with the current UI culture on every save.
			libretto.Lingua = Localization.GetCurrentUICultureTwoLetterISOLanguageName();
			// The office protocol is copied only while the entity has none, so the first stored
			// value is kept.
			if (libretto.ProtocolloUffAnno == null)
				libretto.ProtocolloUffAnno = librettoDat.ProtocolloUffAnno;
			if (libretto.ProtocolloUffNumero == null)
				libretto.ProtocolloUffNumero = librettoDat.ProtocolloUffNumero;
			
			// Insertion audit fields are set only for a newly created entity.
			if (newLibrettoCreated)
			{
				libretto.UtenteInserimento = this.UserName;
				libretto.DataInserimento = DateTime.Now;
				libretto.DataCreazione = DateTime.Now;
				libretto.Status = EntityStatus.Created;
			}

			libretto.StatId = ((long)(int)librettoDat.Stato);

			libretto.Attendibilita = librettoDat.Attendibilita;
			libretto.TecnicoUfficio = librettoDat.TecnicoUfficioValidatore;
			// The DAT's validation date is copied first, then replaced with the current time
			// whenever the state is Validato, so each save of a validated booklet moves that date.
			libretto.DataValidazione = librettoDat.DataValidazione;
			if (librettoDat.Stato == enumStato.Validato)
				libretto.DataValidazione = DateTime.Now;
			// The suspension date is likewise reset to now on every save in the Sospeso state.
			if (librettoDat.Stato == enumStato.Sospeso)
				libretto.DataSospensione = DateTime.Now;
		}
		#endregion

		#region private void SetFieldsInLibrettoBeforePersist(Entities.Libretto libretto)
		/// <summary>
		/// Stamps modification time, user and office. The office set here is the one
		/// GetExistingLibretto filters on.
		/// </summary>
		private void SetFieldsInLibrettoBeforePersist(Entities.Libretto libretto)
		{
			libretto.DataModifica = DateTime.Now;
			libretto.UtenteModifica = this.UserName;
			libretto.UffiId = this.OfficeId;
		}
		#endregion

		/// <summary>
		/// Requires a valid DAT by default.
		/// </summary>
		public Libretto LoadBooklet(long idOfLibrettoEntity, bool lockLibretto)
		{
			return LoadBooklet(idOfLibrettoEntity, lockLibretto, true);
		}

		/// <summary>
		/// Returns null when the entity, its binary or the binary's DAT bytes are missing, logging
		/// each case. Otherwise it returns the deserialized DAT with the database fields mapped
		/// onto it.
		/// </summary>
		public Libretto LoadBooklet(long idOfLibrettoEntity, bool lockLibretto, bool mustBeValid)
		{
			Libretto librettoDAT = null;

			//Check if libretto is in library DB
			Entities.Libretto libretto = ReadLibrettoById(idOfLibrettoEntity);
			if (libretto == null)
			{
				Logger.Write("Libretto not found: idOfLibrettoEntity: " + idOfLibrettoEntity);
			}
			else
			{
				//If libretto is locked, and is not the current user, then we throw an exception
				bool unlockAndReleaseImmediatelyLibretto = (IsCentralOracleDatabaseUsed() == false) && (lockLibretto == false);
				// Throws only when another user holds the lock and the immediate-release case does
				// not apply. Outside the central Oracle database, a plain read ignores and clears
				// a foreign lock.
				if (libretto.Locked && libretto.UtenteModifica != UserName && unlockAndReleaseImmediatelyLibretto == false)
				{
					Logger.Write("Libretto is locked: idOfLibrettoEntity: " + idOfLibrettoEntity);
					throw new LibrettoIsLockedException(libretto.UtenteModifica);
				}

				//Check if binary is in library DB
				Binary binary = ReadBinaryById(libretto.Id);
				if (binary == null)
				{
					Logger.Write("Binary not found: idOfLibrettoEntity: " + idOfLibrettoEntity);
				}
				else
				{
					if (binary.Dat == null)
					{
						Logger.Write("binary.Dat is empty: idOfLibrettoEntity: " + idOfLibrettoEntity);
					}
					else
					{
						// On the central database, a booklet marked not valid is rejected. The
						// exception carries the raw bytes decoded as UTF-8 text.
						if (mustBeValid && !libretto.DatValido && IsCentralOracleDatabaseUsed()){
							MemoryStream ms = new MemoryStream(binary.Dat);
							StreamReader sr = new StreamReader(ms, System.Text.Encoding.UTF8);
							Logger.Write("Libretto is marked as unparsable: idOfLibrettoEntity: " + idOfLibrettoEntity);
							LibrettoIsUnparsable librettoIsUnparsable = new LibrettoIsUnparsable();
							librettoIsUnparsable.LibrettoText= sr.ReadToEnd();
							sr.Close();
							ms.Close();
							throw (librettoIsUnparsable);
						}

						//Ok deserialize the libretto
						librettoDAT = new Libretto(binary.Dat); //Reading libretto binary as DAT
						// Office protocol, validator, reliability and validation date come from
						// the entity and override whatever the binary held.
						librettoDAT.ProtocolloUffAnno = libretto.ProtocolloUffAnno;
						librettoDAT.ProtocolloUffNumero = libretto.ProtocolloUffNumero;
						librettoDAT.TecnicoUfficioValidatore = libretto.TecnicoUfficio;
						librettoDAT.Attendibilita = libretto.Attendibilita;
						librettoDAT.DataValidazione = libretto.DataValidazione;
						//Map the remaining information from library DB entity
						MapLibrettoFromDb(ref librettoDAT, libretto);

						if (lockLibretto)
						{
							// The lock is persisted only when it was not already set. Persist
							// errors are logged and not thrown.
							if (!libretto.Locked)
							{
								libretto.Locked = true;
								libretto.UtenteModifica = UserName;
								ValidationError validationError;
								PersistLibretto(libretto, true, out validationError);
								if (validationError != null && validationError.ViolatedRules != null && validationError.ViolatedRules.Count > 0)
									StringUtils.LogViolatedRules("LoadBooklet set Locked: PersistLibretto", validationError, Properties.Resources.ResourceManager );
							}
						}
						else
						{
							// A non-locking read outside the central database releases the lock
							// and clears the lock holder.
							if (unlockAndReleaseImmediatelyLibretto)
							{
								libretto.Locked = false;
								libretto.UtenteModifica = String.Empty;
								ValidationError validationError;
								PersistLibretto(libretto, true, out validationError);
							}
						}
					}
				}
			}
			return (librettoDAT);
		}

		/// <summary>
		/// Instance and static members below delegate to the same DataTypeConverter checks, so
		/// callers without an instance get identical results.
		/// </summary>
		public bool ValidateFiducialPointString(string value)
		{
			return (DataTypeConverter.ValidateFiducialPointString(value));
		}

		public static bool ValidateFiducialPointStringStatic(string value)
		{
			return (DataTypeConverter.ValidateFiducialPointString(value));
		}

		public bool ValidateParticelleString(string value)
		{
			return (DataTypeConverter.ValidateParticelleString(value));
		}

		public static bool ValidateParticelleStringStatic(string value)
		{
			return (DataTypeConverter.ValidateParticelleString(value));
		}

		public bool ValidateSingleParticellaStringWithNewOnes(string value)
		{
			return (DataTypeConverter.ValidateSingleParticellaStringWithNewOnes(value));
		}

		public static bool ValidateSingleParticellaStringWithNewOnesStatic(string value)
		{
			return (DataTypeConverter.ValidateSingleParticellaStringWithNewOnes(value));
		}

		/// <summary>
		/// This single-parcel check has no instance counterpart.
		/// </summary>
		public static bool ValidateSingleParticellaStringStatic(string value)
		{
			return (DataTypeConverter.ValidateSingleParticellaString(value));
		}

		/// <summary>
		/// Marks the DAT as validated in memory only; a later SaveBooklet writes both the state and
		/// the rebuilt APR data.
		/// </summary>
		public ValidationError SetStateToValid(Libretto librettoDat)
		{
			librettoDat.Status = EntityStatus.Updated;
			librettoDat.Stato = enumStato.Validato;
            // The library resource manager is given the thread's current culture before the APR
            // data is built.
            IT.JALNORIA.ResourceManager.ResourceManager.Culture = System.Threading.Thread.CurrentThread.CurrentCulture;
            // Reads the binary by the DAT's database id, so APR data is rebuilt only for a booklet
            // already saved that has elaboration output.
            Binary binary = this.ReadBinaryById(librettoDat.IdInDatabase);
            if (binary != null && binary.Out != null)
            {
                IT.JALNORIA.Libretto.ELAB.Elaborazione deserializedElab = IT.JALNORIA.Libretto.ELAB.Elaborazione.deserializeELAB(binary.Out);
                IT.JALNORIA.Libretto.APR.ArcInfo arcInfo = new IT.JALNORIA.Libretto.APR.ArcInfo(librettoDat,deserializedElab);
				librettoDat.APRArcInfo = arcInfo;
            }
			// Always returns an empty error.
			return (new ValidationError());
		}

		/// <summary>
		/// Like the other state setters, it changes the DAT in memory only and always returns an
		/// empty error.
		/// </summary>
		public ValidationError SetStateToCancelled(Libretto librettoDat)
		{
			librettoDat.Status = EntityStatus.Updated;
			librettoDat.Stato = enumStato.Annullato;
			
			return (new ValidationError());
		}

		public ValidationError SetStateToInserted(Libretto librettoDat)
		{
			librettoDat.Status = EntityStatus.Updated;
			librettoDat.Stato = enumStato.Digitalizzato;
			return (new ValidationError());
		}

		public ValidationError SetStateToSuspended(Libretto librettoDat)
		{
			librettoDat.Status = EntityStatus.Updated;
			librettoDat.Stato = enumStato.Sospeso;
			return (new ValidationError());
		}


	}

	#endregion

}
