/*
 * Immutable event data holding a single segment distance and a running total distance. Both are
 * set once in the constructor and exposed through read-only properties.
 */
using System;

namespace MapWinGisIT
{
    public class DistanceEventArgs : EventArgs
    {
        private double m_Distance;
        private double m_TotalDistance;

        public DistanceEventArgs( double Distance, double TotalDistance )
        {
            this.m_Distance = Distance;
            this.m_TotalDistance = TotalDistance;
        }

        public double Distance
        {
            get { return this.m_Distance; }
        }

        public double TotalDistance
        {
            get { return this.m_TotalDistance; }
        }
    }
}
