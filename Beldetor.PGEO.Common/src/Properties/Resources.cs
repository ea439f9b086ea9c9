namespace Beldetor.PGEO.Common.Properties {
    /// <summary>
    ///   Classe di risorsa fortemente vincolata per la ricerca di stringhe localizzate e così via.
    /// </summary>
    // Questa classe è stata generata automaticamente dalla classe StronglyTypedResourceBuilder. La classe è stata generata da StronglyTypedResourceBuilder. Per
    // aggiungere o rimuovere un membro, modificare il file con estensione ResX e quindi eseguire nuovamente ResGen
    // con l'opzione /str oppure ricompilare il progetto VS.
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "4.0.0.0")]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    public class Resources {
        
        /// <summary>
        /// Created on first access and then reused for every lookup.
        /// </summary>
        private static global::System.Resources.ResourceManager resourceMan;

        /// <summary>
        /// While this stays null, lookups use the calling thread's CurrentUICulture.
        /// </summary>
        private static global::System.Globalization.CultureInfo resourceCulture;

        [global::System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        internal Resources() {
        }
        
        /// <summary>
        ///   Restituisce l'istanza di ResourceManager nella cache utilizzata da questa classe.
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        public static global::System.Resources.ResourceManager ResourceManager {
            get {
                // There is no lock here. Two threads reaching this together may each build a
                // manager, and the last assignment is the one kept.
                if (object.ReferenceEquals(resourceMan, null)) {
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("Beldetor.PGEO.Common.Properties.Resources", typeof(Resources).Assembly);
                    resourceMan = temp;
                }
                return resourceMan;
            }
        }
        
        /// <summary>
        ///   Esegue l'override della proprietà CurrentUICulture del thread corrente per tutte le
        ///   ricerche di risorse eseguite utilizzando questa classe di risorsa fortemente vincolata.
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        public static global::System.Globalization.CultureInfo Culture {
            get {
                return resourceCulture;
            }
            // The culture set here applies to every property below, across all threads, because
            // the field is static.
            set {
                resourceCulture = value;
            }
        }
        
        /// <summary>
        ///   Cerca una stringa localizzata simile a Altra operazione.
        /// </summary>
        public static string AltraOperazione {
            get {
                // GetString returns null when the key is missing from the resources, so callers
                // get null rather than an exception.
                return ResourceManager.GetString("AltraOperazione", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Cerca una stringa localizzata simile a 8 - Altra operazione catasto.
        /// </summary>
        public static string AltraOperazioneCatasto {
            get {
                return ResourceManager.GetString("AltraOperazioneCatasto", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Cerca una stringa localizzata simile a BLACK.
        /// </summary>
        public static string Black {
            get {
                return ResourceManager.GetString("Black", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Cerca una stringa localizzata simile a Cessione da inserire in caso di operzaione con due particelle coinvolte senza PM prevista.
        /// </summary>
        public static string CedeAInserire2ParticellaEM {
            get {
                return ResourceManager.GetString("CedeAInserire2ParticellaEM", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Cerca una stringa localizzata simile a Correzione Errori nel calcolo della superficie.
        /// </summary>
        public static string CorrezioneErroriCalcoloSuperficie {
            get {
                return ResourceManager.GetString("CorrezioneErroriCalcoloSuperficie", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Cerca una stringa localizzata simile a Il campo non può essere interpretato come una data. Valore: {0}.
        /// </summary>
        public static string DateTimeValidationFailed {
            get {
                return ResourceManager.GetString("DateTimeValidationFailed", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Cerca una stringa localizzata simile a Cessazione.
        /// </summary>
        public static string DeadPARTICELLA {
            get {
                return ResourceManager.GetString("DeadPARTICELLA", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Cerca una stringa localizzata simile a Il campo {0} non può essere interpretato come un Punto Fiduciale. Valore: {1}.
        /// </summary>
        public static string FiducialPointValidationFailed {
            get {
                // Takes {0} for the joined fields of the line and {1} for the rejected value.
                return ResourceManager.GetString("FiducialPointValidationFailed", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Cerca una stringa localizzata simile a GREEN.
        /// </summary>
        public static string Green {
            get {
                return ResourceManager.GetString("Green", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Cerca una stringa localizzata simile a Continua.
        /// </summary>
        public static string LineContinous {
            get {
                return ResourceManager.GetString("LineContinous", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Cerca una stringa localizzata simile a Tratteggio.
        /// </summary>
        public static string LineDashed {
            get {
                return ResourceManager.GetString("LineDashed", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Cerca una stringa localizzata simile a Punteggiata.
        /// </summary>
        public static string LineDotted {
            get {
                return ResourceManager.GetString("LineDotted", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Cerca una stringa localizzata simile a Il campo {0} non può essere interpretato come un numero. Valore: {1}.
        /// </summary>
        public static string NumberValidationFailed {
            get {
                // Takes {0} for the joined fields of the line and {1} for the value that could not
                // be parsed.
                return ResourceManager.GetString("NumberValidationFailed", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Cerca una stringa localizzata simile a Trasferimento all&apos;interno della particella.
        /// </summary>
        public static string OperazioneInternaAllaParticella {
            get {
                return ResourceManager.GetString("OperazioneInternaAllaParticella", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Cerca una stringa localizzata simile a Operazione su dirittto di superficie.
        /// </summary>
        public static string OperazioneSuDirittoDiSuperficie {
            get {
                return ResourceManager.GetString("OperazioneSuDirittoDiSuperficie", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Cerca una stringa localizzata simile a Il campo {0} non può essere interpretato come una Particella. Valore: {1}.
        /// </summary>
        public static string ParcelValidationFailed {
            get {
                // Takes {0} for the joined fields of the line and {1} for the parcel text that was
                // rejected.
                return ResourceManager.GetString("ParcelValidationFailed", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Cerca una stringa localizzata simile a RED.
        /// </summary>
        public static string Red {
            get {
                return ResourceManager.GetString("Red", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Cerca una stringa localizzata simile a Ricalcolo per rilievo ex novo.
        /// </summary>
        public static string RicalcoloPerRilievoExNovo {
            get {
                return ResourceManager.GetString("RicalcoloPerRilievoExNovo", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Cerca una stringa localizzata simile a RowType.
        /// </summary>
        public static string Row {
            get {
                // The key "Row" and the key "RowType" look up separate entries, and their texts
                // differ.
                return ResourceManager.GetString("Row", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Cerca una stringa localizzata simile a Tipo Riga.
        /// </summary>
        public static string RowType {
            get {
                return ResourceManager.GetString("RowType", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Cerca una stringa localizzata simile a Variazione di cultura.
        /// </summary>
        public static string VariazioneDiCultura {
            get {
                return ResourceManager.GetString("VariazioneDiCultura", resourceCulture);
            }
        }
    }
}
