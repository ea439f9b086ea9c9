/*
 * Converts points between geocentric X/Y/Z, geographic latitude/longitude/height in degrees, and
 * projected east/north coordinates. It uses ellipsoid constants held in private static fields, and
 * no method writes those fields. Each public method builds a new target object from private
 * per-component calculators, and overloads on the source type pick which calculator runs.
 * Geocentric and UTM never convert directly: GeocentricToUTM and UTMToGeocentric chain through
 * Geographical. Height is computed only on the geocentric side, and conversions to and from UTM
 * carry H over unchanged.
 */
using System;
using Beldetor.PGEO.Common.Helpers.CoordinateSystem;

namespace Beldetor.PGEO.Common.Helpers
{
    public abstract class GPSConverter
    {
        /// <summary>
        /// a and b are the ellipsoid's equatorial and polar radii, in the unit of H. CalculateX
        /// returns a at latitude 0, longitude 0 and height 0, and CalculateZ returns b at latitude
        /// 90.
        /// </summary>
        private static double a = 6378137;
        private static double b = 6356752.314;
        /// <summary>
        /// e_2 is the squared eccentricity used in every radius-of-curvature term, while es_2
        /// appears only in the geocentric latitude step, where it is scaled by b.
        /// </summary>
        private static double es_2 = 0.00673949681993606;
        private static double f = 0.00335281068118232;
        private static double inv_f = 298.257222101;

        /// <summary>
        /// k0 scales both projected coordinates and foEst is added to the easting alone, so
        /// longitude 9 projects to an easting of exactly 500000. The inverse removes foEst and
        /// undoes k0 through m.
        /// </summary>
        private static double k0 = 0.9996;
        private static double e_2 = 0.00669438002290079;
        private static double foEst = 500000;
        /// <summary>
        /// CalculateLongitude(UTM) adds this value back. It must stay equal to the literal 9 that
        /// CalculateEst and CalculateNord subtract, or round trips shift in longitude.
        /// </summary>
        private static double ang_f32 = 9;
        /// <summary>
        /// m is the reciprocal of a·k0 multiplied by a series in e_2 that comes to about 1.00168,
        /// so m is about 1.5711e-7. Multiplying a projected distance by m gives radians; for
        /// example, Main's easting of 671398 gives N = 171398 × m ≈ 0.0269.
        /// </summary>
        private static double m = (1 + 0.25 * e_2 + 0.109375 * Math.Pow(e_2, 2) + 0.05859375 * Math.Pow(e_2, 3) + 0.03533935546875 * Math.Pow(e_2, 4)) / (a * k0);

        /// <summary>
        /// Console demo only: it converts a fixed geocentric point to geographic, then takes a
        /// fixed UTM point to geographic, to geocentric and back to geographic, printing each stage
        /// so the results can be compared by eye.
        /// </summary>
        private static void Main(string[] args)
        {
            Geocentric GG = new Geocentric(4312657.778346863, 864634.4151003334, 4603844.201502279);
            Console.WriteLine("GEOCENTRICHE");
            Console.WriteLine("___________________________");
            Console.WriteLine(string.Format("X:\t{0}", GG.X));
            Console.WriteLine(string.Format("Y:\t{0}", GG.Y));
            Console.WriteLine(string.Format("X:\t{0}", GG.Z));
            Console.WriteLine("___________________________\n\n");

            Geographical GEO = GeocentricToGeographical(GG);
            Console.WriteLine("GEOGRAFICHE");
            Console.WriteLine("___________________________");
            Console.WriteLine(string.Format("Lat:\t{0}", GEO.Latitude));
            Console.WriteLine(string.Format("Long:\t{0}", GEO.Longitude));
            Console.WriteLine(string.Format("H:\t{0}", GEO.H));
            Console.WriteLine("___________________________\n\n");


            Console.Clear();

            UTM U = new UTM(671398.000, 5100885, 858);
            Console.WriteLine("UTM");
            Console.WriteLine("___________________________");
            Console.WriteLine(string.Format("Est:\t{0}", U.Est));
            Console.WriteLine(string.Format("Nord:\t{0}", U.Nord));                      
            Console.WriteLine("___________________________\n\n");

            Geographical GEO2 = UTMToGeographical(U);
            Console.WriteLine("GEOGRAFICHE");                      
            Console.WriteLine("___________________________");
            Console.WriteLine(string.Format("Lat:\t{0}", GEO2.Latitude));
            Console.WriteLine(string.Format("Long:\t{0}", GEO2.Longitude));
            Console.WriteLine(string.Format("H:\t{0}", GEO2.H));
            Console.WriteLine("___________________________\n\n");



            Geocentric GG2 = GeographicalToGeocentric(GEO2);

            Console.WriteLine("GEOCENTRICHE");                      
            Console.WriteLine("___________________________");
            Console.WriteLine(string.Format("X:\t{0}", GG2.X));
            Console.WriteLine(string.Format("Y:\t{0}", GG2.Y));
            Console.WriteLine(string.Format("X:\t{0}", GG2.Z));
            Console.WriteLine("___________________________\n\n");



            Geographical GEO3 = GeocentricToGeographical(GG2);
            Console.WriteLine("GEOGRAFICHE");
            Console.WriteLine("___________________________");
            Console.WriteLine(string.Format("Lat:\t{0}", GEO3.Latitude));
            Console.WriteLine(string.Format("Long:\t{0}", GEO3.Longitude));
            Console.WriteLine(string.Format("H:\t{0}", GEO3.H));
            Console.WriteLine("___________________________\n\n");
        }

        public static Geographical GeocentricToGeographical(Geocentric source)
        {
            // Latitude and H come from separate calls that each recompute the same intermediate
            // angle, so an edit to the latitude step has to be made in both
            // CalculateLatitude(Geocentric) and CalculateH.
            return new Geographical(CalculateLatitude(source), CalculateLongitude(source), CalculateH(source));
        }

        public static Geocentric GeographicalToGeocentric(Geographical source)
        {
            return new Geocentric(CalculateX(source), CalculateY(source), CalculateZ(source));
        }

        public static UTM GeographicalToUTM(Geographical source)
        {
            return new UTM(CalculateEst(source), CalculateNord(source), source.H);
        }

        public static Geographical UTMToGeographical(UTM source)
        {
            // Overload resolution on the UTM argument selects the inverse-projection calculators,
            // and H is copied rather than derived.
            return new Geographical(CalculateLatitude(source), CalculateLongitude(source), source.H);
        }

        public static UTM GeocentricToUTM(Geocentric source)
        {
            return GPSConverter.GeographicalToUTM(GPSConverter.GeocentricToGeographical(source));
        }

        public static Geocentric UTMToGeocentric(UTM source)
        {
            return GPSConverter.GeographicalToGeocentric(GPSConverter.UTMToGeographical(source));
        }

        /// <summary>
        /// Easting = k0 × (ni·delta·cosφ plus delta^3, ^5 and ^7 series terms) + foEst, where ni
        /// and ro are the prime-vertical and meridian radii at the latitude and eta is their ratio.
        /// For example, longitude 9 gives delta 0, so every term vanishes and the result is exactly
        /// 500000.
        /// </summary>
        private static double CalculateEst(Geographical source)
        {
            double sourceLatitude = source.Latitude / (double)57.29577951308232;
            double TAN = Math.Tan(sourceLatitude);

            double ni = a / Math.Pow(1 - e_2 * Math.Pow(Math.Sin(sourceLatitude), 2), 0.5);
            double ro = a * (1- e_2) / Math.Pow(1- e_2 * Math.Pow(Math.Sin(sourceLatitude), 2), (double)3/2);
            double eta = ni / ro;
            double COS = Math.Cos(sourceLatitude);

            // Both Est and Nord measure from this fixed 9-degree meridian, and no zone is chosen
            // from the input longitude.
            double delta = (source.Longitude - 9) / 57.29577951308232;

            double SIN6FI = Math.Sin(6 * sourceLatitude);
            double SIN4FI = Math.Sin(4 * sourceLatitude);
            double SIN2FI = Math.Sin(2 * sourceLatitude);
            double SINFI = Math.Sin(sourceLatitude);

            double t1 = ni * ((Math.Pow(delta, 7) / 5040) * (Math.Pow(COS, 7)) * (61 - 479 * Math.Pow(TAN, 2) + 179 * Math.Pow(TAN, 4) - Math.Pow(TAN, 6)));
            double t2 = ni * (Math.Pow(delta,5) / 120) * Math.Pow(COS, 5) * (4 * Math.Pow(eta, 3)*(1 - 6*Math.Pow(TAN,2)) + Math.Pow(eta,2) * (1 + 8 * Math.Pow(TAN, 2)) - eta * 2 * Math.Pow(TAN, 2) + Math.Pow(TAN, 4));
            double t3 = ni * (Math.Pow(delta, 3) / 6) * (Math.Pow(COS, 3) * (eta - Math.Pow(TAN, 2)));
            double E = (ni* delta * COS + t3 + t2 + t1) * k0 + foEst;
            return E;

        }

        /// <summary>
        /// Northing = k0 × (meridian arc fiG from the equator plus delta^2, ^4, ^6 and ^8 terms).
        /// No false northing is added, so southern latitudes come out negative. For example,
        /// latitude 0 at longitude 9 gives SINFI 0 and fiG 0, so the northing is 0.
        /// </summary>
        private static double CalculateNord(Geographical source)
        {
            double sourceLatitude = source.Latitude / (double)57.29577951308232;
            double TAN = Math.Tan(sourceLatitude);

            double ni = a / Math.Pow((1 - e_2 * Math.Pow(Math.Sin(sourceLatitude), 2)), 0.5);
            double ro = a * (1 - e_2 ) / Math.Pow((1 - e_2 * Math.Pow(Math.Sin(sourceLatitude), 2)), 1.5);
            double eta = ni / ro;
            double COS = Math.Cos(sourceLatitude);

            double delta = (source.Longitude - 9) / 57.29577951308232;

            double SIN6FI = Math.Sin(6 * sourceLatitude);
            double SIN4FI = Math.Sin(4 * sourceLatitude);
            double SIN2FI = Math.Sin(2 * sourceLatitude);
            double SINFI = Math.Sin(sourceLatitude);

            // g, c, e and a1 are the coefficients of the arc-length series in e_2.
            double g = (35 * Math.Pow(e_2, 3)) / 3072;
            double c = 0.05859375 * (Math.Pow(e_2, 2) + 3 * (Math.Pow(e_2, 3) / 4));
            double e = 0.375 * (e_2 + Math.Pow(e_2, 2) / 4 + (15 * Math.Pow(e_2, 3)) / 128);
            double a1 = 1 - e_2 / 4 - 3 * Math.Pow(e_2, 2) / 64 - 5 * Math.Pow(e_2, 3) / 256;
            double fiG = a * (a1 * sourceLatitude - e * SIN2FI + c * SIN4FI - g * SIN6FI);

            double t5 = ni * SINFI * Math.Pow(delta, 8) / 40320 * Math.Pow(COS, 7) * (1385 - 3111 * Math.Pow(TAN, 2) + 543 * Math.Pow(TAN, 4) - Math.Pow(TAN, 6));
            double t4 = ni * SINFI * Math.Pow(delta, 6) / 720 * Math.Pow(COS, 5) * (8 * Math.Pow(eta, 4) * (11 - 24 * Math.Pow(TAN, 2)) - 28 * Math.Pow(eta, 3) * (1 - 6 * Math.Pow(TAN, 2)) + Math.Pow(eta, 2) * (1 - 32 * Math.Pow(TAN, 2)) - eta * (2 * Math.Pow(TAN, 2)) + Math.Pow(TAN, 4));
            double t2 = ni * SINFI * Math.Pow(delta, 4) / 24 * Math.Pow(COS, 3) * (4 * Math.Pow(eta, 2) + eta - Math.Pow(TAN, 2));
            return ((ni * SINFI * (Math.Pow(delta, 2) / 2)) * COS + t2 + t4 + t5 + fiG) * k0;
        }

        /// <summary>
        /// Computes latitude in closed form with no iteration. p is the distance from the Z axis,
        /// and phi_p is an auxiliary angle from a·Z against b·p. The final atan corrects Z by
        /// es_2·b·sin³ and p by e_2·a·cos³ of that angle. For example, (a, 0, 0) gives phi_p 0, C 0
        /// and latitude 0, while the origin gives 0/0 and so NaN.
        /// </summary>
        private static double CalculateLatitude(Geocentric source)
        {
            double p = Math.Pow(source.X, 2) + Math.Pow(source.Y, 2);
            p = Math.Sqrt(p);

            double teta = b * p;

            double AA = a * source.Z;
            double phi_p = Math.Atan(AA / teta);

            double A = Math.Sin(phi_p);
            A = Math.Pow(A, 3);

            double B = Math.Cos(phi_p);
            B = Math.Pow(B, 3);

            double A1 = es_2 * b * A;
            double A2 = e_2 * a * B;

            double C = (source.Z + A1);
            double D = p - A2;

            return Math.Atan(C / D) * 57.29577951308232;
        }

        private static double CalculateX(Geographical source)
        {
            double phi = source.Latitude * (Math.PI / 180);
            double lambda = source.Longitude * (Math.PI / 180);

            // X = (N + H)·cosφ·cosλ with N = a/sqrt(1 − e_2·sin²φ). Latitude 0, longitude 0 and H
            // 0 give X = a, and CalculateY gives 0.
            return (a / Math.Sqrt(1 - e_2 * Math.Pow(Math.Sin(phi), 2)) + source.H) * Math.Cos(phi) * Math.Cos(lambda);
        }

        private static double CalculateY(Geographical source)
        {
            double phi = source.Latitude * (Math.PI / 180);
            double lambda = source.Longitude * (Math.PI / 180);

            return (a / Math.Sqrt(1 - e_2 * Math.Pow(Math.Sin(phi), 2)) + source.H) * Math.Cos(phi) * Math.Sin(lambda);
        }

        private static double CalculateZ(Geographical source)
        {
            double phi = source.Latitude * (Math.PI / 180);

            // Z uses N·(1 − e_2) instead of N, so at latitude 90 and H 0 the result is a·sqrt(1 −
            // e_2), which equals b.
            return (a / Math.Sqrt(1 - e_2 * Math.Pow(Math.Sin(phi), 2)) * (1 - e_2) + source.H) * Math.Sin(phi);
        }

        /// <summary>
        /// Inverse projection: N and E are the scaled easting offset and northing. Ch and Sh are
        /// cosh N and sinh N built from Math.Exp, which makes sinD and cosD the real and imaginary
        /// parts of sin(E + iN). d1 feeds ln tan(45° + d1/2), and the c0..c3 series corrects it
        /// inside expr6. The last series in e_2 turns the recovered angle c into latitude in
        /// degrees.
        /// </summary>
        private static double CalculateLatitude(UTM source)
        {
            double N = (source.Est - foEst) * m;
            double E = source.Nord * m;
            double Ch = (Math.Exp(N) + Math.Exp(-N)) * 0.5;

            double Sh = (Math.Exp(N) - Math.Exp(-N)) * 0.5;


            double sinD = Ch * Math.Sin(E);
            double cosD = Sh * Math.Cos(E);

            double d1_sen = Math.Sin(E) / Ch;

            // atan(s/sqrt(1 − s²)) equals asin(s). At |s| = 1 the division gives infinity and
            // Math.Atan returns ±π/2.
            double d1 = Math.Atan(d1_sen / Math.Sqrt(1 - Math.Pow(d1_sen, 2)));


            double d2 = Math.Atan(Sh / Math.Cos(E));

            double c0 = e_2 / 4 + 0.0468750 * Math.Pow(e_2, 2) + 0.01953125 * Math.Pow(e_2, 3) + 0.010679848651287684 * Math.Pow(e_2, 4);
            double c1 = Math.Pow(e_2, 2) / 24 + 0.045572916666666664 * Math.Pow(e_2, 3) + 0.046223958333333336 * Math.Pow(e_2, 4);
            double c2 = 0.02186639118457300 * Math.Pow(e_2, 3) + 0.052745136019283746 * Math.Pow(e_2, 4);
            double c3 = 0.02043917256985438800 * Math.Pow(e_2, 4);

            double expr6 = Math.Exp((Math.Log(Math.Tan(45 * Math.PI / 180 + d1 / 2), Math.E)) - c0 * sinD + c1 * (Math.Pow(sinD, 3) - 3 * sinD *
                Math.Pow(cosD, 2)) - c2 * (Math.Pow(sinD, 5) - 10 * Math.Pow(sinD, 3) * Math.Pow(cosD, 2) + 5 * sinD * Math.Pow(cosD, 4)) + c3 * (Math.Pow(sinD, 7) -
                21 * Math.Pow(sinD, 5) * Math.Pow(cosD, 2) + 35 * Math.Pow(sinD, 3) * Math.Pow(cosD, 4) - 7 * sinD * Math.Pow(cosD, 6)));

            // Inverts the ln tan(45° + x/2) form, which gives c in radians.
            double c = (Math.Atan((expr6)) - 45 * Math.PI / 180) * 2;
            double latitude = (c + e_2 / 2 * Math.Sin(2 * c) * (1 + e_2 + Math.Pow(e_2, 2) + Math.Pow(e_2, 3) - 0.16666666666666666 * (7 * e_2 + 17 * Math.Pow(e_2, 2) + 30 * Math.Pow(e_2, 3)) * Math.Pow(Math.Sin(c), 2) + 0.008333333333333333 * (224 * Math.Pow(e_2, 2) + 889 * Math.Pow(e_2, 3)) * Math.Pow(
                    Math.Sin(c), 4) - 3.396031746031746 * Math.Pow(e_2, 3) * Math.Pow(Math.Sin(c), 6))) * 180 / Math.PI;

            return latitude;

        }

        private static double CalculateLongitude(Geocentric source)
        {
            // Math.Atan of the ratio returns only -90 to 90 degrees. X = 0 with a nonzero Y gives
            // ±90, and X = Y = 0 gives NaN.
            return Math.Atan(source.Y / source.X) * 57.29577951308232;
        }


        /// <summary>
        /// Longitude = d2 = atan(sinh N / cos E) plus a c0..c3 correction series in sinD and cosD,
        /// converted to degrees and offset by ang_f32. For example, easting 500000 gives N 0, so Sh
        /// and cosD are 0, every correction term vanishes and the result is exactly 9.
        /// </summary>
        private static double CalculateLongitude(UTM source)
        {
            double N = (source.Est - foEst) * m;
            double E = source.Nord * m;
            double Ch = (Math.Exp(N) + Math.Exp(-N)) * 0.5;

            double Sh = (Math.Exp(N) - Math.Exp(-N)) * 0.5;


            double sinD = Ch * Math.Sin(E);
            double cosD = Sh * Math.Cos(E);

            double d1_sen = Math.Sin(E) / Ch;

            double d1 = Math.Atan(d1_sen / Math.Sqrt(1 - Math.Pow(d1_sen, 2)));


            double d2 = Math.Atan(Sh / Math.Cos(E));

            double c0 = e_2 / 4 + 0.0468750 * Math.Pow(e_2, 2) + 0.01953125 * Math.Pow(e_2, 3) + 0.010679848651287684 * Math.Pow(e_2, 4);
            double c1 = Math.Pow(e_2, 2) / 24 + 0.045572916666666664 * Math.Pow(e_2, 3) + 0.046223958333333336 * Math.Pow(e_2, 4);
            double c2 = 0.021866391184573 * Math.Pow(e_2, 3) + 0.052745136019283746 * Math.Pow(e_2, 4);
            double c3 = 0.020439172569854388 * Math.Pow(e_2, 4);

            double expr6 = Math.Exp((Math.Log(Math.Tan(45 * Math.PI / 180 + d1 / 2), Math.E)) - c0 * sinD + c1 * (Math.Pow(sinD, 3) - 3 * sinD *
                Math.Pow(cosD, 2)) - c2 * (Math.Pow(sinD, 5) - 10 * Math.Pow(sinD, 3) * Math.Pow(cosD, 2) + 5 * sinD * Math.Pow(cosD, 4)) + c3 * (Math.Pow(sinD, 7) -
                21 * Math.Pow(sinD, 5) * Math.Pow(cosD, 2) + 35 * Math.Pow(sinD, 3) * Math.Pow(cosD, 4) - 7 * sinD * Math.Pow(cosD, 6)));

            double longitude = d2 - c0 * cosD + c1 * (3 * Math.Pow(sinD, 2) * cosD - Math.Pow(cosD, 3)) - c2 * (5 * Math.Pow(sinD, 4) * cosD - Math.Pow(sinD, 2) *
                Math.Pow(cosD, 3) + Math.Pow(cosD, 5)) + c3 * (7 * Math.Pow(sinD, 6) * cosD - 35 * Math.Pow(sinD, 4) * Math.Pow(cosD, 3) + 21 * Math.Pow(sinD, 2) * Math.Pow(cosD, 5) - Math.Pow(cosD, 7));

            return (longitude * 180 / Math.PI + ang_f32);
        }

        /// <summary>
        /// Repeats the steps of CalculateLatitude(Geocentric) to get phi, then computes h = p / cos
        /// φ − a/S, the distance along the normal minus N. For example, (a, 0, 0) gives p = a, phi
        /// 0, S 1 and h 0.
        /// </summary>
        private static double CalculateH(Geocentric source)
        {
            double p = Math.Pow(source.X, 2) + Math.Pow(source.Y, 2);
            p = Math.Sqrt(p);

            double teta = b * p;

            double AA = a * source.Z;
            double phi_p = Math.Atan(AA / teta);

            double A = Math.Sin(phi_p);
            A = Math.Pow(A, 3);

            double B = Math.Cos(phi_p);
            B = Math.Pow(B, 3);

            double A1 = es_2 * b * A;
            double A2 = e_2 * a * B;

            double C = (source.Z + A1);
            double D = p - A2;

            double phi = Math.Atan(C / D);

            double sen = Math.Sin(phi);
            double cos = Math.Cos(phi);

            double S = Math.Sqrt(1 - e_2 * sen * sen);

            return p / cos - a / S;
        }
    }
}
