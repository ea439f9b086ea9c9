/*
 * Immutable event data carrying one angle as whole degrees, whole minutes and fractional seconds,
 * together with the same angle in centesimal units. The constructor stores the four values once,
 * and read-only properties return them unchanged.
 */
using System;

namespace MapWinGisIT
{
    public class AngleEventArgs : EventArgs
    {
        private int m_Gradi;
        private int m_Primi;
        private double m_Secondi;
        private double m_Centesimali;

        public AngleEventArgs( int Gradi, int Primi, double Secondi, double Centesimali )
        {
            this.m_Gradi = Gradi;
            this.m_Primi = Primi;
            this.m_Secondi = Secondi;
            this.m_Centesimali = Centesimali;
        }

        public int Gradi
        {
            get { return this.m_Gradi; }
        }

        public int Primi
        {
            get { return this.m_Primi; }
        }

        public double Secondi
        {
            get { return this.m_Secondi; }
        }

        public double Centesimali
        {
            get { return this.m_Centesimali; }
        }
    }
}
