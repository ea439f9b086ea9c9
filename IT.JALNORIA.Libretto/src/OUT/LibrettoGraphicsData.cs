/*
 * Carries the data for one libretto image: text labels, two PointF corners of a frame (lower-left
 * and upper-right), the scale kept as text and the image file path. PointF stores its coordinates
 * as single-precision floats.
 */
using System.Drawing;

namespace IT.JALNORIA.Libretto.OUT
{
    public class LibrettoGraphicsData
    {
        public string Libretto
        {
            get;
            set;
        }

        public string ComCat
        {
            get;
            set;
        }

        public string Particelle
        {
            get;
            set;
        }

        public PointF RiquadroPuntoBassoSinistra
        {
            get;
            set;
        }
        
        public PointF RiquadroPuntoAltoDestra
        {
            get;
            set;
        }

        public string Scala
        {
            get;
            set;
        }

        public string ImageFilePath
        {
            get;
            set;
        }

    }
}
