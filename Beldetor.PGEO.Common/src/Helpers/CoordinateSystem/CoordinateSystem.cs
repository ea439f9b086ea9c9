namespace Beldetor.PGEO.Common.Helpers.CoordinateSystem
{
    /// <summary>
    /// Per coordinate intese nel Sistema di Riferimento Geocentrico (X e Y sono sul piano x-y corrispondente all'equatore terrestre, Z giace
    /// lungo l'asse nord-sud corrispondente alla rotazione terrestre). L'origine dell'asse delle coordinate coincide con il centro della Terra
    /// </summary>
    public class Geocentric
    {
        /// <summary>
        /// Earth-centred coordinates in metres, mutable and without validation.
        /// </summary>
        private double m_X;
        private double m_Y;
        private double m_Z;

        public double X
        {
            get { return m_X; }
            set { m_X = value; }
        }

        public double Y
        {
            get { return m_Y; }
            set { m_Y = value; }
        }

        public double Z
        {
            get { return m_Z; }
            set { m_Z = value; }
        }

        public Geocentric(double x, double y, double z)
        {
            this.m_X = x;
            this.m_Y = y;
            this.m_Z = z;
        }
    } // close Geocentric Class


    /// <summary>
    /// Per coordinate intese sul Sistema di Riferimento Geografico (Longitudine e Latitudine)
    /// </summary>
    public class Geographical
    {
        /// <summary>
        /// Latitude and longitude are in decimal degrees, and H is the ellipsoidal height in
        /// metres.
        /// </summary>
        private double m_Latitude;
        private double m_Longitude;
        private double m_H;

        public double Latitude
        {
            get { return m_Latitude; }
            set { m_Latitude = value; }
        }

        public double Longitude
        {
            get { return m_Longitude; }
            set { m_Longitude = value; }
        }

        public double H
        {
            get { return m_H; }
            set { m_H = value; }
        }

        public Geographical(double latitude, double longitude, double h)
        {
            this.m_Latitude = latitude;
            this.m_Longitude = longitude;
            this.m_H = h;
        }
    } // close Geographical Class

    /// <summary>
    /// Per coordinate nel sistema UTM
    /// </summary>
    public class UTM
    {
        /// <summary>
        /// Easting and northing in metres for the 9 degree central meridian used by GPSConverter.
        /// Est includes the 500000 false easting.
        /// </summary>
        private double m_Est;
        private double m_Nord;
        private double m_H;

        public double H
        {
            get { return this.m_H; }
            set { this.m_H = value; }
        }

        public double Est
        {
            get { return m_Est; }
            set { m_Est = value; }
        }

        public double Nord
        {
            get { return m_Nord; }
            set { m_Nord = value; }
        }

        /// <summary>
        /// The decimal inputs are converted to double, and H stays 0.
        /// </summary>
        public UTM(decimal est, decimal nord)
        {
            this.m_Est = (double)est;
            this.m_Nord = (double)nord;
        }

        public UTM(double est, double nord)
        {
            this.m_Est = est;
            this.m_Nord = nord;
        }

        public UTM(double est, double nord, double h)
        {
            this.m_Est = est;
            this.m_Nord = nord;
            this.m_H = h;
        }
    }
}
