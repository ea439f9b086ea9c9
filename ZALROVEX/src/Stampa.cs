using System;
using System.IO;
using System.Drawing;
using System.Drawing.Imaging;
using System.Drawing.Drawing2D;
using System.Windows.Forms;
using MapWinGisIT;
using MapWindow.Interfaces;
using IT.JALNORIA.Libretto.OUT;
using Beldetor.PGEO.BusinessLogicInterface.Prints;
using Beldetor.Base.Agent.Configuration;
using Beldetor.PGEO.Transversal.Printing;
using Beldetor.PGEO.Entities;

namespace ZALROVEX
{
	/// <summary>
	/// Exports the map view to a PDF. It resizes the map control to print size and restores the
	/// original size and extents after the PDF call.
	/// </summary>
	public class Stampa
	{
		// Dichiarazione variabili
		private MapWinGisIT.MapWinGisIT m_MapIT;
		private int width;
		private int widthOri;
		private int height;
		private int heightOri;
		private int widthMax;
		private int heightMax;
		private int widthMaxA4 = 1496;
		private int widthMaxA3 = 2180;
		private int heightMaxA4 = 1700;
		private int heightMaxA3 = 2476;
        private int dpiStampa = 200;
		private int dpiPdf = 72;
		private string TempDir;

		// Costruttore
		public Stampa(MapWinGisIT.MapWinGisIT Map)
		{
			this.m_MapIT = Map;
		}

		// Metodi pubblici
		public string createMappa(bool stampaInScala, bool stampaA4, bool freccia, bool barra, Geometry datiLibretto, out string error)
		{
			// Creazione cartella temporanea
			TempDir = Path.GetTempPath() + "PregeoGis";
			// The folder is cleared because File.Copy further down throws if MappaCopy.bmp already
			// exists. A locked folder (IOException) is left as it is.
			try
			{
					if (Directory.Exists(TempDir))
					{
						Directory.Delete(TempDir, true);
					}
					Directory.CreateDirectory(TempDir);
			}
			catch (IOException)
			{
			}

			string filepath = Path.Combine(TempDir, "Mappa.png");
			string shpFilename = Path.Combine(TempDir, "box.shp");
			int currentScale = m_MapIT.GetScale(false);
			MapWinGIS.Extents currentExtents = new MapWinGIS.Extents();
			currentExtents = (MapWinGIS.Extents)m_MapIT.MapMain.Extents;
			widthOri = m_MapIT.MapMain.Width;
			heightOri = m_MapIT.MapMain.Height;

			// Imposta larghezza e altezza massime
			widthMax = stampaA4 ? widthMaxA4 : widthMaxA3;
			heightMax = stampaA4 ? heightMaxA4 : heightMaxA3;

			// Inizializza il control per la stampa
			m_MapIT.Dock = DockStyle.None;
			m_MapIT.AutoScroll = true;
			m_MapIT.MapMain.Dock = DockStyle.Fill;
			if (stampaInScala)
			{
				// Stampa in scala
				// Imposta le dimensioni del MapIt come quelle massime ammissibili sia per larghezza che per altezza
				m_MapIT.Width = widthMax;
				m_MapIT.Height = heightMax;
				// SnapShot2 uses width as the output pixel width.
				width = widthMax;
				// Scala prima della modifica dimensione del MapIt
				m_MapIT.SetScale(currentScale, true);
			}
			else
			{
				// Stampa con estensione corrente
				// Imposta larghezza e altezza in base al rapporto d'aspetto corrente del MapIt
				SettaDimensioni();
				// Setta le dimensioni del control per la stampa
				m_MapIT.Width = width;
				m_MapIT.Height = height;
				// Extents are set again after resizing so the same area stays in view at the new
				// size.
				m_MapIT.MapMain.Extents = currentExtents;
			}

			// Scala dopo la modifica dimensione del MapIt
			MapWinGIS.Extents newExtents = new MapWinGIS.Extents();
			newExtents = (MapWinGIS.Extents)m_MapIT.MapMain.Extents;
			int printScale = m_MapIT.GetScale(true);

			// Fa uno snapshot del mappit nel rettangolo dell'estensione della mappa
			// Aggiunge il riquadro al MapIT
			MapWinGIS.Shapefile sf = new MapWinGIS.ShapefileClass();
			// The box's corners go clockwise from bottom-left (xMin,yMin) around newExtents.
			sf.CreateNew(shpFilename, MapWinGIS.ShpfileType.SHP_POLYGON);
			sf.StartEditingShapes(true);
			MapWinGIS.Shape boxRettangolo = new MapWinGIS.ShapeClass();
			boxRettangolo.Create(MapWinGIS.ShpfileType.SHP_POLYGON);
			MapWinGIS.Point point1 = new MapWinGIS.PointClass();
			point1.x = newExtents.xMin;
			point1.y = newExtents.yMin;
			MapWinGIS.Point point2 = new MapWinGIS.PointClass();
			point2.x = newExtents.xMin;
			point2.y = newExtents.yMax;
			MapWinGIS.Point point3 = new MapWinGIS.PointClass();
			point3.x = newExtents.xMax;
			point3.y = newExtents.yMax;
			MapWinGIS.Point point4 = new MapWinGIS.PointClass();
			point4.x = newExtents.xMax;
			point4.y = newExtents.yMin;
			int i = 0;
			boxRettangolo.InsertPoint(point1, ref i); 	// Aggiunge un vertice (1-4) alla shape
			++i;
			boxRettangolo.InsertPoint(point2, ref i);
			++i;
			boxRettangolo.InsertPoint(point3, ref i);
			++i;
			boxRettangolo.InsertPoint(point4, ref i);
			++i;
			sf.EditInsertShape(boxRettangolo, ref i);
			sf.StopEditingShapes(true, true);
			// The box layer's index k is passed to SnapShot2 as the clipping layer.
			int k = m_MapIT.MapMain.AddLayer(sf, true);
			m_MapIT.MapMain.set_ShapeLayerLineWidth(k, 2f);
			m_MapIT.MapMain.set_ShapeLayerDrawFill(k, false);

			// The map must be unlocked so it can redraw at the new size before the snapshot.
			m_MapIT.MapMain.LockWindow(MapWinGIS.tkLockMode.lmUnlock);
			MapWinGIS.Image snapShot = new MapWinGIS.ImageClass();
			snapShot = (MapWinGIS.Image)m_MapIT.MapMain.SnapShot2(k, 0.0, (double)width);

			// Solo formati supportati: *.jpg, *.bmp, *.gif, *.png, *.tif
			snapShot.Save(filepath);
			snapShot.Close();
			// The layer is removed before the shapefile is closed and its .shp/.shx/.dbf files are
			// deleted.
			m_MapIT.MapMain.RemoveLayer(k);
			try
			{
				sf.Close();
				File.Delete(shpFilename);
				File.Delete(Path.ChangeExtension(shpFilename, ".shx"));
				File.Delete(Path.ChangeExtension(shpFilename, ".dbf"));
			}
			catch
			{
			}

			if (freccia || barra)
			{
				// Aggiunge freccia e barra nord
				string imageFilepath = Path.Combine(TempDir, "MappaCopy.bmp");
				// Image.FromFile keeps its file open until disposed, so the picture is loaded from
				// a copy and saved back to filepath.
				File.Copy(filepath, imageFilepath);
				File.Delete(filepath);
				Image myImage = Image.FromFile(imageFilepath);
				Graphics g;
				g = Graphics.FromImage(myImage);

				if(freccia)
				{
					string northArrowPath = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Images", "NorthArrow.bmp");
					// The arrow's top-left corner sits 100 px from the right edge and 120 px from
					// the bottom.
					g.DrawImage(Image.FromFile(northArrowPath), new Point(myImage.Width - 100, myImage.Height - 120));
				}

				if(barra)
				{
					// Aggiunge la barra di scala
					Image scaleBarImage;
					ScaleBarUtility u;
					MapWindow.Interfaces.UnitOfMeasure mapUnits = UnitOfMeasure.Meters;
					MapWindow.Interfaces.UnitOfMeasure displayUnits = UnitOfMeasure.Meters;
					u = new ZALROVEX.ScaleBarUtility();
					scaleBarImage = u.GenerateScaleBar(m_MapIT.MapMain, mapUnits, displayUnits, 200, Color.Transparent, Color.Black);
					g.DrawImage(scaleBarImage, new Point(2, 2));
				}
				
				g.Dispose();
				myImage.Save(filepath, ImageFormat.Bmp);
				myImage.Dispose();
				File.Delete(imageFilepath);
			}

            //inizio stampa grafici
			string imageFilePath=CreateImage(datiLibretto, filepath, dpiPdf);
			// CreatePdf reads the scale and extents from the resized control, so it must run
			// before the restore below.
			string ret = CreatePdf(datiLibretto, stampaA4, imageFilePath, out error);
			
			// Ripristina le dimensioni e lo stato iniziali del MapIt
			m_MapIT.Width = widthOri;
			m_MapIT.Height = heightOri;
			m_MapIT.MapMain.Extents = currentExtents;
			m_MapIT.Dock = DockStyle.Fill;
			m_MapIT.AutoScroll = false;
			m_MapIT.MapMain.Dock = DockStyle.Fill;

            return ret;
		}

		public void SettaDimensioni()
		{
			width = widthMax;
			// Fits the print area to the control's aspect ratio. For example, 800x600 on A4 gives
			// 1496x1122. For 600x1000, the height 2493 exceeds 1700, so the result is 1020x1700.
			// Integer division truncates. A zero widthOri or heightOri throws.
			height = (widthMax * heightOri) / widthOri;
			if (height > heightMax)
			{
				height = heightMax;
				width = (height * widthOri) / heightOri;
			}
		}

		// Metodi privati
		private string CreatePdf(Geometry dati, bool a4, string imageFilePath, out string error)
		{
			// Crea il PDF
			string Particelle = dati.DatiLibretto.DatiStatistici.Particelle;
			string[] elencoParticelle = Particelle.Split(',');
			// More than two parcels are shortened, so "12,15,18" becomes "12,15,..".
			if (elencoParticelle.Length > 2)
			{
				Particelle = String.Format("{0},{1},..", elencoParticelle[0], elencoParticelle[1]);
			}

			MapWinGIS.Extents e = (MapWinGIS.Extents)m_MapIT.MapMain.Extents;
			ReportType reportType;
            LibrettoGraphicsData data = new LibrettoGraphicsData
            {
                Libretto = String.Format("{0}/{1}", dati.DatiElaborazione.Protocollo.ToString(), dati.DatiElaborazione.Anno.ToString()),
                Particelle = Particelle,
                ComCat = dati.DatiLibretto.DatiStatistici.CodiceComune,
                Scala = m_MapIT.GetScale(true).ToString(),
                RiquadroPuntoBassoSinistra = new PointF((float)e.xMin, (float)e.yMin),
                RiquadroPuntoAltoDestra = new PointF((float)e.xMax, (float)e.yMax),
				ImageFilePath = imageFilePath
            };

            IPrintManager printManager = BlAgentConfigurationSection.GetAgent("blSection").Get<IPrintManager>();
			reportType = a4 ? ReportType.LibrettoMappingPdf : ReportType.LibrettoMappingA3Pdf;
			
			string comCat=data.ComCat;
			// Int64.Parse throws if the municipality code is not numeric.
			string provCode = Beldetor.PGEO.Entities.Province.GetProvinceIdByComuneId(Int64.Parse(comCat));
			
			return printManager.Print(reportType, data, null, provCode, out error);
			
		}

		/// <summary>
		/// Builds a bitmap at the true print scale, with a margin carrying the east/north grid
		/// labels and ticks.
		/// </summary>
		private string CreateImage(Geometry dati, string imageFilePath, int dpi)
		{
			Bitmap point = new Bitmap(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Images", "Param.png"));
			point.SetResolution(dpi, dpi);
			Bitmap vertLine = new Bitmap(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Images", "VertLine.png"));
			vertLine.SetResolution(dpi, dpi);
			Bitmap horLine = new Bitmap(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Images", "HorLine.png"));
			horLine.SetResolution(dpi, dpi);

			// Calcola le dimensioni del risultato e lo crea
			int scale = m_MapIT.GetScale(true);
			MapWinGIS.Extents ext = (MapWinGIS.Extents)m_MapIT.MapMain.Extents;
			// Largezza e altezza mappa nel mondo reale in metri
			double mapWidthMt = ext.xMax - ext.xMin;
			double mapHeightMt = ext.yMax - ext.yMin;
			// Margine del risultato in cm
			double marginCm = 0.4;
			// Larghezza e altezza del risultato in cm
			double resultWidthCm = (mapWidthMt / scale) * 100 + 2 * marginCm;
			// For example, 500 m at scale 1000 gives 50 cm plus 0.8 cm of margins, which is 50.8
			// cm.
			double resultHeightCm = (mapHeightMt / scale) * 100 + 2 * marginCm;
			// Cm per  inch
			const double CmInInch = 2.54;
			// Dimensioni risultato in pixel
			int resultWidth = (int)(resultWidthCm / CmInInch * dpi);
			// At 72 dpi, 50.8 cm / 2.54 * 72 gives 1440 px.
			int resultHeight = (int)(resultHeightCm / CmInInch * dpi);
			// Margine in Pixel
			int margin = (int)(marginCm / CmInInch * dpi);
			// Larghezza e altezza mappa in pixel
			int mapWidth = (int)((resultWidthCm - 2 * marginCm) / CmInInch * dpi);
			int mapHeight = (int)((resultHeightCm - 2 * marginCm) / CmInInch * dpi);
			// Passo di conversione delle distanze da mondo reale a pixel
			double passX = mapWidthMt / mapWidth;
			// Inizializza il risultato
			Bitmap result = new Bitmap(resultWidth, resultHeight, PixelFormat.Format24bppRgb);
			result.SetResolution(dpi, dpi);
			Graphics g = Graphics.FromImage(result);
			g.Clear(Color.White);

			// Carica l'immagine sorgente
			string imageCopyFilepath = Path.Combine(TempDir, "MappaCopy.bmp");
			using (Image imgSource = Image.FromFile(imageFilePath))
			{
				// Disegna l'immagine all'interno del margine
				g.DrawImage(imgSource, new Rectangle(margin, margin, mapWidth, mapHeight));
				// Estrae i punti di taglio delle coordinate
				double passoCoord = CalcolaPasso(scale);
				// This is the first multiple of the step at or above the minimum. For example,
				// xMin 1234.5 with step 50 gives 1250.
				double minX = (int)Math.Ceiling(ext.xMin / passoCoord) * passoCoord;
				double minY = (int)Math.Ceiling(ext.yMin / passoCoord) * passoCoord;
				// Carico i singoli font
				System.Drawing.Text.PrivateFontCollection myfonts = new System.Drawing.Text.PrivateFontCollection();
				// This is a relative path, so it resolves against the working directory, not
				// BaseDirectory.
				myfonts.AddFontFile(Path.Combine("Templates", "Fonts", "LiberationSans-Regular.ttf"));
				// Mono draws a family of a private collection as boxes; the same family by its name draws the text.
				Font myfont = Environment.OSVersion.Platform == PlatformID.Unix ? new Font("Liberation Sans", 6) : new Font(myfonts.Families[0], 6);
				SolidBrush myBrush = new SolidBrush(Color.Black);

				for (double x = minX; x < ext.xMax; x += passoCoord)
				{
					// Calcola la coordinata in pixel
					int imgX = margin + (int)((x - ext.xMin) / passX);
					int imgYBottom = 8;
					int imgYTop = 8;
					int marginCmTxt = 2;
					// Disegna le due linee parallele
					string txt = String.Format("Est: {0}", x);
					g.DrawImage(vertLine, new Point(imgX, margin - vertLine.Height/2));
					g.DrawString(txt, myfont, myBrush, new PointF((imgX + marginCmTxt), imgYBottom));
					g.DrawImage(vertLine, new Point(imgX, resultHeight - margin - vertLine.Height/2 - 1));
					g.DrawString(txt, myfont, myBrush, new PointF((imgX + marginCmTxt), (resultHeight - margin + imgYTop)));
					for (double y = minY; y < ext.yMax; y += passoCoord)
					{
						// Calcola la coordinata in pixel
						int imgY = resultHeight - margin - (int)((y - ext.yMin) / passX);
						// Northing ticks and labels are drawn only in the first column, so each
						// one appears once. If no easting falls inside the extents, no northing
						// labels are drawn.
						if (x == minX)
						{
							// Disegna le due linee orizzontali
							txt = String.Format("Nord: {0}", y);
							Point txtOrigin = new Point(imgYBottom, imgY - marginCmTxt);
							g.DrawImage(horLine, new Point(margin - horLine.Width /2, imgY));
							DrawRotatedText(g, myfont, myBrush, txt, txtOrigin);
							g.DrawImage(horLine, new Point(result.Width - margin - horLine.Width / 2 - 1, imgY));

							txtOrigin = new Point(result.Width - margin + imgYTop, imgY);
							DrawRotatedText(g, myfont, myBrush, txt, txtOrigin);
						}
						// Symbols go only at crossings strictly inside the map edges.
						if (x > ext.xMin && y > ext.yMin)
						{
							// Disegna il simbolo all'ascissa e all'ordinata
							g.DrawImage(point, imgX - point.Width / 2, imgY - point.Height / 2);
						}
					}
				}

				g.Dispose();
				result.Save(imageCopyFilepath, ImageFormat.Bmp);
				// Mono writes a BMP at 96 dpi whatever its resolution: the header's pixels per metre (bytes 38 to 45) take the picture's own.
				using (FileStream bmp = new FileStream(imageCopyFilepath, FileMode.Open))
				{
					byte[] ppm = BitConverter.GetBytes((int)Math.Round(dpi / CmInInch * 100));
					bmp.Position = 38;
					bmp.Write(ppm, 0, 4);
					bmp.Write(ppm, 0, 4);
				}
				result.Dispose();
			}
			return imageCopyFilepath;
		}

		private void DrawRotatedText(Graphics graphics, Font textFont, SolidBrush textBrush, string text, Point textOrigin)
		{
			Matrix oldTransform = graphics.Transform;
			graphics.TranslateTransform(textOrigin.X, textOrigin.Y);
			// Rotating 270 degrees makes the text at textOrigin read bottom to top.
			graphics.RotateTransform(270);
			graphics.DrawString(text, textFont, textBrush, new Point(0, 0));
			graphics.ResetTransform();
		}

		private double CalcolaPasso(int scale)
		{
			// This is integer division, so scale 1000 gives 83. The nearest step to 83 is 100
			// (distance 17, against 33 for 50).
			double dist = scale / 12; // Equivale a 1 cm con la scala corrente
			double[] passi = { 1, 2, 5, 10, 20, 50, 100, 200, 500, 1000, 2000, 5000};
			double[] dists = new double[passi.Length];
			for (int i = 0; i < passi.Length; ++i)
			{
				dists[i] = dist - passi[i];
				dists[i] = Math.Abs(dists[i]);
			}

			double temp = dists[0];
			int index = 0;
			// Strict < means a tie keeps the smaller step.
			for (int i = 0; i < dists.Length; ++i)
			{
				if (dists[i] < temp)
				{
					temp = dists[i];
					index = i;
				}
			}
			return passi[index];
		}
	}
}
