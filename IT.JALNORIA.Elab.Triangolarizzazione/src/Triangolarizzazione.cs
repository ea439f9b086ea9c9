/*
 * Builds a triangle mesh over the surveyed fiducial points of an Elaborazione and writes the
 * triangles back into it. Elabora copies the coordinates and names of points of type PF3D or
 * PF2P5D into parallel arrays. Segmentazione then greedily links each point to its nearest
 * neighbour whose segment crosses no existing link, and repeats until a pass adds nothing. TriLoop
 * searches those links for closed triples and records each one through addtri. The lat and tri
 * dictionaries, with their counters nl and nk, hold the state that these steps share, so the steps
 * must run in this order.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using IT.JALNORIA.Libretto.ELAB;

namespace IT.JALNORIA.Elab.Triangolarizzazione
{
   /// <summary>
   /// A directed link from point index i to point index j, with the point names copied in by
   /// addlat.
   /// </summary>
   class tagLAT
   {
      public int i;
      public int j;
      public string iNome;
      public string jNome;
      /// <summary>
      /// Equality compares only the two indices, and order matters: (1,2) and (2,1) are different
      /// links. The names are ignored.
      /// </summary>
      public static bool operator == (tagLAT a, tagLAT b)
      {
         if (a.i == b.i && a.j == b.j)
         {
            return true;
         }
         return false;
      }


      public static bool operator != (tagLAT a, tagLAT b)
      {
         if (a.i == b.i && a.j == b.j)
         {
            return false;
         }
         return true;
      }
   }

   /// <summary>
   /// A triangle given as three indices into the point arrays, with the matching point names.
   /// </summary>
   class Triangolo
   {
      public int p1;
      public int p2;
      public int p3;
      public string p1Nome;
      public string p2Nome;
      public string p3Nome;
   }

   public class Triangolarizzazione
   {
      /// <summary>
      /// x, y and name are parallel arrays indexed by point number, filled only with the points
      /// that Elabora keeps.
      /// </summary>
      private float[] x;
      private float[] y;
      private string[] name;
      private int np;
      private float l;
      /// <summary>
      /// nl counts the links and is also the next key in lat, so link keys run from 0 to nl-1.
      /// </summary>
      private int nl;
      /// <summary>
      /// nk counts the triangles and is also the next key in tri.
      /// </summary>
      private int nk;

      private Dictionary<int, tagLAT> lat = new Dictionary<int, tagLAT>();
      private Dictionary<int, Triangolo> tri = new Dictionary<int, Triangolo>();

      /// <summary>
      /// Resets the counters and both dictionaries first, so every call starts from scratch on the
      /// given Elaborazione.
      /// </summary>
      public void Elabora(Elaborazione el) 
      {
         List<float> xl = new List<float>();
         List<float> yl = new List<float>();
         // This local list shadows the field nl, which is why the field is reset through this.nl.
         List<string> nl = new List<string>();
         l = 10;
         this.nl = 0;
         nk = 0;
         lat.Clear();
         tri.Clear();

         for(int i=0; i < el.PFRilevati.Count;i++)
         {
            // Points of any other type are skipped entirely, so point indices refer to positions
            // in the filtered arrays, not in PFRilevati.
            if (el.PFRilevati[i].TipoPuntoFiduciale == PuntoFiducialeRilevato.TipiPuntoFiduciale.PF3D || el.PFRilevati[i].TipoPuntoFiduciale == PuntoFiducialeRilevato.TipiPuntoFiduciale.PF2P5D) 
            {
               // The coordinates are converted to float by way of their text form.
               xl.Add(float.Parse(el.PFRilevati[i].CoordinataEst.ToString()));
               yl.Add(float.Parse(el.PFRilevati[i].CoordinataNord.ToString()));
               nl.Add(el.PFRilevati[i].Nome);
            }
         }
         x=xl.ToArray();
         y=yl.ToArray(); 
         name=nl.ToArray();
         np=nl.Count;
         // Segmentazione must run before TriLoop, because TriLoop only reads the links stored in
         // lat.
         Segmentazione();
         
         TriLoop();
         // Triangles from any earlier run are discarded, not merged.
         el.TriangolazioniPF.Clear();
         // Each triangle becomes a TriangoloPF with three new points. Each point carries a name
         // and float coordinates, in the vertex order that addtri received.
         foreach (Triangolo tG in tri.Values)
         {
            TriangoloPF tL = new TriangoloPF();
            PuntoFiducialeRilevato pfR = new PuntoFiducialeRilevato();
            pfR.Nome = tG.p1Nome;
            pfR.CoordinataNord = y[tG.p1];
            pfR.CoordinataEst = x[tG.p1];
            tL.Punti[0] = pfR;
            pfR = new PuntoFiducialeRilevato();
            pfR.Nome = tG.p2Nome;
            pfR.CoordinataNord = y[tG.p2];
            pfR.CoordinataEst = x[tG.p2];
            tL.Punti[1] = pfR;
            pfR = new PuntoFiducialeRilevato();
            pfR.Nome = tG.p3Nome;
            pfR.CoordinataNord = y[tG.p3];
            pfR.CoordinataEst = x[tG.p3];
            tL.Punti[2] = pfR;
            el.TriangolazioniPF.Add(tL);
         }
      }

      /// <summary>
      /// Finds triangles whose three sides are all stored links. For each unused link (i,k), it
      /// looks for another unused link that shares an endpoint, and then for a third unused link
      /// that joins the two free ends.
      /// </summary>
      private void TriLoop()
      {
         int i;
         int j;
         int k;
         int ii;
         int jj;
         int i2, j2;
         int k2, l2;
         // Maps a link index to how often it was used. Any link with a count above zero is
         // skipped, so each directed link joins at most one triangle. Segmentazione stores every
         // edge once in each direction, so an edge can border at most two triangles.
         Dictionary<int, int> usati = new Dictionary<int,int>();
         int oldnk;
         do
         {
            // Passes repeat until one adds no triangle.
            oldnk = nk;
            for (j = 0; j < nl; j++)
            {
               if (usati.ContainsKey(j) && usati[j] > 0)
               {
                  continue;
               }
               i = lat[j].i;
               k = lat[j].j;

               for (ii = 0; ii < nl; ii++)
               {
                  if (usati.ContainsKey(ii) && usati[ii] > 0)
                  {
                     continue;
                  }
                  // A link's own reverse, (k,i), fails all four endpoint tests below, so it never
                  // pairs with link j.
                  if (ii == j)
                  {
                     continue;
                  }
                  jj = lat[ii].i;
                  k2 = lat[ii].j;

                  // Link ii starts at i. The third vertex is k2, closed by a link between k2 and
                  // k.
                  if (jj == i && k2 != k)
                  {
                     for (i2 = 0; i2 < nl; i2++)
                     {
                        if (i2 == ii || i2 == j)
                        {
                           continue;
                        }
                        if (usati.ContainsKey(i2) && usati[i2] > 0)
                        {
                           continue;
                        }
                        j2 = lat[i2].i;
                        l2 = lat[i2].j;

                        if ((j2 == k2 && l2 == k) || (l2 == k2 && j2 == k))
                        {
                           // When addtri returns -1, the same three vertices already form a
                           // triangle, so the search goes on with the next candidate i2.
                           if (addtri(i, k, k2) != -1 )
                           {
                              if(!usati.ContainsKey(ii))
                                 usati.Add(ii, 0);
                              if (!usati.ContainsKey(i2))
                                 usati.Add(i2, 0);
                              if(!usati.ContainsKey(j))
                                 usati.Add(j, 0);
                              usati[ii]++;
                              usati[i2]++;
                              usati[j]++;
                              break;
                           }
                        }

                     }
                     // Once link j has formed a triangle, the search over ii stops and the loop
                     // moves on to the next j.
                     if (usati.ContainsKey(ii) && usati[ii] > 0)
                        break;
                  }

                  // Link ii ends at k. The third vertex is jj, closed by a link between jj and i.
                  if (jj != i && k2 == k)
                  {
                     for (i2 = 0; i2 < nl; i2++)
                     {
                        if (i2 == ii || i2 == j)
                        {
                           continue;
                        }
                        if (usati.ContainsKey(i2) && usati[i2] > 0)
                        {
                           continue;
                        }
                        j2 = lat[i2].i;
                        l2 = lat[i2].j;
                        if ((j2 == jj && l2 == i) || (l2 == jj && j2 == i))
                        {
                           if (addtri(i, k, jj) != -1)
                           {
                              if (!usati.ContainsKey(ii))
                                 usati.Add(ii, 0);
                              if (!usati.ContainsKey(i2))
                                 usati.Add(i2, 0);
                              if (!usati.ContainsKey(j))
                                 usati.Add(j, 0);
                              usati[ii]++;
                              usati[i2]++;
                              usati[j]++;
                              break;
                           }
                        }

                     }
                     if (usati.ContainsKey(ii) && usati[ii] > 0)
                        break;
                  }

                  // Link ii starts at k. The third vertex is k2, closed by a link between k2 and
                  // i.
                  if (jj == k && k2 != i)
                  {
                     for (i2 = 0; i2 < nl; i2++)
                     {
                        if (i2 == ii || i2 == j)
                        {
                           continue;
                        }
                        if (usati.ContainsKey(i2) && usati[i2] > 0)
                        {
                           continue;
                        }
                        j2 = lat[i2].i;
                        l2 = lat[i2].j;
                        if ((j2 == k2 && l2 == i) || (l2 == k2 && j2 == i))
                        {
                           if (addtri(i, k, k2) != -1)
                           {
                              if (!usati.ContainsKey(ii))
                                 usati.Add(ii, 0);
                              if (!usati.ContainsKey(i2))
                                 usati.Add(i2, 0);
                              if (!usati.ContainsKey(j))
                                 usati.Add(j, 0);
                              usati[ii]++;
                              usati[i2]++;
                              usati[j]++;
                              break;
                           }
                        }

                     }
                     if (usati.ContainsKey(ii) && usati[ii] > 0)
                        break;
                  }

                  // Link ii ends at i. The third vertex is jj, closed by a link between jj and k.
                  if (jj != k && k2 == i)
                  {
                     for (i2 = 0; i2 < nl; i2++)
                     {
                        if (i2 == ii || i2 == j)
                        {
                           continue;
                        }
                        if (usati.ContainsKey(i2) && usati[i2] > 0)
                        {
                           continue;
                        }
                        j2 = lat[i2].i;
                        l2 = lat[i2].j;
                        if ((j2 == jj && l2 == k) || (l2 == jj && j2 == k))
                        {
                           if (addtri(i, k, jj) != -1)
                           {
                              if (!usati.ContainsKey(ii))
                                 usati.Add(ii, 0);
                              if (!usati.ContainsKey(i2))
                                 usati.Add(i2, 0);
                              if (!usati.ContainsKey(j))
                                 usati.Add(j, 0);
                              usati[ii]++;
                              usati[i2]++;
                              usati[j]++;
                              break;
                           }
                        }
                     }
                     if (usati.ContainsKey(ii) && usati[ii] > 0)
                        break;
                  }

               }

            }
         } while (oldnk < nk);
         usati.Clear();
      }

      /// <summary>
      /// Greedy linking. In each pass, every point adds at most one link, to its nearest point that
      /// it is not yet linked to and whose segment crosses no stored link. Passes repeat while the
      /// link count grows, so the result depends on the order of the points.
      /// </summary>
      private void Segmentazione()
      {
         int i, j;
         int n = -1;
         int od;
         double d;
         double md = float.MaxValue;
         tagLAT e;
         // usati[i][j] > 0 means the directed link i→j is already stored.
         Dictionary<int, Dictionary<int, int>> usati = new Dictionary<int, Dictionary<int, int>>();
         do
         {
            // od keeps the link count at the start of the pass, and the loop ends when a pass adds
            // none.
            od = nl;
            for (i = 0; i < np; i++)
            {
               n = -1;
               md = float.MaxValue;
               for (j = 0; j < np; j++)
               {
                  if (j == i)
                  {
                     continue;
                  }
                  // Skips neighbours already linked from i, so a repeat pass picks the next
                  // nearest candidate instead.
                  if (usati.ContainsKey(i) && usati[i].ContainsKey(j) && usati[i][j] > 0)
                  {
                     continue;
                  }

                  // Squared distance is enough here, because it orders candidates the same way as
                  // true distance.
                  d = ddisz(i, j);

                  // d > 0 skips points that coincide with i.
                  if (d > 0 && d < md)
                  {
                     if (intersect(i, j) == -1)
                     {
                        md = d;
                        n = j;
                     }
                  }
               }
               // n stays -1 when i has no eligible neighbour left.
               if (n != -1)
               {
                  e = new tagLAT();
                  e.i = i;
                  e.j = n;
                  addlat(e);
                  if (!usati.ContainsKey(i))
                  {
                     usati.Add(i, new Dictionary<int, int>());
                  }
                  if (!usati[i].ContainsKey(n))
                  {
                     usati[i].Add(n, 0);
                  }
                  usati[i][n]++;
                  // Adds the reverse link n→i unless it is already stored, so every linked pair
                  // ends up stored exactly once in each direction.
                  if (!usati.ContainsKey(n) || !usati[n].ContainsKey(i) || usati[n][i] == 0)
                  {
                     e = new tagLAT();
                     e.i = n;
                     e.j = i;
                     addlat(e);
                     if (!usati.ContainsKey(n))
                     {
                        usati.Add(n, new Dictionary<int, int>());
                     }
                     if (!usati[n].ContainsKey(i))
                     {
                        usati[n].Add(i, 0);
                     }
                     usati[n][i]++;
                  }
               }
            }
         } while (od < nl);
         usati.Clear();
      }

      /// <summary>
      /// Squared Euclidean distance between two points. For example, (0,0) and (3,4) give 9 + 16 =
      /// 25.
      /// </summary>
      private double ddisz(int i, int j)
      {
         float dx;
         float dxq;
         float dy;
         float dyq;

         dx = x[i] - x[j];
         dxq = dx * dx;
         dy = y[i] - y[j];
         dyq = dy * dy;
         return (dxq + dyq);
      }

      /// <summary>
      /// Tests the candidate segment i–j against every stored link. It returns the index of the
      /// first link that crosses it or overlaps it, or -1 when none does.
      /// </summary>
      private int intersect(int i, int j)
      {
         double a, b, c, d, e, f, g, h, k, m, n, o, p, q;
         int ii, jj, i1, j1;
         double EPSILON = 1E-16;
         int test = 0;

         // Line a·x + b·y + c = 0 through both points, with c chosen so that point j satisfies it.
         a = y[j] - y[i];
         b = -(x[j] - x[i]);
         c = -a * x[j] - b * y[j];
         // Direction angle of i→j. The shared-endpoint checks below compare it with the angle of
         // the link.
         q = Math.Atan2(-b, a);
         // d..f and e..g are the candidate's x and y ranges.
         d = x[i];
         f = x[j];
         if (d > f)
         {
            d = x[j];
            f = x[i];
         }
         e = y[i];
         g = y[j];
         if (e > g)
         {
            e = y[j];
            g = y[i];
         }
         if (test != 0 )
         {
            for (ii = 0; ii < np; ii++)
            {
               if (ii == i || ii == j)
               {
                  continue;
               }
               double val = a * x[ii] + b * y[ii] + c;
               if (val > -EPSILON && val < EPSILON)
               {
                  if (d != f)
                  {
                     if (x[ii] <= d)
                     {
                        continue;
                     }
                     if (x[ii] >= f)
                     {
                        continue;
                     }

                  }
                  else
                  {
                     if (y[ii] <= e)
                     {
                        continue;
                     }
                     if (y[ii] >= g)
                     {
                        continue;
                     }
                  }

                  return ii;
               }

            }
         }

         for (ii = 0; ii < nl ; ii++)
         {
            i1 = lat[ii].i;
            j1 = lat[ii].j;
            h = y[j1] - y[i1];
            k = -(x[j1] - x[i1]);
            m = -h * x[j1] - k * y[j1];
            // n is the determinant of the two lines. A value within ±EPSILON is treated as zero,
            // meaning the lines are parallel.
            n = a * k - b * h;

            // Links that share an endpoint with the candidate count only when they are collinear
            // and leave the shared point in the same direction. For example, candidate (0,0)→(2,0)
            // and link (0,0)→(1,0) both have an angle of π/2, so they overlap.
            if (i1 == i || i1 == j || j1 == j || j1 == i)
            {
               if (-EPSILON < n && n < EPSILON)
               {
                  double th2 = Math.Atan2(-k, h);
                  if (i == i1 && q == th2)
                  {
                     return ii;
                  }
                  if (i == j1)
                  {
                     th2 = Math.Atan2(k, -h);
                     if (q == th2)
                     {
                        return ii;
                     }
                  }
                  if (j == i1)
                  {
                     q = Math.Atan2(b, -a);
                     if (q == th2)
                     {
                        return ii;
                     }
                  }
                  if (j == j1)
                  {
                     q = Math.Atan2(b, -a);
                     th2 = Math.Atan2(k, -h);
                     if (q == th2)
                     {
                        return ii;
                     }
                  }

               }

               // A link that merely touches the candidate at a shared endpoint is allowed.
               continue;
            }

            // Intersection point (o,p) by Cramer's rule. Candidate (0,0)–(2,2) gives a=2, b=-2,
            // c=0; link (0,2)–(2,0) gives h=-2, k=-2, m=4. Then n=-8, o=-8/-8=1 and p=-8/-8=1.
            o = -c * k + m * b;
            p = -a * m + h * c;
            if (!(-EPSILON < n && n < EPSILON))
            {
               o /= n;
               p /= n;

               // The crossing must lie strictly inside the candidate's x range, or its y range
               // when the candidate is vertical.
               if (d != f)
               {
                  if (o <= d)
                  {
                     continue;
                  }
                  if (o >= f)
                  {
                     continue;
                  }

               }
               else
               {
                  if (p <= e)
                  {
                     continue;
                  }
                  if (p >= g)
                  {
                     continue;
                  }
               }
               // It must also lie strictly inside the link's own range, so crossings at endpoints
               // are not reported.
               double resMin = min(x[i1], x[j1]);
               double resMax = max(x[i1], x[j1]);
               if (resMin != resMax)
               {
                  if (o > resMin && o < resMax)
                  {
                     return ii;
                  }
               }
               else
               {
                  resMin = min(y[i1], y[j1]);
                  resMax = max(y[i1], y[j1]);
                  if (p > resMin && p < resMax)
                  {
                     return ii;
                  }
               }
            }
         }
         return -1;
      }

      /// <summary>
      /// Copies the endpoint names into the link and stores it under the next key.
      /// </summary>
      private void addlat(tagLAT t)
      {
         t.iNome = name[t.i];
         t.jNome = name[t.j];
         lat.Add(nl, t);
         nl++;
      }
      /// <summary>
      /// Stores a triangle unless one with the same three vertices exists in any order. For
      /// example, (4,7,9) is rejected if (9,4,7) is stored.
      /// </summary>
      private int addtri(int i1, int i2, int i3)
      {
         int i;
         for (i = 0; i < nk; i++)
         {
            if (tri.ContainsKey(i))
            {
               if (i1 == tri[i].p1 || i2 == tri[i].p1 || i3 == tri[i].p1)
               {
                  if (i1 == tri[i].p2 || i2 == tri[i].p2 || i3 == tri[i].p2)
                  {
                     if (i1 == tri[i].p3 || i2 == tri[i].p3 || i3 == tri[i].p3)
                     {
                        return -1;
                     }
                  }
               }
            }
         }
         if (!tri.ContainsKey(nk))
         {
            tri.Add(nk, new Triangolo());
         }
         tri[nk].p1 = i1;
         tri[nk].p2 = i2;
         tri[nk].p3 = i3;
         tri[nk].p1Nome = name[i1];
         tri[nk].p2Nome = name[i2];
         tri[nk].p3Nome = name[i3];
         nk++;
         // Returns the new count, which is at least 1, so callers can use -1 alone to mean a
         // duplicate.
         return nk;
      }

      /// <summary>
      /// When the two values are equal, b is returned. The float overloads are the ones picked for
      /// coordinate arguments.
      /// </summary>
      private double min(double a, double b)
      {
         if (a < b)
         {
            return a;
         }
         return b;
      }

      private float min(float a, float b)
      {
         if (a < b)
         {
            return a;
         }
         return b;
      }

      private double max(double a, double b)
      {
         if (a > b)
         {
            return a;
         }
         return b;
      }

      private float max(float a, float b)
      {
         if (a > b)
         {
            return a;
         }
         return b;
      }
   }
}
