/*
 * Part of the libretto business logic that validates entities, checks fiscal codes and stores or
 * loads processing results. Processing results (Elaborazione) are serialized into the Out field of
 * a Binary record whose Id equals the libretto's Id, so SaveProcessed and LoadProcessed meet on
 * that shared key. SaveProcessed first derives and persists the libretto's state from the result,
 * then writes the binary. GetBookletText and GetProcessedCoordinates render fixed-width text
 * reports, with EqualizeText padding each column. MS Access lock handling and per-entity
 * validation are handed to the data access layer and the business rule manager.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Text.RegularExpressions;
using System.Windows.Forms;
using System.Diagnostics;
using IT.JALNORIA.Elab;
using IT.JALNORIA.Libretto;
using IT.JALNORIA.Libretto.ELAB;
using IT.JALNORIA.Libretto.DAT;

using Microsoft.Practices.EnterpriseLibrary.Logging;

using Beldetor.Base.Agent;
using Beldetor.Base.BusinessLogic;
using Beldetor.Base.BusinessLogic.Rules;
using Beldetor.Base.BusinessLogic.Rules.Manager;

using Beldetor.PGEO.BusinessLogicInterface;
using Beldetor.PGEO.BusinessLogic.Properties;
using Beldetor.PGEO.Common.Helpers;
using Beldetor.PGEO.DataAccessInterface;
using Beldetor.PGEO.Entities;
using Beldetor.PGEO.Transversal;


namespace Beldetor.PGEO.BusinessLogic
{
    /// <summary>
    /// Business logic per i Libretto
    /// </summary>
    public partial class LibrettoBL : ILibrettoBL, IBusinessLogic
    {
        #region Lock MS Access Database Management

        /// <summary>
        /// Rimuove il lock sul database MS Access
        /// </summary>
        private void DeleteMsAccessDbLock()
        {
            // Hands the Access connection string and current UserName to the DAO, which owns the
            // lock logic; nothing is computed here.
            DaoAgent.Get<ILibrDAO>().DeleteMsAccessDbLock(ConnectionString.ConnectionMsAccess, UserName);
        }

        /// <summary>
        /// Verifica lo stato di lock del Database MS Access
        /// </summary>
        /// <returns></returns>
        public string CheckIfMsAccessDbLocked()
        {
            // The returned string comes straight from the DAO for the same connection and user, so
            // its meaning is defined there.
            return DaoAgent.Get<ILibrDAO>().CheckIfMsAccessDbLocked(ConnectionString.ConnectionMsAccess, UserName);
        }

        #endregion Lock MS Access Database Management

        #region Biz Check

        /// <summary>
        /// Returns true only when both regex checks pass. A null CodiceFiscale makes Regex.IsMatch
        /// throw rather than return false.
        /// </summary>
        private static bool CheckTaxNumber(Riga0 riga0, string regexTecnico)
        {
            // Effettua un controllo su stringa per validarla come un CF
            if (!Regex.IsMatch(riga0.CodiceFiscale,
                "^([A-Za-z]{6}[0-9LMNPQRSTUVlmnpqrstuv]{2}[A-Za-z][0-9LMNPQRSTUVlmnpqrstuv]{2}[A-Za-z][0-9LMNPQRSTUVlmnpqrstuv]{3}[A-Za-z])$"))
                return false;

            // Verifica se il CF è presente nell'elenco dei tecnici
            if (!Regex.IsMatch(riga0.CodiceFiscale.Substring(0, 6), regexTecnico))
                return false;

            // Reaching here means the code is exactly 16 characters, thanks to the anchors in the
            // first pattern, and its first six letters matched regexTecnico. That first check is
            // also what makes Substring(0, 6) safe.
            return true;
        }

        /// <summary>
        /// The check-character test is a separate method, so callers can apply it apart from the
        /// format and technician checks in CheckTaxNumber.
        /// </summary>
        private static bool CheckTaxNumberCRC(Riga0 riga0)
        {
            // il controllo sul CRC
            return (Beldetor.Base.BusinessLogic.Rules.FiscalCode.CheckCRC(riga0.CodiceFiscale));
        }

        /// <summary>
        /// Each Validate method below follows the same pattern: a null item throws
        /// ArgumentNullException, and anything else goes to BusinessRuleManager.ValidateObject with
        /// the caller's context and the flag true. The ValidationError returned is whatever the
        /// rule manager produces.
        /// </summary>
        public ValidationError ValidateAttendibilitaPF(AttendibilitaPF item, IList<string> context)
        {
            if (item == null)
                throw new ArgumentNullException("item");
            // The rules registered for the item's type decide the outcome. This method adds no
            // checks of its own beyond the null guard.
            return this.BusinessRuleManager.ValidateObject(item, context, true);
        }
        public ValidationError ValidateBinary(Binary item, IList<string> context)
        {
            if (item == null)
                throw new ArgumentNullException("item");
            return this.BusinessRuleManager.ValidateObject(item, context, true);
        }
        public ValidationError ValidateCausale(Causale item, IList<string> context)
        {
            if (item == null)
                throw new ArgumentNullException("item");
            return this.BusinessRuleManager.ValidateObject(item, context, true);
        }
        public ValidationError ValidateColture(Colture item, IList<string> context)
        {
            if (item == null)
                throw new ArgumentNullException("item");
            return this.BusinessRuleManager.ValidateObject(item, context, true);
        }
        public ValidationError ValidateComuneCatastale(ComuneCatastale item, IList<string> context)
        {
            if (item == null)
                throw new ArgumentNullException("item");
            return this.BusinessRuleManager.ValidateObject(item, context, true);
        }
        public ValidationError ValidateLibretto(Beldetor.PGEO.Entities.Libretto item, IList<string> context)
        {
            if (item == null)
                throw new ArgumentNullException("item");
            return this.BusinessRuleManager.ValidateObject(item, context, true);
        }
        public ValidationError ValidateProvince(Province item, IList<string> context)
        {
            if (item == null)
                throw new ArgumentNullException("item");
            return this.BusinessRuleManager.ValidateObject(item, context, true);
        }
        public ValidationError ValidatePuntoFiduciale(PuntoFiduciale item, IList<string> context)
        {
            if (item == null)
                throw new ArgumentNullException("item");
            return this.BusinessRuleManager.ValidateObject(item, context, true);
        }
        public ValidationError ValidateQualificaTecnica(QualificaTecnica item, IList<string> context)
        {
            if (item == null)
                throw new ArgumentNullException("item");
            return this.BusinessRuleManager.ValidateObject(item, context, true);
        }
        public ValidationError ValidateRedditoCatastale(RedditoCatastale item, IList<string> context)
        {
            if (item == null)
                throw new ArgumentNullException("item");
            return this.BusinessRuleManager.ValidateObject(item, context, true);
        }
        public ValidationError ValidateStatoLibretto(StatoLibretto item, IList<string> context)
        {
            if (item == null)
                throw new ArgumentNullException("item");
            return this.BusinessRuleManager.ValidateObject(item, context, true);
        }
        public ValidationError ValidateTipoLinea(TipoLinea item, IList<string> context)
        {
            if (item == null)
                throw new ArgumentNullException("item");
            return this.BusinessRuleManager.ValidateObject(item, context, true);
        }
        public ValidationError ValidateUfficio(Ufficio item, IList<string> context)
        {
            if (item == null)
                throw new ArgumentNullException("item");
            return this.BusinessRuleManager.ValidateObject(item, context, true);
        }
        public ValidationError ValidateUtenteUfficio(UtenteUfficio item, IList<string> context)
        {
            if (item == null)
                throw new ArgumentNullException("item");
            return this.BusinessRuleManager.ValidateObject(item, context, true);
        }

        /// <summary>
        /// Works as a rule predicate: it returns false only for a Riga0 flagged IsImport. A null
        /// item or any other type gives true, so the rule still applies to those.
        /// </summary>
        public bool ApplyRuleIfNotImport(Object item)
        {
            // The as cast yields null for both a null item and a non-Riga0 object, and both fall
            // to the else branch.
            Riga0 riga = item as Riga0;
            if (riga != null)
            {
                return !riga.IsImport;
            }
            else
                return true;
        }

        #endregion Biz Check

        #region Elaborato

        /// <summary>
        /// A thin pass-through; the restore of the fictitious points is done entirely by a new
        /// GPSElabPrepBL instance.
        /// </summary>
        public void RestorePFFittizi(IT.JALNORIA.Libretto.DAT.Libretto libretto, Elaborazione elaborato)
        {
            GPSElabPrepBL bl = new GPSElabPrepBL();
            bl.RestorePFFittizi(libretto, elaborato);
        }

        /// <summary>
        /// Restituisce un oggetto libretto sottoposto ad elaborazione
        /// </summary>
        /// <param name="librettoDat">Libretto originale</param>
        /// <param name="segnalazioni">Di elementi da segnalare relativi al Libretto</param>
        /// <returns>Libretto elaborato</returns>
        public IT.JALNORIA.Libretto.DAT.Libretto GetLibrettoElaborazione(IT.JALNORIA.Libretto.DAT.Libretto librettoDat, out List<IT.JALNORIA.Libretto.ELAB.ErroreElaborazione> segnalazioni)
        {
            // The result is a clone of the input, so the caller's librettoDat keeps its original
            // rows.
            IT.JALNORIA.Libretto.DAT.Libretto libretto;

            libretto = librettoDat.Clone();

            GPSElabPrepBL bl = new GPSElabPrepBL();
            // Only the rows are replaced with the prepared processing rows. Any issues found while
            // preparing them come back through segnalazioni.
            libretto.RigheLibretto = bl.GetRigheLibrettoElaborazione(librettoDat, out segnalazioni);
            libretto.SoloGPS = librettoDat.SoloGPS; // serve per controlli elaborazione
            // Both GPS flags are copied from the source onto the clone explicitly after the rows
            // are replaced.
            libretto.HasGPS = librettoDat.HasGPS;// serve per controlli elaborazione

            return libretto;
        }

        /// <summary>
        /// Restituisce l'Elaborazione per il libretto specificato
        /// </summary>
        /// <param name="protocolloPresentazione"></param>
        /// <param name="anno"></param>
        /// <returns></returns>
        public Elaborazione LoadProcessed(int protocolloPresentazione, short anno)
        {
            // Stays null when the libretto or its binary is missing or unreadable. Callers must
            // handle null, because failures are logged instead of thrown.
            Elaborazione elaborazione = null;
            Beldetor.PGEO.Entities.Libretto libretto = GetExistingLibretto(protocolloPresentazione, anno);
            if (libretto == null)
            {
                // The office id is logged because the lookup by protocol and year is made within
                // the current office.
                Logger.Write("Libretto not found: protocol: " + protocolloPresentazione.ToString() + " year: " + anno + " idOffice: " + OfficeId.ToString());
            }
            else
            {
                // The binary shares the libretto's Id, matching how SaveProcessed writes it.
                Binary binary = ReadBinaryById(libretto.Id);
                elaborazione = GetElabFromBinary(libretto.Id, binary);
            }

            return elaborazione;
        }

        /// <summary>
        /// Restituisce oggetto da elaborazione da libretto in elaborazione
        /// </summary>
        public Elaborazione GetElabFromBinary(long librettoId, Binary binary)
        {
            // Three failure paths all return null with their own log line: no binary, an empty
            // Out, or bytes that fail to deserialize.
            Elaborazione elaborazione = null;
            if (binary == null) {
                Logger.Write("Binary not found: idOfLibrettoEntity: " + librettoId.ToString());
            }
            else if (binary.Out == null) {
                Logger.Write("binary.Out is empty: idOfLibrettoEntity: " + librettoId.ToString());
            }
            else
            {
                try
                {
                    // Any exception from deserialization is caught and logged just below, so
                    // corrupt stored bytes never reach the caller as an exception.
                    elaborazione = Elaborazione.deserializeELAB(binary.Out);
                }
                catch (Exception)
                {
                    Logger.Write("binary.Out is not valid: idOfLibrettoEntity: " + librettoId.ToString());
                }
            }
            return elaborazione;
        }

        /// <summary>
        /// Salva l'Elaborazione per il libretto specificato
        /// </summary>
        /// <param name="protocolloPresentazione"></param>
        /// <param name="anno"></param>
        /// <param name="librettoOut"></param>
        public ValidationError SaveProcessed(int protocolloPresentazione, short anno, Elaborazione librettoOut)
        {
            Logger.Write("SaveProcessed() ");
            // Stays null when the libretto is not found. In that case nothing is saved and null is
            // returned.
            ValidationError validationError = null;
            Beldetor.PGEO.Entities.Libretto libretto = GetExistingLibretto(protocolloPresentazione, anno);
            if (libretto == null) {
                Logger.Write("Libretto not found: protocol: " + protocolloPresentazione.ToString() + " year: " + anno + " idOffice: " + OfficeId.ToString());
            }
            else {
                // Starts from the current state, so a result type not listed in the switch leaves
                // the state unchanged.
                enumStato enumState = (enumStato)libretto.StatId;
                // The mapping is NonElaborabile to InElaborazione, Corretto to Completato, and
                // Errori to Respinto.
                switch (librettoOut.TipoElaborazione) {
                    case IT.JALNORIA.Libretto.ELAB.RisultatoElaborazione.NonElaborabile:
                        enumState = enumStato.InElaborazione;
                        break;
                    case IT.JALNORIA.Libretto.ELAB.RisultatoElaborazione.Corretto:
                        enumState = enumStato.Completato;
                        break;
                    case IT.JALNORIA.Libretto.ELAB.RisultatoElaborazione.Errori:
                        enumState = enumStato.Respinto;
                        break;
                }
                libretto.StatId = (long)enumState;
                // The libretto is persisted before the binary. If its validation fails, the method
                // returns early and the previous binary content is left untouched.
                PersistLibretto(libretto, true, out validationError);
                if (validationError != null) {
                    StringUtils.LogViolatedRules("SaveProcessed", validationError, Resources.ResourceManager);
                    return validationError;
                }

                // Reuses the existing binary row when present; otherwise a new one is created with
                // the libretto's Id, keeping the one-to-one key with the libretto.
                Binary binary = ReadBinaryById(libretto.Id);
                if (binary == null) {
                    binary = new Binary();
                }
                binary.Id = libretto.Id;
                binary.Out = librettoOut.SerializeAsByteArray();
                PersistBinary(binary, true, out ValidationError binaryError);
                // validationError is null at this point after the early return above, so the
                // result is the binary's persist error, if any.
                validationError = validationError ?? binaryError;
            }

            // Also runs on the not-found path, where validationError is null.
            StringUtils.LogViolatedRules("SaveProcessed", validationError, Resources.ResourceManager);
            return validationError;
        }

        /// <summary>
        /// Restituisce il testo del Libretto originale
        /// </summary>
        /// <param name="libretto"></param>
        /// <returns></returns>
        public string GetBookletText(IT.JALNORIA.Libretto.DAT.Libretto libretto)
        {
            // The header line appears only when statistical data exist. The separator and blank
            // line are always written.
            StringBuilder sb = new StringBuilder();
            if (libretto.DatiStatistici != null)
            {
                sb.AppendLine(string.Format(Resources.ProcessingOriginalDataTitle,
                    libretto.DatiStatistici.DataPresentazioneProtocolloDisplayString));
            }
            sb.AppendLine("-----------------");
            sb.AppendLine("");

            // Each row contributes its own ToString text, one per line, in the order of
            // RigheLibretto.
            foreach (RigaLibretto riga in libretto.RigheLibretto)
            {
                sb.AppendLine(riga.ToString());
            }
            return sb.ToString();
        }

        /// <summary>
        /// Restituisce il testo dei risultati dell'elaborazione
        /// </summary>
        /// <param name="librettoOut"></param>
        /// <param name="errorLevel"></param>
        /// <returns></returns>
        public string GetProcessedResults(Elaborazione librettoOut, ref EventLogEntryType errorLevel)
        {
            // The text and the error-level update are both produced by ElabUtilBL. errorLevel is
            // passed by ref so that helper can change the caller's value.
            return ElabUtilBL.GetProcessedResults(librettoOut, ref errorLevel);
        }

        /// <summary>
        /// Restituisce il testo delle coordinate
        /// </summary>
        /// <param name="librettoOut"></param>
        /// <returns></returns>
        public string GetProcessedCoordinates(Elaborazione librettoOut)
        {
            StringBuilder sb = new StringBuilder();
            char filler = Convert.ToChar(" ");
            sb.AppendFormat(Resources.LibrettoNumeroAnno, librettoOut.Protocollo, librettoOut.Anno);
            sb.AppendLine("");

            // This is the fallback: if the time cannot be split, only the date is shown.
            string dataOraElaborazione = librettoOut.DataElaborazione;

            // Pads hour and minute to two digits; for example "9:5" becomes "09:05". A time with
            // no colon throws IndexOutOfRangeException on [1], and a null time throws
            // NullReferenceException. The empty catch swallows both, keeping the date-only
            // fallback.
            try
            {
                dataOraElaborazione = string.Format("{0} {1}:{2}", librettoOut.DataElaborazione,
                    librettoOut.OraElaborazione.Split(':')[0].PadLeft(2, '0'),
                    librettoOut.OraElaborazione.Split(':')[1].PadLeft(2, '0'));
            }
            catch
            {
            }

            sb.AppendFormat(Resources.ProcessingDate, dataOraElaborazione);
            sb.AppendLine("");
            // The extra reference-system line is added only for cartography code 'G'.
            if (librettoOut.Cartografia == 'G')
                sb.AppendLine(Resources.SistemaDiRiferimentoUTM);
            sb.AppendLine(Resources.ProcessingCoordinateTitle);
            sb.AppendLine("");

            //nom. punto | nord originale | sqm | est originale | sqm
            sb.AppendLine(EqualizeText("", '-', 74, HorizontalAlignment.Left));
            // Header widths are 20, 20, 8, 20 and 8 characters. The data rows below use the same
            // widths so the columns line up.
            sb.AppendFormat("{0}{1}{2}{3}{4}\r\n",
                EqualizeText(Resources.ProcessingCoordinateLabel1, filler, 20, HorizontalAlignment.Left),
                EqualizeText(Resources.ProcessingCoordinateLabel2, filler, 20, HorizontalAlignment.Center),
                EqualizeText(Resources.ProcessingCoordinateLabel3, filler, 8, HorizontalAlignment.Center),
                EqualizeText(Resources.ProcessingCoordinateLabel4, filler, 20, HorizontalAlignment.Center),
                EqualizeText(Resources.ProcessingCoordinateLabel5, filler, 8, HorizontalAlignment.Center)
                );

            // I dati di coordinate del libretto in elaborazione
            string format = "{0:+0.000;-0.000}";
            // The format has an explicit sign section: 12.3456 becomes "+12.346", -3.2 becomes
            // "-3.200", and zero uses the positive section, "+0.000". The decimal separator
            // follows the current culture.
            foreach (CoordinatePunto coordinate in librettoOut.CoordinatePunti)
            {
                // An sqm of exactly -1.0 is shown as the SqmFixed resource text instead of a
                // number.
                sb.AppendFormat("{0}{1}{2}{3}{4}\r\n",
                    EqualizeText(coordinate.NomePunto, filler, 20, HorizontalAlignment.Left),
                    EqualizeText(string.Format(format, coordinate.CoordinataNord), filler, 20, HorizontalAlignment.Right),
                    EqualizeText((coordinate.SqmCoordinataNord == -1.0D ? Resources.SqmFixed : coordinate.SqmCoordinataNord.ToString("0.000")), filler, 8, HorizontalAlignment.Right),
                    EqualizeText(string.Format(format, coordinate.CoordinataEst), filler, 20, HorizontalAlignment.Right),
                    EqualizeText((coordinate.SqmCoordinataEst == -1.0D ? Resources.SqmFixed : coordinate.SqmCoordinataEst.ToString("0.000")), filler, 8, HorizontalAlignment.Right)
                    );
            }

            sb.AppendLine("");

            // The distances table, with its title and header, is written only when there is at
            // least one point pair.
            if (librettoOut.CoppiePF.Count > 0)
            {
                sb.AppendLine(Resources.ProcessingDistancesTitle);
                sb.AppendLine(EqualizeText("", '-', 74, HorizontalAlignment.Left));

                sb.AppendFormat("{0}{1}{2}{3}{4}\r\n",
                    EqualizeText(Resources.ProcessingDistancesLabel1, filler, 34, HorizontalAlignment.Left),
                    EqualizeText(Resources.ProcessingDistancesLabel2, filler, 12, HorizontalAlignment.Center),
                    EqualizeText(Resources.ProcessingDistancesLabel3, filler, 12, HorizontalAlignment.Center),
                    EqualizeText(Resources.ProcessingDistancesLabel4, filler, 8, HorizontalAlignment.Center),
                    EqualizeText(Resources.ProcessingDistancesLabel5, filler, 8, HorizontalAlignment.Center)
                    );

                // Each pair is labelled "PF1 - PF2" in a 34-character column, followed by four
                // three-decimal values. Overlong labels are not cut, so they push the following
                // columns right.
                foreach (CoppiaPF coppia in librettoOut.CoppiePF)
                {
                    sb.AppendFormat("{0}{1}{2}{3}{4}\r\n",
                      EqualizeText(coppia.PF1 + " - " + coppia.PF2, filler, 34, HorizontalAlignment.Left),
                      EqualizeText(coppia.DistanzaDaTAF.ToString("0.000"), filler, 12, HorizontalAlignment.Right),
                      EqualizeText(coppia.DistanzaMisurata.ToString("0.000"), filler, 12, HorizontalAlignment.Right),
                      EqualizeText(coppia.Sqm.ToString("0.000"), filler, 8, HorizontalAlignment.Right),
                      EqualizeText(coppia.Differenza.ToString("0.000"), filler, 8, HorizontalAlignment.Right)
                      );
                }
            }

            // The GPS comparison table is emitted only when the processing texts hold comparison
            // rows.
            if (librettoOut.Testi.tRaffrontoCoordinateGPS.Count > 0)
            {
                sb.AppendLine("");
                sb.AppendLine(Resources.tRaffCoordinateHeader);
                // This group header puts two 30-wide captions over the 15 plus 15 north/east
                // column pairs of the GPS and processed values. The 14-wide blank cell sits above
                // the point-name column.
                sb.AppendFormat("{0}{1}{2}\r\n",
                    EqualizeText("", filler, 14, HorizontalAlignment.Left),
                    EqualizeText(Resources.tRaffCoordinateCalcoloGPS, filler, 30, HorizontalAlignment.Center),
                    EqualizeText(Resources.tRaffCoordinateRisElab, filler, 30, HorizontalAlignment.Center)
                    );
                sb.AppendFormat("{0}{1}{2}{3}{4}{5}\r\n",
                    EqualizeText(Resources.tRaffCoordinatePunto, filler, 14, HorizontalAlignment.Left),
                    EqualizeText(Resources.tRaffCoordinateNord, filler, 15, HorizontalAlignment.Center),
                    EqualizeText(Resources.tRaffCoordinateEst, filler, 15, HorizontalAlignment.Center),
                    EqualizeText(Resources.tRaffCoordinateNord, filler, 15, HorizontalAlignment.Center),
                    EqualizeText(Resources.tRaffCoordinateEst, filler, 15, HorizontalAlignment.Center),
                    EqualizeText(Resources.tRaffCoordinateScarto, filler, 8, HorizontalAlignment.Center)
                    );
                sb.AppendLine(EqualizeText("", '-', 90, HorizontalAlignment.Left));
                foreach (RaffrontoCoordinateGPS coordinate in librettoOut.Testi.tRaffrontoCoordinateGPS)
                {
                    // Each row prints the GPS and processed coordinates with the same signed
                    // format as above, then the sqm deviation with three decimals.
                    sb.AppendFormat("{0}{1}{2}{3}{4}{5}\r\n",
                        EqualizeText(coordinate.NomePunto, filler, 14, HorizontalAlignment.Left),
                        EqualizeText(string.Format(format, coordinate.NordGPS), filler, 15, HorizontalAlignment.Right),
                        EqualizeText(string.Format(format, coordinate.EstGPS), filler, 15, HorizontalAlignment.Right),
                        EqualizeText(string.Format(format, coordinate.NordELAB), filler, 15, HorizontalAlignment.Right),
                        EqualizeText(string.Format(format, coordinate.EstELAB), filler, 15, HorizontalAlignment.Right),
                        EqualizeText(coordinate.sqm.ToString("0.000"), filler, 8, HorizontalAlignment.Right)
                        );
                }
            }
            return sb.ToString();
        }

        /// <summary>
        /// Pads a value to a fixed width and never truncates it. A null value becomes empty, so a
        /// null name still yields a blank column of the full width.
        /// </summary>
        private string EqualizeText(string value, char filler, int length, HorizontalAlignment align)
        {
            if (value == null) value = string.Empty;

            // A value already at or over the width is returned as is. Long names therefore widen
            // the row instead of being cut.
            if (value.Length >= length)
                return value;

            switch (align)
            {
                case HorizontalAlignment.Center:
                    {
                        // The extra space is split in half with integer division, which already
                        // drops any remainder. For "ab" at width 7, shift is 5 and then 2, which
                        // gives "  ab", then "  ab  ", and finally "  ab   ".
                        int shift = (length - value.Length);
                        shift = (int)Math.Floor(Convert.ToDouble(shift / 2));
                        value = value.PadLeft(shift + value.Length, filler);
                        value = value.PadRight(shift + value.Length, filler);
                        // This final pad absorbs the odd leftover character, so centred text
                        // always ends exactly at the width, with the spare space on the right.
                        value = value.PadRight(length, filler);
                    }
                    break;
                case HorizontalAlignment.Left:
                    value = value.PadRight(length, filler);
                    break;
                case HorizontalAlignment.Right:
                    value = value.PadLeft(length, filler);
                    break;
                // Any alignment other than Center, Left or Right is treated as left alignment.
                default:
                    value = value.PadRight(length, filler);
                    break;
            }

            return value;
        }

        #endregion Elaborato
    }
}
