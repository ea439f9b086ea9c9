/*
 * Holds shared constants and derived geodetic values: the static fields turn a reference latitude
 * FI into radians and derive from it the curvature terms W, granN, RO and RG, which Util's
 * scale-factor formulas read.
 */
using System;

namespace IT.JALNORIA.Util
{
    /// <summary>
    /// Summary description for Costanti.
    /// </summary>
    public class Costanti
    {
        public const double PI = 3.14159265358979323846;
        public static double RGC = 200.0/PI;
        public const double FUSO_OVEST     = 2010000.0;
        public const double A = 6378388.0;
        public const double DBL_EPSILON = 2.220446049250313E-16;
        /// <summary>
        /// Static fields initialize in textual order, so FI must stay above W, granN, R, RO and RG,
        /// which all read it.
        /// </summary>
        public static double FI = Util.daRadiantiAGradi(41.552551)/RGC;
        public static double W = Math.Sqrt( 1-0.00672267 * Math.Pow(Math.Sin(FI), 2 ));
        public static double granN = A/W;
        public static double R = A*Math.Cos(FI)/W;
        public static double RO = 6335508.202344039 / (Math.Pow(W, 3));
        public static double GN = A/W;
        public static double RG = Math.Sqrt( RO * GN ); 


        public static string TMP = System.Environment.CurrentDirectory + "\\Temp\\";

        public static int MAXPUNTIESCLUSI = 128;


        //** gestione scala 1000 e 500 ** 11-11-2014
        public const int EST_MEDIA_INF=600000;			
        public const int EST_MEDIA_SUP=800000;			
        public const double RAGGIO_SFERA_OSCULATRICE = 6379180.0;
	
    }
}
