/*
 * Builds on first read, and then caches, fixed lists of enumStato values, one for each operation
 * on a libretto: export to DAT or PDF, delete, open, insert, validation, sending and suspension.
 * Callers test a state against the list for the operation they want. Each property checks its
 * backing field for null, fills it once and returns that same List instance on every later read. A
 * caller that adds or removes items therefore changes what every later caller sees. The DAT export
 * list has no list of its own: it is the very instance built by LibrettoAllStates.
 */
using System.Collections.Generic;
using IT.JALNORIA.Libretto.DAT;
using IT.JALNORIA.Libretto;

namespace IT.JALNORIA.Libretto.DAT
{
    public static class AllowedStates
    {
        //li creo e setto come static in modo da creare la lista solo una volta
        static List<enumStato> _LibrettoAllowedExportStatesDat;
        static List<enumStato> _LibrettoAllowedExportStatesPDF;

        static List<enumStato> _LibrettoAllowedDeleteStates;
        static List<enumStato> _LibrettoAllStates;
        static List<enumStato> _LibrettoStatesToOpen;
        static List<enumStato> _LibrettoAllowedToInsertStates;
        static List<enumStato> _LibrettoAllowedValidationStates;
        static List<enumStato> _LibrettoAllowedToSentStates;        
        static List<enumStato> _LibrettoAllowedToSuspendedStates;

        /// <summary>
        /// Assigns the LibrettoAllStates instance itself, not a copy, so both properties return one
        /// shared list of the seven states. Reading this property also builds that list if it is
        /// still null.
        /// </summary>
        public static List<enumStato> LibrettoAllowedExportStatesDat
        {
            get
            {
                if (_LibrettoAllowedExportStatesDat == null)
                {
                    _LibrettoAllowedExportStatesDat = LibrettoAllStates;
                }
                return _LibrettoAllowedExportStatesDat;
            }
        }


        /// <summary>
        /// Holds Elaborated and Dispensated. These are the same two states as
        /// LibrettoAllowedValidationStates, but in a separate list instance, so changing one list
        /// does not affect the other.
        /// </summary>
        public static List<enumStato> LibrettoAllowedExportStatesPDF
        {
            get
            {
                if (_LibrettoAllowedExportStatesPDF == null)
                {
                    _LibrettoAllowedExportStatesPDF = new List<enumStato>();
                    _LibrettoAllowedExportStatesPDF.Add(enumStato.Elaborated);                    
                    _LibrettoAllowedExportStatesPDF.Add(enumStato.Dispensated);

                }
                return _LibrettoAllowedExportStatesPDF;
            }
        }
      
        /// <summary>
        /// Holds five of the seven states in LibrettoAllStates; Validated and Suspended are left
        /// out.
        /// </summary>
        public static List<enumStato> LibrettoAllowedDeleteStates
        {
            get
            {
                if (_LibrettoAllowedDeleteStates == null)
                {
                    _LibrettoAllowedDeleteStates = new List<enumStato>();
                    _LibrettoAllowedDeleteStates.Add(enumStato.Dispensated );
                    _LibrettoAllowedDeleteStates.Add(enumStato.Elaborated);
                    _LibrettoAllowedDeleteStates.Add(enumStato.ElaboratedWithErrors);                    
                    _LibrettoAllowedDeleteStates.Add(enumStato.Inserted);
                    _LibrettoAllowedDeleteStates.Add(enumStato.Cancelled);
                }
                return _LibrettoAllowedDeleteStates;
            }
        }

        /// <summary>
        /// The reference set of seven states. The DAT export list shares this instance, and every
        /// other list here is a subset of it; for example, the open list is this set minus
        /// Validated.
        /// </summary>
        public static List<enumStato> LibrettoAllStates
        {
            get
            {
                if (_LibrettoAllStates == null)
                {
                    _LibrettoAllStates = new List<enumStato>();
                    _LibrettoAllStates.Add(enumStato.Inserted);
                    _LibrettoAllStates.Add(enumStato.Elaborated);
                    _LibrettoAllStates.Add(enumStato.Dispensated);
                    _LibrettoAllStates.Add(enumStato.ElaboratedWithErrors);
                    _LibrettoAllStates.Add(enumStato.Validated);     
                    _LibrettoAllStates.Add(enumStato.Cancelled);
                    _LibrettoAllStates.Add(enumStato.Suspended);
                }
                return _LibrettoAllStates;
            }
        }

        /// <summary>
        /// Same as LibrettoAllStates without Validated, so six states can be opened.
        /// </summary>
        public static List<enumStato> LibrettoStatesToOpen
        {
            get
            {
                //PAR-7965 if not enabled in the state chart I cannot open
                if (_LibrettoStatesToOpen == null)
                {
                    _LibrettoStatesToOpen = new List<enumStato>();
                    _LibrettoStatesToOpen.Add(enumStato.Inserted);
                    _LibrettoStatesToOpen.Add(enumStato.Elaborated);
                    _LibrettoStatesToOpen.Add(enumStato.Dispensated);
                    _LibrettoStatesToOpen.Add(enumStato.ElaboratedWithErrors);
                    _LibrettoStatesToOpen.Add(enumStato.Cancelled);
                    _LibrettoStatesToOpen.Add(enumStato.Suspended);                    
                }
                return _LibrettoStatesToOpen;
            }
        }

        /// <summary>
        /// Only Validated qualifies, so the list is created with capacity 1 and never needs to
        /// grow.
        /// </summary>
        public static List<enumStato> LibrettoAllowedToInsertStates
        {
            get
            {
                if (_LibrettoAllowedToInsertStates == null)
                {
                    _LibrettoAllowedToInsertStates = new List<enumStato>(1);
                    _LibrettoAllowedToInsertStates.Add(enumStato.Validated);                    
                }
                return _LibrettoAllowedToInsertStates;
            }
        }

        /// <summary>
        /// Holds only Elaborated and Dispensated, the same content as the PDF export list.
        /// </summary>
        public static List<enumStato> LibrettoAllowedValidationStates
        {
            get
            {
                if (_LibrettoAllowedValidationStates == null)
                {
                    _LibrettoAllowedValidationStates = new List<enumStato>();
                    _LibrettoAllowedValidationStates.Add(enumStato.Elaborated);
                    _LibrettoAllowedValidationStates.Add(enumStato.Dispensated);
                }
                return _LibrettoAllowedValidationStates;
            }
        }

        /// <summary>
        /// No state is ever added here, so the list stays empty. A Contains check on it returns
        /// false for every state unless a caller adds items to the shared instance.
        /// </summary>
        public static List<enumStato> LibrettoAllowedToSentStates
        {
            get
            {
                if (_LibrettoAllowedToSentStates == null)
                {
                    _LibrettoAllowedToSentStates = new List<enumStato>();
                }
                return _LibrettoAllowedToSentStates;
            }
        }
       
        /// <summary>
        /// Every state of LibrettoAllStates except Suspended itself, so a libretto that is already
        /// suspended is not in this list.
        /// </summary>
        public static List<enumStato> LibrettoAllowedToSuspendedStates
        {
            get
            {
                if (_LibrettoAllowedToSuspendedStates == null)
                {
                    _LibrettoAllowedToSuspendedStates = new List<enumStato>();
                    _LibrettoAllowedToSuspendedStates.Add(enumStato.Inserted);
                    _LibrettoAllowedToSuspendedStates.Add(enumStato.Elaborated);
                    _LibrettoAllowedToSuspendedStates.Add(enumStato.Dispensated);                    
                    _LibrettoAllowedToSuspendedStates.Add(enumStato.ElaboratedWithErrors);
                    _LibrettoAllowedToSuspendedStates.Add(enumStato.Validated);                    
                    _LibrettoAllowedToSuspendedStates.Add(enumStato.Cancelled);
                    
                    
                }
                return _LibrettoAllowedToSuspendedStates;
            }
        }

    }
   

}
