using System;
using System.Collections.Generic;
using System.Text;

using IT.JALNORIA.ResourceManager;
using MapWinGisIT;

namespace ZALROVEX
{
  public class Allineamento
  {
    private int m_angoloCorrezione;
    private string m_puntoOrigine = String.Empty;
    private string m_puntoOrientamento = String.Empty;
    private string m_nota = String.Empty;
    private double m_AngoloSquadro;
    private double m_distanza;

    // Punti inseriti dall'utente
    private List<Punto> m_punti = new List<Punto>();

    // Riferimenti agli oggetti Mappa e Geometrie
    private AxMapWinGIS.AxMap m_Mappa;
    private Geometry m_geometrie;
    // Handle del layer geometrie
    int m_LayerAllineamentoHandle = -1;
    // Raggio e colore punti di allineamento
    int m_RadiusAllineamento = 10;
    uint m_ColorAllineamento = MapWinGisIT.Support.RGB(0, 0, 255);


    public Allineamento(AxMapWinGIS.AxMap Mappa, Geometry geometrie)
    {
      m_Mappa = Mappa;
      m_geometrie = geometrie;
    }

    /// <summary>
    /// Rappresenta il nome del punto di origine.
    /// </summary>
    /// <remarks>
    /// Quando viene assegnata una stringa, viene richiamata la procedura per il disegno delle geometrie sulla mappa.
    /// </remarks>
    public string NomePuntoOrigine
    {
      get { return m_puntoOrigine; }
      set
      {
        m_puntoOrigine = value;
        DisegnaAllineamento();
      }
    }

    /// <summary>
    /// Rappresenta il nome del punto di orientamento.
    /// </summary>
    /// <remarks>
    /// Quando viene assegnata una stringa, viene richiamata la procedura per il disegno delle geometrie sulla mappa.
    /// </remarks>
    public string NomePuntoOrientamento
    {
      get { return m_puntoOrientamento; }
      set
      {
        m_puntoOrientamento = value;
        DisegnaAllineamento();
      }
    }

    /// <summary>
    /// Rappresenta l'angolo di correzione.
    /// </summary>
    /// <remarks>
    /// Quando viene assegnato un valore, viene richiamata la procedura per il disegno delle geometrie sulla mappa.
    /// </remarks>
    public int AngoloCorrezione
    {
      get { return m_angoloCorrezione; }
      set
      {
        m_angoloCorrezione = value;
        DisegnaAllineamento();
      }
    }

    /// <summary>
    /// Rappresenta la distanza fra i punti di origine e orientamento.
    /// </summary>
    public string Distanza
    {
      get
      {
        // The distance stays 0 until the alignment has been drawn, so it shows as empty text.
        if (m_distanza > 0)
          return String.Format("{0:N2}", m_distanza);
        else
          return String.Empty;
      }
    }

    /// <summary>
    /// Rappresenta il commento.
    /// </summary>
    public string Nota
    {
      get { return this.m_nota; }
      set { this.m_nota = value; }
    }

    /// <summary>
    /// Lista dei punti di allineamento.
    /// </summary>
    public List<Punto> Punti
    {
      get { return this.m_punti; }
    }

    /// <summary>
    /// Verifica se l'allineamento è stato completato e non ci sono errori.
    /// </summary>
    public bool AllineamentoOk
    {
      get
      {
        return (m_puntoOrigine != String.Empty) &&
               (m_puntoOrientamento != String.Empty) &&
               (CheckError() == String.Empty);
      }
    }

    /// <summary>
    /// Verifica se sono stati selezionati i punti di origine e orientamento, e se hanno lo stesso nome.
    /// </summary>
    /// <returns>Restituisce una stringa contenente il messaggio di errore; viene restituira vuota se non ci sono errori.</returns>
    public string CheckError()
    {
      // A missing point is not reported as an error here. AllineamentoOk checks for the names
      // separately.
      if (m_puntoOrigine == String.Empty)
        return String.Empty;

      if (m_puntoOrientamento == String.Empty)
        return String.Empty;

      if (m_puntoOrigine == m_puntoOrientamento)
        return ResourceManager.GetString("StessoPunto");

      return String.Empty;
    }

    /// <summary>
    /// Disegna una linea sulla Mappa, nella direzione dell'allineamento.
    /// </summary>
    private void DisegnaAllineamento()
    {
      // Nothing is computed until both names are set and differ. AddPoint relies on the angle and
      // layer handle set here.
      if (m_puntoOrigine == String.Empty)
        return;

      if (m_puntoOrientamento == String.Empty)
        return;

      if (CheckError() != String.Empty)
        return;

      // The old drawing is removed before a new one is made, so repeated property changes never
      // stack lines. This also wipes the points drawn by AddPoint.
      if (m_LayerAllineamentoHandle != -1)
        m_Mappa.ClearDrawing(m_LayerAllineamentoHandle);

      m_LayerAllineamentoHandle = m_Mappa.NewDrawing(MapWinGIS.tkDrawReferenceList.dlSpatiallyReferencedList);

      // Find returns null when no point has that name, and the coordinate reads below then throw.
      Punto PuntoOrigine = m_geometrie.Punti.Lista.Find(p => p.Nome == m_puntoOrigine);
      Punto PuntoOrientamento = m_geometrie.Punti.Lista.Find(p => p.Nome == m_puntoOrientamento);

      // Disegno i punti di origine e orientamento
      m_Mappa.DrawCircleEx(m_LayerAllineamentoHandle, PuntoOrigine.x, PuntoOrigine.y, m_RadiusAllineamento, m_ColorAllineamento, false);
      m_Mappa.DrawCircleEx(m_LayerAllineamentoHandle, PuntoOrientamento.x, PuntoOrientamento.y, m_RadiusAllineamento, m_ColorAllineamento, false);

      // Fattori di correzione
      double fattorecoordX;
      double fattorecoordY;

      // Distanza fra punti di origine e orientamento
      m_distanza = Support.Distance(PuntoOrigine.x, PuntoOrigine.y, PuntoOrientamento.x, PuntoOrientamento.y);

      fattorecoordX = PuntoOrientamento.x - PuntoOrigine.x;
      fattorecoordY = PuntoOrientamento.y - PuntoOrigine.y;

      // angolo fra punto di origine e punto di orientamento
      m_AngoloSquadro = Math.Acos(fattorecoordX / m_distanza);

      if (fattorecoordY < 0)
        m_AngoloSquadro = (Math.PI * 2) - m_AngoloSquadro;

      //Coordinate punto orientamento dopo la correzione
      fattorecoordX = PuntoOrientamento.x;
      fattorecoordY = PuntoOrientamento.y;

      // With no correction the line ends on the orientation point. Otherwise the end point is
      // rotated around the origin and keeps the same distance.
      if (m_angoloCorrezione != 0)
      {
        // The correction uses 200 units per π, so 400 is a full turn and 100 gives π/2.
        double angolocorrezione = (Math.PI) * m_angoloCorrezione / 200;
        m_AngoloSquadro -= angolocorrezione;

        fattorecoordX = PuntoOrigine.x + m_distanza * Math.Cos(m_AngoloSquadro);
        fattorecoordY = PuntoOrigine.y + m_distanza * Math.Sin(m_AngoloSquadro);
      }

      // Metto l'angolo in relazione con l'asse X del quadrante Nord-Est
      m_AngoloSquadro -= (Math.PI / 2);

      //disegno la linea fra il punto di origine e il punto di orientamento
      m_Mappa.DrawLineEx(m_LayerAllineamentoHandle, PuntoOrigine.x, PuntoOrigine.y, fattorecoordX, fattorecoordY, 1, m_ColorAllineamento);
    }

    /// <summary>
    /// Aggiunge un nuovo punto alle geometrie.
    /// </summary>
    /// <param name="NomePunto">Nome del punto.</param>
    /// <param name="Progressiva">Progressiva del punto.</param>
    /// <param name="Squadro">Squadro fra il punto origine e il punto aggiunto.</param>
    /// <param name="Commento">Eventuale commento del punto.</param>
    /// <returns>Restituisce una stringa contenente il messaggio di errore; viene restituira vuota se non ci sono errori.</returns>
    public string AddPoint(string NomePunto, string Progressiva, string Squadro, string Commento, List<ZALROVEX.Allineamento> Allineamenti)
    {
      // Verifico che il nome del punto sia stato inserito
      if (NomePunto == String.Empty)
        return ResourceManager.GetString("NomePuntoEmpty");

      // Verifico che la progressiva sia stata inserita
      if (Progressiva == String.Empty)
        return ResourceManager.GetString("ProgressivaEmpty");

      // Verifico che lo squadro sia stato inserito
      if (Squadro == String.Empty)
        return ResourceManager.GetString("SquadroEmpty");

      // Punto di riferimento
      Punto PuntoOrigine = m_geometrie.Punti.Lista.Find(p => p.Nome == m_puntoOrigine);

      // Converto progressiva e squadro
      double iProgressiva;
      double iSquadro;
      try
      {
        iProgressiva = Convert.ToDouble(Progressiva);
        iSquadro = Convert.ToDouble(Squadro);
      }
      catch (FormatException ex)
      {
        return ex.Message;
      }

      // A point before the origin has its offset sign flipped, and the flipped value is the one
      // stored in the point.
      if (iProgressiva < 0)
        iSquadro = -iSquadro;

      // Calcolo le nuove coordinate
      double newx = PuntoOrigine.x + (iSquadro * Math.Cos(m_AngoloSquadro)) - (iProgressiva * Math.Sin(m_AngoloSquadro));
      double newy = PuntoOrigine.y + (iSquadro * Math.Sin(m_AngoloSquadro)) + (iProgressiva * Math.Cos(m_AngoloSquadro));

      // Visualizzo il punto sulla mappa
      m_Mappa.DrawPointEx(m_LayerAllineamentoHandle, newx, newy, 4, m_ColorAllineamento);
      m_Mappa.AddDrawingLabel(m_LayerAllineamentoHandle, NomePunto, m_ColorAllineamento, newx, newy, MapWinGIS.tkHJustification.hjCenter);
      // This offset applies to every label on the layer, not only the one just added.
      m_Mappa.set_DrawingLabelsOffset(m_LayerAllineamentoHandle, -5);

      // Aggiungo il punto alla lista dei punti di allineamento
      m_punti.Add(new Punto(NomePunto.Trim(), 0, newx, newy, iProgressiva, iSquadro, Commento));

      return String.Empty;
    }
  }
}
