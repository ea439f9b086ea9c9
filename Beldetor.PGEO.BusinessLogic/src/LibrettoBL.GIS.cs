/*
 * Turns an Elaborazione result into plain-text reports, and inserts new rows into a Libretto.
 * GetProcessedPolygons starts with the text from GetProcessedResults. It then adds three optional
 * sections: the polygon header with per-vertex readings and observed-point tables, the traverse
 * tables drawn as ASCII grids from DataTable rows, and the closing lines. GetProcessedAreas lists
 * each area with a 1-based number, or gives one message when there are none. AppendGISUpdates
 * finds where the first Riga7 and Riga8 rows sit, then inserts Riga4/Riga5 rows ahead of the first
 * and Riga7 rows ahead of the second. All grid cells are padded through EqualizeText, and labels
 * come from the project resources.
 */
using System;
using System.Collections.Generic;
using System.Text;
using Beldetor.PGEO.BusinessLogicInterface;
using Beldetor.PGEO.DataAccessInterface;
using IT.JALNORIA.Libretto.ELAB;
using System.Data;
using Beldetor.PGEO.Common;
using IT.JALNORIA.Libretto.DAT;
using Aspose.Words;
using System.Windows.Forms;
using System.Diagnostics;

namespace Beldetor.PGEO.BusinessLogic
{
    public partial class LibrettoBL : ILibrettoBL, Beldetor.Base.BusinessLogic.IBusinessLogic
    {
        #region ILibrettoBL Members

        /// <summary>
        /// Builds the polygon report as one string; every piece is added with AppendLine, so each
        /// line ends in a newline. There are three optional sections. The header block runs only
        /// when testaPoligonali is set, the grids only when tPoligonali has entries, and the
        /// closing lines only when CodaPoligonali is set. librettoOut and its Testi are
        /// dereferenced without checks, so both must be non-null.
        /// </summary>
        public string GetProcessedPolygons(IT.JALNORIA.Libretto.ELAB.Elaborazione librettoOut)
        {

            
            StringBuilder retSb = new StringBuilder();
            // esito starts at Information and is passed by ref, so GetProcessedResults may change
            // it; only the text that call returns goes into the report.
            EventLogEntryType esito = EventLogEntryType.Information;
            // The general results text always comes first, so every polygon section below follows
            // it.
            retSb.AppendLine(GetProcessedResults(librettoOut, ref esito));

            // A null testaPoligonali skips the whole header block: no preamble, no per-polygon
            // vertex listing and no join-point tables.
            if (librettoOut.Testi.testaPoligonali != null)
            {
                // A blank line separates the header block from the results text above it.
                retSb.AppendLine("");

                if (librettoOut.Testi.testaPoligonali.Preambolo != null)
                {
                    foreach (string riga in librettoOut.Testi.testaPoligonali.Preambolo)
                    {
                        // Bare \n breaks inside a preamble string become \r\n, matching the CRLF
                        // line ends AppendLine writes on Windows, so the report's line endings
                        // stay uniform.
                        retSb.AppendLine(riga.Replace("\n", "\r\n"));
                    }
                }

                // Only Preambolo is null-checked in this block; Poligonali, and each polygon's
                // Vertici below, must be present whenever testaPoligonali is set.
                foreach (PoligonaleOut rigaPoligonale in librettoOut.Testi.testaPoligonali.Poligonali)
                {
                    // Each polygon opens with a blank line, then its number and its vertex count
                    // filled into the resource format strings.
                    retSb.AppendLine(""); 
                    retSb.AppendLine(String.Format(Properties.Resources.ProcessingPolygonNumber, rigaPoligonale.Nr));
                    retSb.AppendLine(String.Format(Properties.Resources.ProcessingVertexNumber, rigaPoligonale.NVertici));
                    

                    // Vertices are listed in their stored order; each gets a name line, optional
                    // backward and forward readings, and an optional observed-point table.
                    foreach (VerticeOut vertice in rigaPoligonale.Vertici)
                    {
                        retSb.AppendLine(String.Format(Properties.Resources.ProcessingVertexName, vertice.Nome));
                        
                        // The backward lines appear only when PuntoIndietro has text; null and
                        // empty both skip all three lines.
                        if (!String.IsNullOrEmpty(vertice.PuntoIndietro))
                        {
                            retSb.AppendLine(String.Format(Properties.Resources.ProcessingPointBackward, vertice.PuntoIndietro ));
                            // A value of -1 marks a missing reading and prints the
                            // ProcessingAbsence text. Otherwise "0.####" gives at most four
                            // decimals with trailing zeros dropped, so 123.456789 prints as
                            // "123.4568" and 90 as "90". The decimal separator follows the current
                            // culture.
                            retSb.AppendLine(String.Format(Properties.Resources.ProcessingAzimutBackward , vertice.AzimutIndietro  == -1 ? Properties.Resources.ProcessingAbsence : vertice.AzimutIndietro.ToString("0.####") ));
                            retSb.AppendLine(String.Format(Properties.Resources.ProcessingDistanceBackward , vertice.DistanzaIndietro == -1 ? Properties.Resources.ProcessingAbsence: vertice.DistanzaIndietro.ToString("0.####") ));
                        }

                        // The forward block mirrors the backward one and follows it. A vertex with
                        // both neighbours prints both blocks; an end vertex may print only one.
                        if (!String.IsNullOrEmpty(vertice.PuntoAvanti))
                        {
                            retSb.AppendLine(String.Format(Properties.Resources.ProcessingPointForward, vertice.PuntoAvanti));
                            retSb.AppendLine(String.Format(Properties.Resources.ProcessingAzimutForward, vertice.AzimutAvanti == -1 ? Properties.Resources.ProcessingAbsence : vertice.AzimutAvanti.ToString("0.####")));
                            retSb.AppendLine(string.Format(Properties.Resources.ProcessingDistanceForward , vertice.DistanzaAvanti  == -1 ? Properties.Resources.ProcessingAbsence: vertice.DistanzaAvanti.ToString("0.####") ));
                        }

						//Width of the point column
                    	int vertexColumnLength = 30;

                    	//Width of the direction and distance columns
						int directionColumnLength = 12;

                        // The table is written only when the list has entries. A centred header
                        // row comes first, then one row per point, padded to widths 30, 12 and 12
                        // from the two locals above.
                        if (vertice.PuntiFiducialiOsservati != null && vertice.PuntiFiducialiOsservati.Count > 0)
                        {
                            retSb.AppendLine(String.Format("{0}{1}{2}",
                                                            EqualizeText(Beldetor.PGEO.BusinessLogic.Properties.Resources.ProcessingObservedPF
                                                            , ' '
                                                            , vertexColumnLength
                                                            , HorizontalAlignment.Center), 
                                                            EqualizeText(Beldetor.PGEO.BusinessLogic.Properties.Resources.ProcessingPFDirection
                                                            , ' '
                                                            , directionColumnLength
                                                            , HorizontalAlignment.Center),
                                                            EqualizeText(Beldetor.PGEO.BusinessLogic.Properties.Resources.ProcessingPFDistance
                                                            , ' '
                                                            , directionColumnLength
                                                            , HorizontalAlignment.Center)));

                            // Each observed point prints its name, direction and distance in the
                            // same three column widths as the header, so the cells line up under
                            // the titles.
                            foreach (PuntoFiducialeOsservato pfv in vertice.PuntiFiducialiOsservati)
                            {
                                retSb.AppendLine(String.Format("{0}{1}{2}", 
                                                                EqualizeText(pfv.Punto
                                                                , ' '
                                                                , vertexColumnLength
                                                                , HorizontalAlignment.Center),
                                                                EqualizeText(pfv.Direzione == -1 ? "-------" : pfv.Direzione.ToString("0.####")
                                                                , ' '
                                                                , directionColumnLength
                                                                , HorizontalAlignment.Center),
                                                                EqualizeText(pfv.Distanza == -1 ? "-------" : pfv.Distanza.ToString("0.####")
                                                                , ' '
                                                                , directionColumnLength
                                                                , HorizontalAlignment.Center)));
                            }
                        }
                    }
                    // After all vertices come the join points in a fixed order: start, second
                    // vertex, penultimate vertex, end. Each name line is followed by its own
                    // observed-point table when that list has entries.
                    retSb.AppendLine(Beldetor.PGEO.BusinessLogic.Properties.Resources.ProcessingJoinPoint);
                    retSb.AppendLine(String.Format(Beldetor.PGEO.BusinessLogic.Properties.Resources.ProcessingStartJoinPoint,rigaPoligonale.PuntoAttaccoIniziale ));
                    if (rigaPoligonale.PuntiFiducialiOsservatiPrimoVert != null
                        && rigaPoligonale.PuntiFiducialiOsservatiPrimoVert.Count > 0)
                    {
                        // The literals 30 and 12 equal vertexColumnLength and
                        // directionColumnLength above. They keep these tables aligned with the
                        // per-vertex tables, so a width change has to be made in every one of
                        // these places.
                        retSb.AppendLine(String.Format("{0}{1}{2}", 
                                                        EqualizeText(Beldetor.PGEO.BusinessLogic.Properties.Resources.ProcessingObservedPF
                                                        , ' '
                                                        , 30
                                                        , HorizontalAlignment.Center),
                                                        EqualizeText(Beldetor.PGEO.BusinessLogic.Properties.Resources.ProcessingPFDirection
                                                        , ' '
                                                        , 12
                                                        , HorizontalAlignment.Center),
                                                        EqualizeText(Beldetor.PGEO.BusinessLogic.Properties.Resources.ProcessingPFDistance
                                                        , ' '
                                                        , 12
                                                        , HorizontalAlignment.Center)));

                        // Same row layout as the per-vertex tables, fed from the list stored for
                        // the first vertex (PuntiFiducialiOsservatiPrimoVert).
                        foreach (PuntoFiducialeOsservato pfv in rigaPoligonale.PuntiFiducialiOsservatiPrimoVert)
                        {
                            retSb.AppendLine(String.Format("{0}{1}{2}", 
                                                            EqualizeText(pfv.Punto
                                                            , ' '
                                                            , 30
                                                            , HorizontalAlignment.Center),
                                                            EqualizeText(pfv.Direzione == -1 ? "-------" : pfv.Direzione.ToString("0.####") 
                                                            , ' '
                                                            , 12
                                                            , HorizontalAlignment.Center), 
                                                            EqualizeText(pfv.Distanza == -1 ? "-------" : pfv.Distanza.ToString("0.####") 
                                                            , ' '
                                                            , 12
                                                            , HorizontalAlignment.Center)));
                        }
                    }

                    // The second vertex's name is followed by the table built from
                    // PuntiFiducialiOsservatiSecVert, using the same header and widths.
                    retSb.AppendLine(String.Format(Beldetor.PGEO.BusinessLogic.Properties.Resources.ProcessingSecondJoinPoint,rigaPoligonale.SecondoVertice ));
                    if (rigaPoligonale.PuntiFiducialiOsservatiSecVert != null
                        && rigaPoligonale.PuntiFiducialiOsservatiSecVert.Count > 0)
                    {
                        retSb.AppendLine(String.Format("{0}{1}{2}", 
                                                        EqualizeText(Beldetor.PGEO.BusinessLogic.Properties.Resources.ProcessingObservedPF
                                                        , ' '
                                                        , 30
                                                        , HorizontalAlignment.Center),
                                                        EqualizeText(Beldetor.PGEO.BusinessLogic.Properties.Resources.ProcessingPFDirection
                                                        , ' '
                                                        , 12
                                                        , HorizontalAlignment.Center),
                                                        EqualizeText(Beldetor.PGEO.BusinessLogic.Properties.Resources.ProcessingPFDistance
                                                        , ' '
                                                        , 12
                                                        , HorizontalAlignment.Center)));

                        foreach (PuntoFiducialeOsservato pfv in rigaPoligonale.PuntiFiducialiOsservatiSecVert)
                        {
                            retSb.AppendLine(String.Format("{0}{1}{2}",
                                                            EqualizeText(pfv.Punto
                                                            , ' '
                                                            , 30
                                                            , HorizontalAlignment.Center),
                                                            EqualizeText(pfv.Direzione == -1 ? "-------" : pfv.Direzione.ToString("0.####") 
                                                            , ' '
                                                            , 12
                                                            , HorizontalAlignment.Center),
                                                            EqualizeText(pfv.Distanza == -1 ? "-------" : pfv.Distanza.ToString("0.####") 
                                                            , ' '
                                                            , 12
                                                            , HorizontalAlignment.Center)));
                        }
                    }

					// The penultimate vertex uses PuntiFiducialiOsservatiPenultimo, with the same
					// null-or-empty check as the other join points.
					retSb.AppendLine(String.Format(Beldetor.PGEO.BusinessLogic.Properties.Resources.ProcessingPenultimateJointPoint
												, rigaPoligonale.PenultimoVertice));
								
                    if (rigaPoligonale.PuntiFiducialiOsservatiPenultimo != null
                        && rigaPoligonale.PuntiFiducialiOsservatiPenultimo.Count > 0)
                    {
                        retSb.AppendLine(String.Format("{0}{1}{2}",
                                                        EqualizeText(Beldetor.PGEO.BusinessLogic.Properties.Resources.ProcessingObservedPF,
                                                        ' ',
                                                        30,
                                                        HorizontalAlignment.Center),
                                                        EqualizeText(Beldetor.PGEO.BusinessLogic.Properties.Resources.ProcessingPFDirection,
                                                        ' ',
                                                        12,
                                                        HorizontalAlignment.Center),
                                                        EqualizeText(Beldetor.PGEO.BusinessLogic.Properties.Resources.ProcessingPFDistance,
                                                        ' ',
                                                        12,
                                                        HorizontalAlignment.Center)));

                        foreach (PuntoFiducialeOsservato pfv in rigaPoligonale.PuntiFiducialiOsservatiPenultimo)
                        {
                            retSb.AppendLine(String.Format("{0}{1}{2}",
                                                            EqualizeText(pfv.Punto,
                                                            ' ',
                                                            30,
                                                            HorizontalAlignment.Center),
                                                            EqualizeText(pfv.Direzione == -1 ? "-------" : pfv.Direzione.ToString("0.####"),
                                                            ' ',
                                                            12,
                                                            HorizontalAlignment.Center),
                                                            EqualizeText(pfv.Distanza == -1 ? "-------" : pfv.Distanza.ToString("0.####"),
                                                            ' ',
                                                            12,
                                                            HorizontalAlignment.Center)));
                        }
                    }

                    // The end join point closes the polygon's section; its table comes from
                    // PuntiFiducialiOsservatiUltimo, after which the loop moves to the next
                    // polygon.
                    retSb.AppendLine(String.Format(Beldetor.PGEO.BusinessLogic.Properties.Resources.ProcessingEndJoinPoint, rigaPoligonale.PuntoAttaccoFinale));
                    if (rigaPoligonale.PuntiFiducialiOsservatiUltimo != null
                        && rigaPoligonale.PuntiFiducialiOsservatiUltimo.Count > 0)
                    {
                        retSb.AppendLine(String.Format("{0}{1}{2}",
                                                        EqualizeText(Beldetor.PGEO.BusinessLogic.Properties.Resources.ProcessingObservedPF,
                                                        ' ',
                                                        30,
                                                        HorizontalAlignment.Center),
                                                        EqualizeText(Beldetor.PGEO.BusinessLogic.Properties.Resources.ProcessingPFDirection,
                                                        ' ',
                                                        12,
                                                        HorizontalAlignment.Center),
                                                        EqualizeText(@Beldetor.PGEO.BusinessLogic.Properties.Resources.ProcessingPFDistance,
                                                        ' ',
                                                        12,
                                                        HorizontalAlignment.Center)));

                        foreach (PuntoFiducialeOsservato pfv in rigaPoligonale.PuntiFiducialiOsservatiUltimo)
                        {
                            retSb.AppendLine(String.Format("{0}{1}{2}",
                                                            EqualizeText(pfv.Punto,
                                                            ' ',
                                                            30,
                                                            HorizontalAlignment.Center),
                                                            EqualizeText(pfv.Direzione == -1 ? "-------" : pfv.Direzione.ToString("0.####"),
                                                            ' ',
                                                            12,
                                                            HorizontalAlignment.Center),
                                                            EqualizeText(pfv.Distanza == -1 ? "-------" : pfv.Distanza.ToString("0.####"),
                                                            ' ',
                                                            12,
                                                            HorizontalAlignment.Center)));
                        }
                    }
                }
            }

            // A null or empty tPoligonali skips the grid section; any closing lines are still
            // added below.
            if (librettoOut.Testi.tPoligonali != null && librettoOut.Testi.tPoligonali.Count > 0)
            {
                retSb.AppendLine("");
                foreach (TablesPoligonali tablePolEl in librettoOut.Testi.tPoligonali)
                {
                    // Each table is written in four parts: a blank line, its BeforeTable text, the
                    // grid, then its AfterTable text.
                    retSb.AppendLine("");
                    if (tablePolEl.BeforeTable != null)
                    {
                        foreach (string beforeTableEl in tablePolEl.BeforeTable)
                        {
                            retSb.AppendLine(beforeTableEl.Replace("\n", "\r\n"));
                        }
                    }

                    // The grid is drawn only for a non-null DataTable with at least one row. A
                    // table without rows still prints its BeforeTable and AfterTable text.
                    if (tablePolEl.tablePoligonali != null && tablePolEl.tablePoligonali.Rows.Count > 0)
                    {

                        // TablesPoligonaliChiuse selects a six-column layout; any other
                        // TablesPoligonali gets eight columns with x and y. For six columns,
                        // 15+11+11+14+11+11 = 73 characters of cells plus 5 inner pipes gives 78,
                        // the length of the dash rule between the corner '+' signs.
                        if (tablePolEl is TablesPoligonaliChiuse)
                        {
                            // An empty text padded with '-' to 78 makes the top rule, so the
                            // border matches the inner width of every row.
                            retSb.AppendLine(String.Format("+{0}+", EqualizeText("", '-', 78, HorizontalAlignment.Left)));
                            // Each header resource holds four '|'-separated pieces, and index 0 to
                            // 3 picks one piece per header line, stacking column titles over four
                            // lines. A resource with fewer pieces throws IndexOutOfRangeException.
                            retSb.AppendLine(String.Format("|{0}|{1}|{2}|{3}|{4}|{5}|", 
                                                            EqualizeText(Beldetor.PGEO.BusinessLogic.Properties.Resources.ProcessingPolygonVertexName.Split('|')[0], ' ', 15, HorizontalAlignment.Left),
                                                            EqualizeText(Beldetor.PGEO.BusinessLogic.Properties.Resources.ProcessingPolygonDirection.Split('|')[0], ' ', 11, HorizontalAlignment.Center), 
                                                            EqualizeText(Beldetor.PGEO.BusinessLogic.Properties.Resources.ProcessingPolygonAzimut.Split('|')[0], ' ', 11, HorizontalAlignment.Center),
                                                            EqualizeText(Beldetor.PGEO.BusinessLogic.Properties.Resources.ProcessingPolygonAverageSide.Split('|')[0], ' ', 14, HorizontalAlignment.Center), 
                                                            EqualizeText(Beldetor.PGEO.BusinessLogic.Properties.Resources.ProcessingPolygonLcosA.Split('|')[0], ' ', 11, HorizontalAlignment.Center), 
                                                            EqualizeText(Beldetor.PGEO.BusinessLogic.Properties.Resources.ProcessingPolygonLsenA.Split('|')[0], ' ', 11, HorizontalAlignment.Center)));

                            // The second header line takes piece 1 of every title, padded to the
                            // same widths as the data cells below.
                            retSb.AppendLine(String.Format("|{0}|{1}|{2}|{3}|{4}|{5}|",
                                                            EqualizeText(Beldetor.PGEO.BusinessLogic.Properties.Resources.ProcessingPolygonVertexName.Split('|')[1], ' ', 15, HorizontalAlignment.Left), 
                                                            EqualizeText(Beldetor.PGEO.BusinessLogic.Properties.Resources.ProcessingPolygonDirection.Split('|')[1], ' ', 11, HorizontalAlignment.Center),
                                                            EqualizeText(Beldetor.PGEO.BusinessLogic.Properties.Resources.ProcessingPolygonAzimut.Split('|')[1], ' ', 11, HorizontalAlignment.Center), 
                                                            EqualizeText(Beldetor.PGEO.BusinessLogic.Properties.Resources.ProcessingPolygonAverageSide.Split('|')[1], ' ', 14, HorizontalAlignment.Center), 
                                                            EqualizeText(Beldetor.PGEO.BusinessLogic.Properties.Resources.ProcessingPolygonLcosA.Split('|')[1], ' ', 11, HorizontalAlignment.Center), 
                                                            EqualizeText(Beldetor.PGEO.BusinessLogic.Properties.Resources.ProcessingPolygonLsenA.Split('|')[1], ' ', 11, HorizontalAlignment.Center)));

                            // The third header line uses piece 2 of each title.
                            retSb.AppendLine(String.Format("|{0}|{1}|{2}|{3}|{4}|{5}|", 
                                                            EqualizeText(Beldetor.PGEO.BusinessLogic.Properties.Resources.ProcessingPolygonVertexName.Split('|')[2], ' ', 15, HorizontalAlignment.Left), 
                                                            EqualizeText(Beldetor.PGEO.BusinessLogic.Properties.Resources.ProcessingPolygonDirection.Split('|')[2], ' ', 11, HorizontalAlignment.Center), 
                                                            EqualizeText(Beldetor.PGEO.BusinessLogic.Properties.Resources.ProcessingPolygonAzimut.Split('|')[2], ' ', 11, HorizontalAlignment.Center), 
                                                            EqualizeText(Beldetor.PGEO.BusinessLogic.Properties.Resources.ProcessingPolygonAverageSide.Split('|')[2], ' ', 14, HorizontalAlignment.Center), 
                                                            EqualizeText(Beldetor.PGEO.BusinessLogic.Properties.Resources.ProcessingPolygonLcosA.Split('|')[2], ' ', 11, HorizontalAlignment.Center), 
                                                            EqualizeText(Beldetor.PGEO.BusinessLogic.Properties.Resources.ProcessingPolygonLsenA.Split('|')[2], ' ', 11, HorizontalAlignment.Center)));

                            // The fourth and last header line uses piece 3, so each header
                            // resource needs at least four pieces.
                            retSb.AppendLine(String.Format("|{0}|{1}|{2}|{3}|{4}|{5}|", 
                                                            EqualizeText(Beldetor.PGEO.BusinessLogic.Properties.Resources.ProcessingPolygonVertexName.Split('|')[3], ' ', 15, HorizontalAlignment.Left), 
                                                            EqualizeText(Beldetor.PGEO.BusinessLogic.Properties.Resources.ProcessingPolygonDirection.Split('|')[3], ' ', 11, HorizontalAlignment.Center), 
                                                            EqualizeText(Beldetor.PGEO.BusinessLogic.Properties.Resources.ProcessingPolygonAzimut.Split('|')[3], ' ', 11, HorizontalAlignment.Center), 
                                                            EqualizeText(Beldetor.PGEO.BusinessLogic.Properties.Resources.ProcessingPolygonAverageSide.Split('|')[3], ' ', 14, HorizontalAlignment.Center), 
                                                            EqualizeText(Beldetor.PGEO.BusinessLogic.Properties.Resources.ProcessingPolygonLcosA.Split('|')[3], ' ', 11, HorizontalAlignment.Center), 
                                                            EqualizeText(Beldetor.PGEO.BusinessLogic.Properties.Resources.ProcessingPolygonLsenA.Split('|')[3], ' ', 11, HorizontalAlignment.Center)));

                            // The rule between header and data has '|' ends rather than '+',
                            // telling it apart from the outer top and bottom borders.
                            retSb.AppendLine(String.Format("|{0}|", EqualizeText("", '-', 78, HorizontalAlignment.Left)));
                        }
                        else
                        {
                            // Eight-column layout: 15+11+11+14+11+11+11+11 = 95 characters of
                            // cells plus 7 inner pipes gives 102, the width of this rule.
                            retSb.AppendLine(String.Format("+{0}+", EqualizeText("", '-', 102, HorizontalAlignment.Left)));
                            // In this layout the x column sits after LcosA and the y column after
                            // LsenA, and the data rows below follow the same order.
                            retSb.AppendLine(String.Format("|{0}|{1}|{2}|{3}|{4}|{5}|{6}|{7}|", 
																EqualizeText(Beldetor.PGEO.BusinessLogic.Properties.Resources.ProcessingPolygonVertexName.Split('|')[0], ' ', 15, HorizontalAlignment.Left), 
                                                                EqualizeText(Beldetor.PGEO.BusinessLogic.Properties.Resources.ProcessingPolygonDirection.Split('|')[0], ' ', 11, HorizontalAlignment.Center),
																EqualizeText(Beldetor.PGEO.BusinessLogic.Properties.Resources.ProcessingPolygonAzimut.Split('|')[0], ' ', 11, HorizontalAlignment.Center), 
                                                                EqualizeText(Beldetor.PGEO.BusinessLogic.Properties.Resources.ProcessingPolygonAverageSide.Split('|')[0], ' ', 14, HorizontalAlignment.Center),
																EqualizeText(Beldetor.PGEO.BusinessLogic.Properties.Resources.ProcessingPolygonLcosA.Split('|')[0], ' ', 11, HorizontalAlignment.Center), 
                                                                EqualizeText(Beldetor.PGEO.BusinessLogic.Properties.Resources.ProcessingPolygonX.Split('|')[0], ' ', 11, HorizontalAlignment.Center), 
                                                                EqualizeText(Beldetor.PGEO.BusinessLogic.Properties.Resources.ProcessingPolygonLsenA.Split('|')[0], ' ', 11, HorizontalAlignment.Center), 
                                                                EqualizeText(Beldetor.PGEO.BusinessLogic.Properties.Resources.ProcessingPolygonY.Split('|')[0], ' ', 11, HorizontalAlignment.Center)));

                            retSb.AppendLine(String.Format("|{0}|{1}|{2}|{3}|{4}|{5}|{6}|{7}|", 
																EqualizeText(Beldetor.PGEO.BusinessLogic.Properties.Resources.ProcessingPolygonVertexName.Split('|')[1], ' ', 15, HorizontalAlignment.Left), 
                                                                EqualizeText(Beldetor.PGEO.BusinessLogic.Properties.Resources.ProcessingPolygonDirection.Split('|')[1], ' ', 11, HorizontalAlignment.Center),
																EqualizeText(Beldetor.PGEO.BusinessLogic.Properties.Resources.ProcessingPolygonAzimut.Split('|')[1], ' ', 11, HorizontalAlignment.Center), 
                                                                EqualizeText(Beldetor.PGEO.BusinessLogic.Properties.Resources.ProcessingPolygonAverageSide.Split('|')[1], ' ', 14, HorizontalAlignment.Center), 
                                                                EqualizeText(Beldetor.PGEO.BusinessLogic.Properties.Resources.ProcessingPolygonLcosA.Split('|')[1], ' ', 11, HorizontalAlignment.Center), 
                                                                EqualizeText(Beldetor.PGEO.BusinessLogic.Properties.Resources.ProcessingPolygonX.Split('|')[1], ' ', 11, HorizontalAlignment.Center), 
                                                                EqualizeText(Beldetor.PGEO.BusinessLogic.Properties.Resources.ProcessingPolygonLsenA.Split('|')[1], ' ', 11, HorizontalAlignment.Center), 
                                                                EqualizeText(Beldetor.PGEO.BusinessLogic.Properties.Resources.ProcessingPolygonY.Split('|')[1], ' ', 11, HorizontalAlignment.Center)));

                            retSb.AppendLine(String.Format("|{0}|{1}|{2}|{3}|{4}|{5}|{6}|{7}|", 
															EqualizeText(Beldetor.PGEO.BusinessLogic.Properties.Resources.ProcessingPolygonVertexName.Split('|')[2], ' ', 15, HorizontalAlignment.Left), 
															EqualizeText(Beldetor.PGEO.BusinessLogic.Properties.Resources.ProcessingPolygonDirection.Split('|')[2], ' ', 11, HorizontalAlignment.Center),
															EqualizeText(Beldetor.PGEO.BusinessLogic.Properties.Resources.ProcessingPolygonAzimut.Split('|')[2], ' ', 11, HorizontalAlignment.Center), 
															EqualizeText(Beldetor.PGEO.BusinessLogic.Properties.Resources.ProcessingPolygonAverageSide.Split('|')[2], ' ', 14, HorizontalAlignment.Center),
															EqualizeText(Beldetor.PGEO.BusinessLogic.Properties.Resources.ProcessingPolygonLcosA.Split('|')[2], ' ', 11, HorizontalAlignment.Center), 
															EqualizeText(Beldetor.PGEO.BusinessLogic.Properties.Resources.ProcessingPolygonX.Split('|')[2], ' ', 11, HorizontalAlignment.Center), 
															EqualizeText(Beldetor.PGEO.BusinessLogic.Properties.Resources.ProcessingPolygonLsenA.Split('|')[2], ' ', 11, HorizontalAlignment.Center), 
															EqualizeText(Beldetor.PGEO.BusinessLogic.Properties.Resources.ProcessingPolygonY.Split('|')[2], ' ', 11, HorizontalAlignment.Center)));

                            retSb.AppendLine(String.Format("|{0}|{1}|{2}|{3}|{4}|{5}|{6}|{7}|", 
																EqualizeText(Beldetor.PGEO.BusinessLogic.Properties.Resources.ProcessingPolygonVertexName.Split('|')[3], ' ', 15, HorizontalAlignment.Left), 
                                                                EqualizeText(Beldetor.PGEO.BusinessLogic.Properties.Resources.ProcessingPolygonDirection.Split('|')[3], ' ', 11, HorizontalAlignment.Center),
																EqualizeText(Beldetor.PGEO.BusinessLogic.Properties.Resources.ProcessingPolygonAzimut.Split('|')[3], ' ', 11, HorizontalAlignment.Center), 
                                                                EqualizeText(Beldetor.PGEO.BusinessLogic.Properties.Resources.ProcessingPolygonAverageSide.Split('|')[3], ' ', 14, HorizontalAlignment.Center),
																EqualizeText(Beldetor.PGEO.BusinessLogic.Properties.Resources.ProcessingPolygonLcosA.Split('|')[3], ' ', 11, HorizontalAlignment.Center), 
                                                                EqualizeText(Beldetor.PGEO.BusinessLogic.Properties.Resources.ProcessingPolygonX.Split('|')[3], ' ', 11, HorizontalAlignment.Center), 
                                                                EqualizeText(Beldetor.PGEO.BusinessLogic.Properties.Resources.ProcessingPolygonLsenA.Split('|')[3], ' ', 11, HorizontalAlignment.Center), 
                                                                EqualizeText(Beldetor.PGEO.BusinessLogic.Properties.Resources.ProcessingPolygonY.Split('|')[3], ' ', 11, HorizontalAlignment.Center)));

                            // The header/data separator for the eight-column grid, again 102 wide
                            // with '|' ends.
                            retSb.AppendLine(String.Format("|{0}|", EqualizeText("", '-', 102, HorizontalAlignment.Left)));
                        }

                        foreach (DataRow riga in tablePolEl.tablePoligonali.Rows)
                        {
                            // TipoRiga holds one flag per column: character i belongs to column i.
                            // '0' pads that cell with spaces and any other character pads it with
                            // '-', giving a dashed cell. It needs at least 6 characters for the
                            // closed layout and 8 for the other, or indexing throws
                            // IndexOutOfRangeException.
                            char[] formattazione = riga["TipoRiga"].ToString().ToCharArray();

                            // The closed layout reads AngoloDiCampagna; the other reads
                            // DirezioneDiCampagna plus x and y. A missing column name makes the
                            // DataRow indexer throw ArgumentException, and a DBNull value prints
                            // as an empty cell. The vertex name is left-aligned and the numbers
                            // are right-aligned.
                            if (tablePolEl is TablesPoligonaliChiuse)
                                retSb.AppendLine(String.Format("|{0}|{1}|{2}|{3}|{4}|{5}|",
                                                                EqualizeText(riga["NomeVertice"].ToString(), (formattazione[0] == '0') ? ' ' : '-', 15, HorizontalAlignment.Left),
                                                                EqualizeText(riga["AngoloDiCampagna"].ToString(), (formattazione[1] == '0') ? ' ' : '-', 11, HorizontalAlignment.Right),
                                                                EqualizeText(riga["Azimutdicampagna"].ToString(), (formattazione[2] == '0') ? ' ' : '-', 11, HorizontalAlignment.Right),
                                                                EqualizeText(riga["Latopoligono"].ToString(), (formattazione[3] == '0') ? ' ' : '-', 14, HorizontalAlignment.Right),
                                                                EqualizeText(riga["Latoxcosa"].ToString(), (formattazione[4] == '0') ? ' ' : '-', 11, HorizontalAlignment.Right),
                                                                EqualizeText(riga["latoxsena"].ToString(), (formattazione[5] == '0') ? ' ' : '-', 11, HorizontalAlignment.Right)));
                            else
                                retSb.AppendLine(String.Format("|{0}|{1}|{2}|{3}|{4}|{5}|{6}|{7}|",
                                                                EqualizeText(riga["NomeVertice"].ToString(), (formattazione[0] == '0') ? ' ' : '-', 15, HorizontalAlignment.Left),
                                                                EqualizeText(riga["DirezioneDiCampagna"].ToString(), (formattazione[1] == '0') ? ' ' : '-', 11, HorizontalAlignment.Right),
                                                                EqualizeText(riga["Azimutdicampagna"].ToString(), (formattazione[2] == '0') ? ' ' : '-', 11, HorizontalAlignment.Right),
                                                                EqualizeText(riga["Latopoligono"].ToString(), (formattazione[3] == '0') ? ' ' : '-', 14, HorizontalAlignment.Right),
                                                                EqualizeText(riga["Latoxcosa"].ToString(), (formattazione[4] == '0') ? ' ' : '-', 11, HorizontalAlignment.Right),
                                                                EqualizeText(riga["x"].ToString(), (formattazione[5] == '0') ? ' ' : '-', 11, HorizontalAlignment.Right),
                                                                EqualizeText(riga["latoxsena"].ToString(), (formattazione[6] == '0') ? ' ' : '-', 11, HorizontalAlignment.Right),
                                                                EqualizeText(riga["y"].ToString(), (formattazione[7] == '0') ? ' ' : '-', 11, HorizontalAlignment.Right)));
                        }

                        // The bottom border reuses the '+' corners and the layout's width, 78 or
                        // 102, closing the grid after the last row.
                        if (tablePolEl is TablesPoligonaliChiuse)
                            retSb.AppendLine(String.Format("+{0}+", EqualizeText("", '-', 78, HorizontalAlignment.Left)));
                        else
                            retSb.AppendLine(String.Format("+{0}+", EqualizeText("", '-', 102, HorizontalAlignment.Left)));
                    }

                    // AfterTable is written even when the grid was skipped, with the same \n to
                    // \r\n conversion as the text before the table.
                    if (tablePolEl.AfterTable != null)
                    {
                        foreach (string afterTableEl in tablePolEl.AfterTable)
                        {
                            retSb.AppendLine(afterTableEl.Replace("\n", "\r\n"));
                        }
                    }
                }
            }

            // The closing section follows a blank line.
            if (librettoOut.Testi.CodaPoligonali != null)
            {
                retSb.AppendLine(""); 
                // The closing strings get the same \n to \r\n conversion as the preamble, in their
                // stored order.
                foreach (string codaEl in librettoOut.Testi.CodaPoligonali)
                    retSb.AppendLine(codaEl.Replace("\n", "\r\n"));
            }
            // The report is returned whole; nothing is written anywhere else.
            return retSb.ToString();
        }
        /// <summary>
        /// Lists the entries of librettoOut.Aree in order. Each entry gives its reference line,
        /// then an area line numbered from 1. Aree must not be null.
        /// </summary>
        public string GetProcessedAreas(IT.JALNORIA.Libretto.ELAB.Elaborazione librettoOut)
        {
            StringBuilder retSb = new StringBuilder();

            // With no areas the result is only the no-closed-polygons message, added with Append.
            // Unlike the non-empty case, it has no trailing newline.
            if (librettoOut.Aree.Count == 0)
            {
                retSb.Append(Beldetor.PGEO.BusinessLogic.Properties.Resources.ProcessingNoClosedPolygons);
            }
            else
            {
                for (int i = 0; i < librettoOut.Aree.Count; i++)
                {
                    // RigaRiferimento is written as it is, on its own line, ahead of the numbered
                    // area line.
                    retSb.AppendLine(librettoOut.Aree[i].RigaRiferimento);
                    // The index is shifted to count from 1, so the third area (i = 2) is labelled
                    // 3; AreaAssociata is formatted by the resource string.
                    retSb.AppendLine(String.Format(Beldetor.PGEO.BusinessLogic.Properties.Resources.ProcessingPolygonArea, 
														i+1, librettoOut.Aree[i].AreaAssociata));
                }
            }

            return retSb.ToString();
        }

        /// <summary>
        /// Inserts the rows in Righe into librettoDat.RigheLibretto. Riga4 and Riga5 go ahead of
        /// the first Riga7 (or the first Riga8 if it comes earlier), and Riga7 goes ahead of the
        /// first Riga8. Rows of any other type in Righe are skipped, and each group keeps its order
        /// from Righe.
        /// </summary>
        public void AppendGISUpdates(IT.JALNORIA.Libretto.DAT.Libretto librettoDat, List<IT.JALNORIA.Libretto.DAT.RigaLibretto> Righe)
        {
            //faccio calcolare al libreto i riferimenti per poter appendere le misurazioni dei punti fiduciali
            int firstIndexOfR7 = 0;
            // Both positions use 0 as the not-yet-found marker, so the scan records only the first
            // match of each type.
            int firstIndexOfR8 = 0;

            // A single pass over the current rows fixes both insertion points before any row is
            // added.
            for (int indR = 0; indR < librettoDat.RigheLibretto.Count; indR++)
            {
                if (librettoDat.RigheLibretto[indR] is Riga7 && firstIndexOfR7 == 0)
                {
                    firstIndexOfR7 = indR;
                }
                if (librettoDat.RigheLibretto[indR] is Riga8 && firstIndexOfR8 == 0)
                {
                    // If a Riga8 shows up before any Riga7, the Riga7 position moves to it. That
                    // way Riga4/Riga5 rows still land ahead of every Riga8.
                    if (firstIndexOfR7 == 0)
                    {
                        firstIndexOfR7 = indR;
                    }
                    firstIndexOfR8 = indR;
                }
            }

            // When no Riga7 or Riga8 exists, both positions become Count. For example, with 10
            // rows both start at 10, so Riga4/Riga5 rows go to the end and Riga7 rows follow them.
            if (firstIndexOfR7 == 0)
            {
                firstIndexOfR7 = librettoDat.RigheLibretto.Count;
            }

            if (firstIndexOfR8 == 0)
            {
                firstIndexOfR8 = librettoDat.RigheLibretto.Count;
            }


            // Positions are updated as rows go in. Take rows [a, b, R7, R8]: positions start at 2
            // and 3. Appending Riga4, Riga7, Riga5 gives [a, b, Riga4, Riga5, R7, newRiga7, R8].
            foreach (RigaLibretto rigaToBeAppended in Righe)
            {
                if (rigaToBeAppended is Riga4 || rigaToBeAppended is Riga5)
                {
                    // The row is placed at the Riga7 position, which shifts every later row by
                    // one. Both counters therefore advance so they keep pointing at the same
                    // original rows, and the next Riga4/Riga5 follows this one.
                    librettoDat.AppendRow(rigaToBeAppended, firstIndexOfR7);
                    firstIndexOfR7++;
                    firstIndexOfR8++;
                }

                if (rigaToBeAppended is Riga7)
                {
                    // A Riga7 goes in at the Riga8 position. Only that counter moves, because the
                    // Riga7 position is at or before it and is not shifted.
                    librettoDat.AppendRow(rigaToBeAppended, firstIndexOfR8);
                    firstIndexOfR8++;
                }
            }
        }

        #endregion
    }
}
