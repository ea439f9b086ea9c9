/*
 * Holds the fields shared by type 8 point rows: identifier, north and east coordinates,
 * reliability, ellipsoidal height and a GPS flag. LoadRiga picks the concrete class by looking
 * only at the second field. An identifier that does not parse as an integer goes to
 * Riga8_PuntoFiduciale, and one that does goes to Riga8_PuntoNoto. The chosen class then parses
 * the whole row itself.
 */
using IT.JALNORIA.Libretto.Properties;
using Beldetor.PGEO.Common.Helpers;

namespace IT.JALNORIA.Libretto.DAT
{
    /// <summary>
    /// 8	Riga definizione dati di un punto Noto o Fiduciale
    /// </summary>
    public class Riga8 : RigaLibretto
    {
        #region Properties Class

        public static class Properties
        {
            public const string IdentificativoPunto = "IdentificativoPunto";
            public const string CoordinataNord = "CoordinataNord";
            public const string CoordinataEst = "CoordinataEst";
            public const string Attendibilita = "Attendibilita";
            public const string Punto_GPS = "Punto_GPS";
            public const string QuotaElissoidica = "QuotaElissoidica";
        }

        #endregion Properties Class

        #region Proprietà

        private string m_IdentificativoPunto = string.Empty;
        public string IdentificativoPunto
        {
            get { return m_IdentificativoPunto; }
            set { m_IdentificativoPunto = value; }
        }

        private decimal m_CoordinataNord;
        public decimal CoordinataNord
        {
            get { return m_CoordinataNord; }
            set { m_CoordinataNord = value; }
        }

        private decimal m_CoordinataEst;
        public decimal CoordinataEst
        {
            get { return m_CoordinataEst; }
            set { m_CoordinataEst = value; }
        }

        protected int m_Attendibilita;
        public int Attendibilita
        {
            get { return m_Attendibilita; }
            set { m_Attendibilita = value; }
        }

        private decimal m_QuotaElissoidica; 
        public decimal QuotaElissoidica
        {
            get { return m_QuotaElissoidica; }
            set { m_QuotaElissoidica = value; }
        }

        private bool m_Punto_GPS;
        public bool Punto_GPS
        {
            get { return m_Punto_GPS; }
            set { m_Punto_GPS = value; }
        }

        #endregion Proprietà

        ///<summary>
        ///Costruttore
        ///</summary>
        public Riga8()
        {
            m_IdTipoRiga = 8;
        }

		public override IRigaLibretto LoadRiga(string[] values, out bool needsMoreData)
		{
			needsMoreData = false;
			m_IdTipoRiga = int.Parse(values[0]);
			// -1 is the fallback when the identifier is not an integer. "105" therefore loads as a
			// known point and a non-numeric identifier loads as a fiducial one. A literal "-1"
			// also takes the fiducial branch.
			if (DataTypeConverter.ConvertToInt(values[1],-1) == -1)
				return new Riga8_PuntoFiduciale().LoadRiga(values, out needsMoreData);
			return new Riga8_PuntoNoto().LoadRiga(values, out needsMoreData);
		}
	}
}
