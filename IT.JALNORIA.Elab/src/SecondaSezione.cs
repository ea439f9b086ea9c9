using IT.JALNORIA.Libretto.DAT;

namespace IT.JALNORIA.Elab
{
    /// <summary>
    /// STRUTTURE UTILIZZATE PER IL FILE DI AUSILIO WRK
    /// </summary>
    public class SecondaSezione
    {
        public string ndef;
        public int nlav;
        public short altplan;
        public float qm;
        /// <summary>
        /// quadrato dell'eccentricità dello sferoide di riferimento ( default ED50 )
        /// </summary>
        public double ecc;
        /// <summary>
        /// semiasse maggiore dello sferoide di riferimento ( default ED50 )
        /// </summary>
        public double semiasse;
        public short uangi;
        public short uango;
        public short udisti;
        public short udisto;
        public short udisli;
        public short udislo;
        public int preczen;
        public float precazi;
        public float precdisc;
        public int precdisppm;
        public int precaall;
        public int precadis;
        public int precapol;
        /// <summary>
        /// Defaults for a new field book; the units match the inline notes, with angles in dmgon
        /// and distances in metres.
        /// </summary>
        public int precdpol;
        public char rifcart;
        public short nPfValidi;
        public double Emedia;
        public int nrighe;
        /// <summary>
        /// Il numero di folio della prossima riga da scrivere. La linea di calcolo utilizza questo campo per riferire il file di lavoro
        /// in output. Come conseguenza non deve essere valorizzato a 3 nella inizializzazione della seconda sezione
        /// </summary>
        public string filler;

        /// <summary>
        /// Inizializzazione dei flag della seconda sezione
        /// </summary>
        /// <param name="nomeLibretto">Nome del libretto</param>
        public SecondaSezione(int nomeLibretto)
        {
            this.nlav = nomeLibretto;
            this.altplan = 3;
            // float.MinValue is used as the sentinel for no value.
            this.qm = float.MinValue; //NIENTE D
            // This is the squared eccentricity; semiasse has no default here and stays 0 until it
            // is set.
            this.ecc = 0.00672267;
            this.uangi = 1;	//gradesessagesidecimi
            this.uango = 1;	//gradesessagesidecimi
            this.udisti = 0;	//metri
            this.udisto = 0;	//metri
            this.udisli = 0;	//metri
            this.udislo = 0;	//metri
            this.preczen = 100;	//dmgon
            this.precazi = 100;	//dmgon
            this.precdisc = 100;	//cmetri
            this.precdisppm = 000;			  	//rapporto ppm (adimensionale)  decimili di metro
            this.precaall = 2000;					//dmgon
            this.precadis = 30; 				//mmetri
            this.precapol = 100;
            this.precdpol = 100;
            this.rifcart = ' ';
            this.nPfValidi = 0;
            this.Emedia = 0;
            // filler is left null here; by its own note it must not be set at this point.
            this.nrighe = 1;
        }
    }
}
