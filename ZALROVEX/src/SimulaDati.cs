/*
 * Builds a test data set for the base elaboration type: points read from a semicolon-separated
 * file, three fixed polylines built in code, and survey schema lines read from a second file. The
 * constructor creates the three lists first, because AddPoints and AddPoligonali only append to
 * them, and then fills them in that order. The schema collection is not created here; AddSchema
 * only adds entries to it.
 */
using System;
using System.Collections.Generic;
using System.Text;
using IT.JALNORIA.Libretto.ELAB;
using System.IO;

namespace ZALROVEX
{
    class SimulaDati : Elaborazione
    {
        /// <summary>
        /// Tells whether a point name is a plain number by parsing it as a 16-bit integer: "101"
        /// and "-5" give true, while "PF01", an empty field and "70000" (beyond the short range)
        /// give false.
        /// </summary>
        private bool IsNumber(string Valore)
        {
            short provv;
            return (short.TryParse(Valore, out provv));
        }

        public SimulaDati(string FileName, string FileName2) 
        {
            
            PFRilevati = new List<PuntoFiducialeRilevato>();
            CoordinatePunti = new List<CoordinatePunto>();
            Poligonali = new List<Poligonale>();

            AddPoints(FileName);
            AddPoligonali();
            AddSchema(FileName2);
        }

        private void AddPoints(string FileName)
        {
            using (StreamReader sr = new StreamReader(FileName, Encoding.Default))
            {
                while (sr.Peek() >= 0)
                {
                    // Every line is split on semicolons and no header line is skipped. A numbered
                    // point needs at least five fields and any other point at least four, or the
                    // indexing throws. double.Parse uses the current culture, so the decimal
                    // separator in the file must match it.
                    string[] line = sr.ReadLine().Split(';');
                    // A numeric first field makes the row a computed coordinate with its errors.
                    // For example, "101;5000.12;0.02;1200.50;0.03" gives north 5000.12, north
                    // error 0.02, east 1200.50 and east error 0.03.
                    if(IsNumber(line[0]))
                    {
                        CoordinatePunto cp = new CoordinatePunto();
                        cp.CoordinataNord = double.Parse(line[1]);
                        cp.SqmCoordinataNord = double.Parse(line[2]);
                        cp.CoordinataEst = double.Parse(line[3]);
                        cp.SqmCoordinataEst = double.Parse(line[4]);

                        cp.NomePunto = line[0];

                        CoordinatePunti.Add(cp);
                    }
                    else
                    {
                        // Any other name is taken as a surveyed fiducial point. Only fields 1 and
                        // 3 (north and east) are read, and the error fields are ignored.
                        PuntoFiducialeRilevato pr = new PuntoFiducialeRilevato();
                        pr.CoordinataNord = double.Parse(line[1]);
                        pr.CoordinataEst = double.Parse(line[3]);
                        pr.Nome = line[0];

                        PFRilevati.Add(pr);
                    }
                }
                sr.Close();
            }
        }

        /// <summary>
        /// Builds three fixed polylines by vertex name. The first has seven vertices and starts and
        /// ends on "201", so it is closed. The second has four vertices and the third six, and both
        /// are open.
        /// </summary>
        private void AddPoligonali()
        {
            Poligonale Poligonale = new Poligonale();

            Poligonale.Vertici = new List<Vertice>();
            Vertice Vertice = new Vertice();
            Vertice.IdentificativoVertice= 0;
            Vertice.Nome = "201";
            Vertice.TipoLinea = "A";
            Poligonale.Vertici.Add(Vertice);

            Vertice = new Vertice();
            Vertice.IdentificativoVertice = 1;
            Vertice.Nome = "202";
            Vertice.TipoLinea = "$";
            Poligonale.Vertici.Add(Vertice);

            Vertice = new Vertice();
            Vertice.IdentificativoVertice = 2;
            Vertice.Nome = "203";
            Vertice.TipoLinea = "A";
            Poligonale.Vertici.Add(Vertice);

            Vertice = new Vertice();
            Vertice.IdentificativoVertice = 3;
            Vertice.Nome = "204";
            Vertice.TipoLinea = "A";
            Poligonale.Vertici.Add(Vertice);

            Vertice = new Vertice();
            Vertice.IdentificativoVertice = 4;
            Vertice.Nome = "205";
            Vertice.TipoLinea = "A";
            Poligonale.Vertici.Add(Vertice);

            Vertice = new Vertice();
            Vertice.IdentificativoVertice = 5;
            Vertice.Nome = "101";
            Vertice.TipoLinea = "A";
            Poligonale.Vertici.Add(Vertice);

            Vertice = new Vertice();
            Vertice.IdentificativoVertice = 6;
            Vertice.Nome = "201";
            Vertice.TipoLinea = "A";
            Poligonale.Vertici.Add(Vertice);

            Poligonali.Add(Poligonale);

            Poligonale = new Poligonale();

            Poligonale.Vertici = new List<Vertice>();
            Vertice = new Vertice();
            Vertice.IdentificativoVertice = 0;
            Vertice.Nome = "104";
            Vertice.TipoLinea = "36";
            Poligonale.Vertici.Add(Vertice);

            Vertice = new Vertice();
            Vertice.IdentificativoVertice = 1;
            Vertice.Nome = "207";
            Vertice.TipoLinea = "68";
            Poligonale.Vertici.Add(Vertice);

            Vertice = new Vertice();
            Vertice.IdentificativoVertice = 2;
            Vertice.Nome = "208";
            Vertice.TipoLinea = "65";
            Poligonale.Vertici.Add(Vertice);

            Vertice = new Vertice();
            Vertice.IdentificativoVertice = 3;
            Vertice.Nome = "209";
            Vertice.TipoLinea = "65";
            Poligonale.Vertici.Add(Vertice);


            Poligonali.Add(Poligonale);
            Poligonale = new Poligonale();

            Poligonale.Vertici = new List<Vertice>();
            Vertice = new Vertice();
            Vertice.IdentificativoVertice = 0;
            Vertice.Nome = "210";
            Vertice.TipoLinea = "65";
            Poligonale.Vertici.Add(Vertice);

            Vertice = new Vertice();
            Vertice.IdentificativoVertice = 1;
            Vertice.Nome = "211";
            Vertice.TipoLinea = "65";
            Poligonale.Vertici.Add(Vertice);

            Vertice = new Vertice();
            Vertice.IdentificativoVertice = 2;
            Vertice.Nome = "212";
            Vertice.TipoLinea = "65";
            Poligonale.Vertici.Add(Vertice);

            Vertice = new Vertice();
            Vertice.IdentificativoVertice = 3;
            Vertice.Nome = "213";
            Vertice.TipoLinea = "65";
            Poligonale.Vertici.Add(Vertice);

            Vertice = new Vertice();
            Vertice.IdentificativoVertice = 3;
            Vertice.Nome = "214";
            Vertice.TipoLinea = "65";
            Poligonale.Vertici.Add(Vertice);

            Vertice = new Vertice();
            Vertice.IdentificativoVertice = 3;
            Vertice.Nome = "215";
            Vertice.TipoLinea = "65";
            Poligonale.Vertici.Add(Vertice);

            Poligonali.Add(Poligonale);

        }

        /// <summary>
        /// Reads the second file line by line. Each whole line, unsplit, becomes one schema entry
        /// holding that text as its single item, and a blank line still yields an entry with empty
        /// text.
        /// </summary>
        private void AddSchema(string FileName2)
        {
            using (StreamReader sr = new StreamReader(FileName2, Encoding.Default))
            {
                while (sr.Peek() >= 0)
                {
                    string Punti = sr.ReadLine();

                    SchemaRilievo sr1 = new SchemaRilievo();
                    sr1.Punti.Add(Punti);

                    SchemaRilievo.Add(sr1);
                }
                sr.Close();
            }

        }

    }
}
