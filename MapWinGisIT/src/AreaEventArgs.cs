/*
 * Immutable event data pairing an area with a perimeter. The constructor stores both doubles, and
 * read-only properties return them.
 */
using System;

namespace MapWinGisIT
{
    public class AreaEventArgs : EventArgs
    {
        private double m_Area;
        private double m_Perimetro;

        public AreaEventArgs( double Area, double Perimetro)
        {
            this.m_Area = Area;
            this.m_Perimetro = Perimetro;
        }

        public double Area
        {
            get { return this.m_Area; }
        }

        public double Perimetro
        {
            get { return this.m_Perimetro; }
        }
    }
}
