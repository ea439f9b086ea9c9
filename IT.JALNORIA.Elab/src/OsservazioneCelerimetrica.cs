/*
 * Combines readings taken on two instrument faces into one direction, one zenith angle in radians
 * and one horizontal distance; angles use a 400-unit circle and zero marks a missing reading.
 */
using System;

namespace IT.JALNORIA.Elab
{
    class OsservazioneCelerimetrica
    {
        public int ordseq;

        public int nome;

        public double hmira;
        public double zaCS;
        public double zeCS;
        public double diCS;

        public double zaCD;
        public double zeCD;
        public double diCD;
        public int nomepf = -1;

        public double azimut()
        {
            double target = zaCS;
            // With no second reading zaCS is returned as is; otherwise zaCD is shifted 200 toward
            // zaCS before averaging, e.g. zaCS 50, zaCD 250 gives (50-200+250)/2 = 50.
            if (zaCD != 0)
            {
                if (zaCS >= 0 && zaCS < 200)
                {
                    if (zaCD >= 200 && zaCD < 400)
                        target = target - 200 + zaCD;
                    else
                        target = target + 200 + zaCD;
                }
                else
                {
                    if (zaCD >= 0 && zaCD < 200)
                        target = target + 200 + zaCD;
                    else
                        target = target - 200 + zaCD;
                }
                target = target / 2;
            }
            return target;
        }
        public double zenit()
        {
            // A zero first reading is replaced by 100 and written back into the field.
            if (zeCS == 0)
            {
                zeCS = 100;
            }
            double target = zeCS;

            if (zeCD != 0)
            {
                // The second reading is mirrored as 400 - zeCD, e.g. 98 and 302 give
                // (98+400-302)/2 = 98.
                target = target + 400 - zeCD;
                target = target / 2;
            }
            target /= IT.JALNORIA.Util.Costanti.RGC; //in rad
            return target;
        }
        public double distanza(double zenit)
        {
            double target = 0;
            if (diCS != 0)
                target = diCS;
            if (diCD != 0)
                target = diCS != 0 ? (target + diCD) / 2 : diCD;
            // Averages whichever distance readings are nonzero, then multiplies by sin(zenit), so
            // zenit must be in radians as returned by zenit(); a negative value is returned
            // unchanged.
            if (target >= 0)
            {
                target = target * Math.Sin(zenit);
            }

            return target;
        }
    }

}
