namespace IT.JALNORIA.Libretto.Properties {
    
    
    /// <summary>
    ///   Classe di risorse fortemente tipizzata per la ricerca di stringhe localizzate e così via.
    /// </summary>
    // Questa classe è stata generata automaticamente dalla classe StronglyTypedResourceBuilder.
    // tramite uno strumento quale ResGen o Visual Studio.
    // Per aggiungere o rimuovere un membro, modificare il file con estensione ResX ed eseguire nuovamente ResGen
    // con l'opzione /str oppure ricompilare il progetto VS.
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "16.0.0.0")]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    internal class Resources {
        
        private static global::System.Resources.ResourceManager resourceMan;
        
        private static global::System.Globalization.CultureInfo resourceCulture;
        
        [global::System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        internal Resources() {
        }
        
        /// <summary>
        ///   Restituisce l'istanza di ResourceManager nella cache utilizzata da questa classe.
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static global::System.Resources.ResourceManager ResourceManager {
            get {
                if (object.ReferenceEquals(resourceMan, null)) {
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("IT.JALNORIA.Libretto.Properties.Resources", typeof(Resources).Assembly);
                    resourceMan = temp;
                }
                return resourceMan;
            }
        }
        
        /// <summary>
        ///   Esegue l'override della proprietà CurrentUICulture del thread corrente per tutte le
        ///   ricerche di risorse eseguite utilizzando questa classe di risorse fortemente tipizzata.
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static global::System.Globalization.CultureInfo Culture {
            get {
                return resourceCulture;
            }
            set {
                resourceCulture = value;
            }
        }
        
        /// <summary>
        ///   Cerca una stringa localizzata simile a Unexpected length of a row of a Particella. Expected 151 chars.
        /// </summary>
        internal static string LoadRowDatiParticella75LengthError {
            get {
                return ResourceManager.GetString("LoadRowDatiParticella75LengthError", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Cerca una stringa localizzata simile a Unexpected length of a row of a Particella. Expected 224 chars.
        /// </summary>
        internal static string LoadRowDatiParticella76LengthError {
            get {
                return ResourceManager.GetString("LoadRowDatiParticella76LengthError", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Cerca una stringa localizzata simile a Column {0}: Type error. Expected a valid positive Double or 0..
        /// </summary>
        internal static string LoadRowDatiParticella76TypeError {
            get {
                return ResourceManager.GetString("LoadRowDatiParticella76TypeError", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Cerca una stringa localizzata simile a Unexpected length of a row of a DatiParticella. Expected 225 chars.
        /// </summary>
        internal static string LoadRowDatiParticellaLengthError {
            get {
                return ResourceManager.GetString("LoadRowDatiParticellaLengthError", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Cerca una stringa localizzata simile a Not recognised type of row..
        /// </summary>
        internal static string LoadRowError {
            get {
                return ResourceManager.GetString("LoadRowError", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Cerca una stringa localizzata simile a Unexpected length of the row 1. Expected 146 chars.
        /// </summary>
        internal static string LoadRowError1 {
            get {
                return ResourceManager.GetString("LoadRowError1", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Cerca una stringa localizzata simile a Unexpected length of a row of an Intestazione1. Expected 225 chars.
        /// </summary>
        internal static string LoadRowIntestazione1LengthError {
            get {
                return ResourceManager.GetString("LoadRowIntestazione1LengthError", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Cerca una stringa localizzata simile a Unexpected length of a row of an Intestazione2. Expected 225 chars.
        /// </summary>
        internal static string LoadRowIntestazione2LengthError {
            get {
                return ResourceManager.GetString("LoadRowIntestazione2LengthError", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Cerca una stringa localizzata simile a Unexpected length of a row of an Movimenti  sugli Areali. Expected 72 chars.
        /// </summary>
        internal static string LoadRowMovimentiSuperficiLengthError {
            get {
                return ResourceManager.GetString("LoadRowMovimentiSuperficiLengthError", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Cerca una stringa localizzata simile a Column {0}: Type error 2. Expected a valid operation code or 0..
        /// </summary>
        internal static string LoadRowMovimentiSuperficiOperationTypeError {
            get {
                return ResourceManager.GetString("LoadRowMovimentiSuperficiOperationTypeError", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Cerca una stringa localizzata simile a Column {0}: Type error. Expected a valid positive Integer or 0..
        /// </summary>
        internal static string LoadRowMovimentiSuperficiTypeError {
            get {
                return ResourceManager.GetString("LoadRowMovimentiSuperficiTypeError", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Cerca una stringa localizzata simile a The value of prefix &apos;B.{0}&apos; is not a valid lenguage code.
        /// </summary>
        internal static string LoadRowRiga0Language {
            get {
                return ResourceManager.GetString("LoadRowRiga0Language", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Cerca una stringa localizzata simile a Unexpected length of a row of a Riga0. Expected 225 chars.
        /// </summary>
        internal static string LoadRowRiga0LengthError {
            get {
                return ResourceManager.GetString("LoadRowRiga0LengthError", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Cerca una stringa localizzata simile a The value of prefix &apos;C.{0}&apos; does not correspond to any existing GeoPoint.
        /// </summary>
        internal static string LoadRowRiga0NumeroIscrizioneError {
            get {
                return ResourceManager.GetString("LoadRowRiga0NumeroIscrizioneError", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Cerca una stringa localizzata simile a The value of the column {0} is not a valid Double. The value of the column not will be considerate..
        /// </summary>
        internal static string LoadRowRiga1CelAltezzaStrumentaleError {
            get {
                return ResourceManager.GetString("LoadRowRiga1CelAltezzaStrumentaleError", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Cerca una stringa localizzata simile a Unexpected length of a row of a Riga1CEL. Expected 225 chars.
        /// </summary>
        internal static string LoadRowRiga1CelLengthError {
            get {
                return ResourceManager.GetString("LoadRowRiga1CelLengthError", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Cerca una stringa localizzata simile a The value of the columns {0}-{1} is not a valid Double. The station will not be considerate..
        /// </summary>
        internal static string LoadRowRiga1GPSCoordinatesError {
            get {
                return ResourceManager.GetString("LoadRowRiga1GPSCoordinatesError", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Cerca una stringa localizzata simile a Unexpected length of a row of a Riga1GPS. Expected 225 chars.
        /// </summary>
        internal static string LoadRowRiga1GPSLengthError {
            get {
                return ResourceManager.GetString("LoadRowRiga1GPSLengthError", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Cerca una stringa localizzata simile a Unexpected length of a row of a GPSRiga2 (CELL). Expected 165 chars.
        /// </summary>
        internal static string LoadRowRiga2CelALengthError {
            get {
                return ResourceManager.GetString("LoadRowRiga2CelALengthError", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Cerca una stringa localizzata simile a Unexpected length of a row of a GPSRiga2 (CELL). Expected 225 chars.
        /// </summary>
        internal static string LoadRowRiga2CelBLengthError {
            get {
                return ResourceManager.GetString("LoadRowRiga2CelBLengthError", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Cerca una stringa localizzata simile a Unexpected length of a row of a GPSRiga2 (CELL). Expected 60 chars.
        /// </summary>
        internal static string LoadRowRiga2CelCLengthError {
            get {
                return ResourceManager.GetString("LoadRowRiga2CelCLengthError", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Cerca una stringa localizzata simile a Error in the value of the  point {0} on the GPSRiga2. The value of column 2 is not valid.
        /// </summary>
        internal static string LoadRowRiga2GPSComError {
            get {
                return ResourceManager.GetString("LoadRowRiga2GPSComError", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Cerca una stringa localizzata simile a Error in the value of the column of the point {0} on the GPSRiga2. The type of the value is not valid or not compatible with the type valid for a GPS row6.
        /// </summary>
        internal static string LoadRowRiga2GPSDOPError {
            get {
                return ResourceManager.GetString("LoadRowRiga2GPSDOPError", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Cerca una stringa localizzata simile a Unexpected length of a row of a GPSRiga2. Expected 225 chars.
        /// </summary>
        internal static string LoadRowRiga2GPSLengthError {
            get {
                return ResourceManager.GetString("LoadRowRiga2GPSLengthError", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Cerca una stringa localizzata simile a Error in the property (value) of the point {0} on the GPSRiga2. The value of column 38 is not valid.
        /// </summary>
        internal static string LoadRowRiga2GPSMatError {
            get {
                return ResourceManager.GetString("LoadRowRiga2GPSMatError", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Cerca una stringa localizzata simile a The row GPS relative to the point {0} not found.
        /// </summary>
        internal static string LoadRowRiga2GPSRiga1NotExistsError {
            get {
                return ResourceManager.GetString("LoadRowRiga2GPSRiga1NotExistsError", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Cerca una stringa localizzata simile a Unexpected length of a row of a Riga2. Expected 225 chars.
        /// </summary>
        internal static string LoadRowRiga2LengthError {
            get {
                return ResourceManager.GetString("LoadRowRiga2LengthError", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Cerca una stringa localizzata simile a The value of column 7 is wrong..
        /// </summary>
        internal static string LoadRowRiga2PointIdentifierError {
            get {
                return ResourceManager.GetString("LoadRowRiga2PointIdentifierError", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Cerca una stringa localizzata simile a Unexpected length of a row of a Riga3. Expected 225 chars.
        /// </summary>
        internal static string LoadRowRiga3LengthError {
            get {
                return ResourceManager.GetString("LoadRowRiga3LengthError", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Cerca una stringa localizzata simile a Column 0 on the Riga3: Type error. Expected a valid positive Integer or 0..
        /// </summary>
        internal static string LoadRowRiga3Value0IntError {
            get {
                return ResourceManager.GetString("LoadRowRiga3Value0IntError", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Cerca una stringa localizzata simile a Column 0 on the Riga3: Type error. Expected a valid Integer(7/8)..
        /// </summary>
        internal static string LoadRowRiga3Value0TypeError {
            get {
                return ResourceManager.GetString("LoadRowRiga3Value0TypeError", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Cerca una stringa localizzata simile a Error in the value of the vertices on the riga3. The maximum number of vertices is %d and the effective number of vertices is %d..
        /// </summary>
        internal static string LoadRowRiga3VerticiError {
            get {
                return ResourceManager.GetString("LoadRowRiga3VerticiError", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Cerca una stringa localizzata simile a Unexpected length of a row of a Riga4. Expected 225 chars.
        /// </summary>
        internal static string LoadRowRiga4LengthError {
            get {
                return ResourceManager.GetString("LoadRowRiga4LengthError", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Cerca una stringa localizzata simile a Unexpected length of a row of a Riga5. Expected 225 chars.
        /// </summary>
        internal static string LoadRowRiga5LengthError {
            get {
                return ResourceManager.GetString("LoadRowRiga5LengthError", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Cerca una stringa localizzata simile a Error in the value of the placing point (column 51) on the GPSRiga3. The type of the value is not valid or not compatible with the type valid for a GPS row3.
        /// </summary>
        internal static string LoadRowRiga6GPSDOPError {
            get {
                return ResourceManager.GetString("LoadRowRiga6GPSDOPError", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Cerca una stringa localizzata simile a Unexpected length of a row of a GPSRiga3. Expected 225 chars.
        /// </summary>
        internal static string LoadRowRiga6GPSLengthError {
            get {
                return ResourceManager.GetString("LoadRowRiga6GPSLengthError", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Cerca una stringa localizzata simile a Error in the value of the column 48 (Master/Remote flag) on the GPSRiga3.
        ///Permitted values: Blank, 0, 1..
        /// </summary>
        internal static string LoadRowRiga6GPSMRError {
            get {
                return ResourceManager.GetString("LoadRowRiga6GPSMRError", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Cerca una stringa localizzata simile a Error in value of the column 49 (number of satellites) on the GPSRiga3.
        ///Permitted values: Blank, 4..9.
        /// </summary>
        internal static string LoadRowRiga6GPSTRError {
            get {
                return ResourceManager.GetString("LoadRowRiga6GPSTRError", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Cerca una stringa localizzata simile a Unexpected length of a row of a Riga6. Expected 225 chars.
        /// </summary>
        internal static string LoadRowRiga6LengthError {
            get {
                return ResourceManager.GetString("LoadRowRiga6LengthError", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Cerca una stringa localizzata simile a Column 51 on the riga6: Type error. Expected a valid non-negative Integer..
        /// </summary>
        internal static string LoadRowRiga6Value1Error {
            get {
                return ResourceManager.GetString("LoadRowRiga6Value1Error", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Cerca una stringa localizzata simile a Unexpected length of a row of a ContLine. Expected 226 chars.
        /// </summary>
        internal static string LoadRowRiga7ContLengthError {
            get {
                return ResourceManager.GetString("LoadRowRiga7ContLengthError", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Cerca una stringa localizzata simile a Column 21 on the riga7: Type error. Expected a valid positive Integer..
        /// </summary>
        internal static string LoadRowRiga7ContLineError {
            get {
                return ResourceManager.GetString("LoadRowRiga7ContLineError", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Cerca una stringa localizzata simile a Error in the value of the vertices on the riga7. The maximum number of vertices is %d and the effective number of vertices is %d..
        /// </summary>
        internal static string LoadRowRiga7ContVerticiError {
            get {
                return ResourceManager.GetString("LoadRowRiga7ContVerticiError", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Cerca una stringa localizzata simile a Unexpected length of a row of a Riga7. Expected 148 chars.
        /// </summary>
        internal static string LoadRowRiga7PiLengthError {
            get {
                return ResourceManager.GetString("LoadRowRiga7PiLengthError", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Cerca una stringa localizzata simile a Column 0 on the Riga7 and point {0+1}: Type error. Expected a valid True or False..
        /// </summary>
        internal static string LoadRowRiga7PiNvError {
            get {
                return ResourceManager.GetString("LoadRowRiga7PiNvError", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Cerca una stringa localizzata simile a Column 0 on the Riga7 and point {0+1}: Type error. Expected a valid Integer equals or grater then 0..
        /// </summary>
        internal static string LoadRowRiga7PiTipoError {
            get {
                return ResourceManager.GetString("LoadRowRiga7PiTipoError", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Cerca una stringa localizzata simile a Unexpected length of a row of a Riga8. Expected 73 chars.
        /// </summary>
        internal static string LoadRowRiga8PFLengthError {
            get {
                return ResourceManager.GetString("LoadRowRiga8PFLengthError", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Cerca una stringa localizzata simile a Column 0 on the riga8: Type error. Expected a valid positive Integer or 0..
        /// </summary>
        internal static string LoadRowRiga8PNFormatError {
            get {
                return ResourceManager.GetString("LoadRowRiga8PNFormatError", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Cerca una stringa localizzata simile a The length of the string of the opportunities numbers in the column {0} is 1, but the value is {1}. The value must be blank or &apos;NA&apos;..
        /// </summary>
        internal static string LoadRowRiga8PNLength1ValueError {
            get {
                return ResourceManager.GetString("LoadRowRiga8PNLength1ValueError", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Cerca una stringa localizzata simile a Unexpected length of a row of a Riga8. Expected 225 chars.
        /// </summary>
        internal static string LoadRowRiga8PNLengthError {
            get {
                return ResourceManager.GetString("LoadRowRiga8PNLengthError", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Cerca una stringa localizzata simile a Unexpected length of a row of a Riga9. Expected 225 chars.
        /// </summary>
        internal static string LoadRowRiga9LengthError {
            get {
                return ResourceManager.GetString("LoadRowRiga9LengthError", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Cerca una stringa localizzata simile a The row nr {0}, that should be a valid row (not prefixed by &apos;--&apos;) does not contain valid data..
        /// </summary>
        internal static string LoadRowRigaLibrettoNoDataError {
            get {
                return ResourceManager.GetString("LoadRowRigaLibrettoNoDataError", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Cerca una stringa localizzata simile a No row recognized as a valid &apos;Riga&apos; 0..
        /// </summary>
        internal static string LoadRowRigaLibrettoNoValidRigaError {
            get {
                return ResourceManager.GetString("LoadRowRigaLibrettoNoValidRigaError", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Cerca una stringa localizzata simile a *Identificativo*##*Nord*##*Est*##*Flag*##. I Campi Identificativi sono separati da uno o più spazi.
        ///I valori della colonna Identificativo possono essere: Lettera alfanumerica (con o senza numerazione progressiva)
        ///Stringa Alfanumerica tra composta da Codice Comune(32$AC01), Centinaia (/40) e punto (001 o 1 o 003.002.001)
        ///Flag sezione
        ///Il Flag serve a raggruppare i PF in fogli diversi, pertanto verticistandard può avere gruppo 1 e verticiutente gruppo 2
        ///Per default viene assunto il gruppo 0 e quindi pfstandard e pfutente sono nello stesso foglio.
        ///È possibile utilizzare questa funzionalità quando in uno stesso protocollo ci sono più fogli di calcolo.
        ///Infatti se sono usati PF comuni a elaborazioni diverse l [il resto della stringa è stato troncato]&quot;;.
        /// </summary>
        internal static string ProspettoHeader {
            get {
                return ResourceManager.GetString("ProspettoHeader", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Cerca una stringa localizzata simile a Unknown type of row..
        /// </summary>
        internal static string TheTypeOfTheRowIsNotIdentificable {
            get {
                return ResourceManager.GetString("TheTypeOfTheRowIsNotIdentificable", resourceCulture);
            }
        }
    }
}
