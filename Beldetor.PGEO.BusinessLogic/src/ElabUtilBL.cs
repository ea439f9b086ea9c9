/*
 * Helps turn elaboration output into text and sort libretto rows by kind. GetProcessedResults
 * folds the errors of an Elaborazione into one message and reports the worst level seen through
 * its ref argument. aggiungiPuntoBattuto records the point names a row refers to in a dictionary
 * the caller owns. The isRiga helpers compare a row's runtime Type against fixed lists, so only
 * the listed types match, while isRigaDaUtilizzare uses is-checks, which also accept derived
 * types.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Diagnostics;

using IT.JALNORIA.Libretto.ELAB;
using IT.JALNORIA.Libretto.DAT;

using Beldetor.Base.BusinessLogic.Rules;
using Beldetor.PGEO.BusinessLogic;
using Beldetor.PGEO.BusinessLogic.Properties;

using IT.JALNORIA.ResourceManager;

namespace Beldetor.PGEO.BusinessLogic
{
    class ElabUtilBL
    {
        /// <summary>
        /// errorLevel is only ever lowered. EventLogEntryType has Error = 1, Warning = 2 and
        /// Information = 4, so a smaller value is a worse level, and the caller's starting value
        /// acts as the ceiling.
        /// </summary>
        public static string GetProcessedResults(Elaborazione librettoOut, ref EventLogEntryType errorLevel)
        {
            if (librettoOut != null)
            {
                // In questo StringBuilder verranno elencati i risultati dell'elaborazione da mostrare all'utente
                StringBuilder buffer = new StringBuilder();
                if (librettoOut.Errori.Count > 0)
                {
                    foreach (ErroreElaborazione errElab in librettoOut.Errori)
                    {
                        // Starting from Information (4), a Warning (2) and then an Error (1) leave
                        // errorLevel at Error, and a later Information does not raise it again.
                        if (errorLevel > errElab.LivelloErrore)
                            errorLevel = errElab.LivelloErrore;

                        // ATTENZIONE! ORA CHE STO UTILIZZANDO I RESOURCE DI ELAB PER I MESSAGGI DA VISUALIZZARE
                        //             HO NECESSITA DI TRANSCODIFICARE LA SEVERITA DELL'ERRORE
                        if (errElab.LivelloErrore == EventLogEntryType.Information)
                        {
                            buffer.AppendFormat("{0}\r\n", errElab.Errore);
                        }
                        else
                        {
                            // Levels other than Information get a prefix read from the resource
                            // manager under the enum's name, such as "Warning" or "Error",
                            // followed by the message.
                            buffer.AppendFormat("{0} - {1}\r\n",
                                  IT.JALNORIA.ResourceManager.ResourceManager.GetString(errElab.LivelloErrore.ToString())
                                , errElab.Errore);
                        }
                    }
                }
                // Error lines come first, each ending in CRLF, followed by the Esito texts joined
                // by CRLF with no trailing break.
                return buffer.ToString() + string.Join("\r\n", librettoOut.Testi.Esito.ToArray());
            }
            else
            {
                // A missing result counts as an error and yields the generic ProcessingError text.
                errorLevel = EventLogEntryType.Error;
                return Properties.Resources.ProcessingError;
            }
        }

        /// <summary>
        /// Collects up to two point names from a row: the station of a Riga1, the point of a Riga2
        /// or Riga5, or the origin and orientation of a Riga4. Any other row type throws, so
        /// callers must filter first, as getNextLibretto does by leaving out Riga7 and Riga8.
        /// </summary>
        public static void aggiungiPuntoBattuto(RigaLibretto r, Libretto l, ref Dictionary<string, object> puntiBattutiInPrecedenza)
        {
            string[] punto = new string[2];
            if (isRiga1(r.GetType()))
            {
                punto[0] = ((Riga1)r).NomeStazione;
                punto[1] = null;
            }
            else if (isRiga2(r.GetType()))
            {
                punto[0] = ((Riga2)r).IdentificativoPunto;
                punto[1] = null;
            }
            else if (isRiga4(r.GetType()))
            {
                punto[0] = ((Riga4)r).IdentificativoOrigine;
                punto[1] = ((Riga4)r).IdentificativoOrientamento;
            }
            else if (isRiga5(r.GetType()))
            {
                punto[0] = ((Riga5)r).NomePunto;
                punto[1] = null;
            }
            else
            {
                throw new Exception("aggiungiPuntoBattuto: tipo riga non ammesso");
            }

            // Null names are skipped and an existing key keeps its first value, so a repeated
            // point never overwrites the Libretto stored for it; l may be null.
            if (punto[0] != null)
            {
                if (!puntiBattutiInPrecedenza.ContainsKey(punto[0]))
                    puntiBattutiInPrecedenza.Add(punto[0], l);
            }
            if (punto[1] != null)
            {
                if (!puntiBattutiInPrecedenza.ContainsKey(punto[1]))
                    puntiBattutiInPrecedenza.Add(punto[1], l);
            }
        }

        /// <summary>
        /// Only Riga1, Riga2, Riga4, Riga5 and Riga7, or types derived from them, pass.
        /// </summary>
        public static bool isRigaDaUtilizzare(RigaLibretto r)
        {
            if (r is Riga1 || r is Riga2 || r is Riga4 || r is Riga5 || r is Riga7)
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Uses exact Type equality, so a Riga1 subclass not named here returns false even though
        /// isRigaDaUtilizzare accepts it.
        /// </summary>
        public static bool isRiga1(Type t)
        {
            if (t == typeof(Riga1) || t == typeof(Riga1_Celerimetrica) || t == typeof(Riga1_GPS))
            {
                return true;
            }
            return false;
        }
        public static bool isRiga2(Type t)
        {
            if (t == typeof(Riga2) || t == typeof(Riga2_Celerimetrica) || t == typeof(Riga2_Celerimetrica_A) || t == typeof(Riga2_Celerimetrica_B) || t == typeof(Riga2_Celerimetrica_C) || t == typeof(Riga2_GPS))
            {
                return true;
            }
            return false;
        }
        public static bool isRiga3(Type t)
        {
            if (t == typeof(Riga3))
            {
                return true;
            }
            return false;
        }
        public static bool isRiga4(Type t)
        {
            if (t == typeof(Riga4))
            {
                return true;
            }
            return false;
        }
        public static bool isRiga5(Type t)
        {
            if (t == typeof(Riga5))
            {
                return true;
            }
            return false;
        }
        public static bool isRiga7(Type t)
        {
            if (t == typeof(Riga7) || t == typeof(Riga7_Contorno) || t == typeof(Riga7_PuntoIsolato))
            {
                return true;
            }
            return false;
        }
        public static bool isRiga8(Type t)
        {
            if (t == typeof(Riga8) || t == typeof(Riga8_PuntoFiduciale) || t == typeof(Riga8_PuntoNoto))
            {
                return true;
            }
            return false;
        }

    }
}
