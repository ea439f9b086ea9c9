/*
 * Provides one dialog per booklet row type, each built on FormRowBase with the row's entity type
 * and title. A constructor adds fields named after the row's properties. ShowRows fills those
 * fields from the booklet's existing row objects. RowLines turns the fields back into text lines
 * that begin with the row's code. Some rows produce several lines: the GPS station writes a row 1
 * and a row 6, and a polygon writes one line per ten vertices. FormRowVertices adds a list of
 * selectable points, filled by the caller, beside a text field of vertices.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Windows.Forms;
using Beldetor.Base.Agent.Configuration;
using Beldetor.PGEO.BusinessLogicInterface;
using Beldetor.PGEO.Common.Helpers;
using Beldetor.PGEO.WinForms.Properties;
using IT.JALNORIA.Libretto.DAT;

namespace Beldetor.PGEO.WinForms.Forms.Booklet.Rows
{
    /// <summary>Row 0: the booklet header (statistical data).</summary>
    public class FormRow0 : FormRowBase
    {
        /// <summary>
        /// The order is significant: ShowFields and RowLines take the fields in this order, and
        /// index 0, the protocol, is what EnableModificationDataAndProtNr locks.
        /// </summary>
        static readonly string[] Fields = { "ProtocolloPresentazione", "CodiceComune", "CentinaiaPF", "Particelle", "TecnicoRedattore", "Qualifica", "Provincia", "NumeroIscrizione", "CodiceFiscale", "IndirizzoPEC" };
        readonly DateTimePicker date;

        public FormRow0() : base(typeof(Riga0), Resources.FormHeaderRow0)
        {
            // The business-logic agent is used only here, to fill the qualification and province
            // choices.
            ILibrettoBL bl = BlAgentConfigurationSection.GetAgent("blSection").Get<ILibrettoBL>();
            date = AddDate("DataPresentazione", Resources.PresentationDate, "dd.MM.yyyy");
            AddField(Fields[0], Resources.PresentationProtcol);
            AddField(Fields[1], Resources.Comune);
            // The CentinaiaPF field starts at "10".
            AddField(Fields[2], Resources.CentPF, "10");
            AddField(Fields[3], Resources.Parcel);
            AddField(Fields[4], Resources.TecnicoRedattore);
            // Qualification names are offered in upper case.
            AddChoice(Fields[5], Resources.Qualification, bl.ReadAllQualificheTecnici().Select(q => q.DenominazioneLocalized.ToUpper()).ToArray());
            AddChoice(Fields[6], Resources.ProvinciaDiAppartenenza, bl.ReadAllProvinces().Select(p => p.Id).ToArray());
            AddField(Fields[7], Resources.NIscrizione);
            AddField(Fields[8], Resources.CodiceFiscale);
            AddField(Fields[9], Resources.PEC);
            // Every new dialog starts with the date and the protocol locked. A caller must pass
            // true to let them be edited.
            EnableModificationDataAndProtNr(false);
        }

        /// <summary>Presentation date and protocol number can be set only on a new header.</summary>
        public void EnableModificationDataAndProtNr(bool enable)
        {
            date.Enabled = enable;
            // Find searches recursively because the field lives inside the table, not directly in
            // the form.
            Controls.Find(Fields[0], true)[0].Enabled = enable;
        }

        protected override void ShowRows(List<RigaLibretto> rows)
        {
            Riga0 row = (Riga0)rows[0];
            ShowFields(row, null, Fields[0], Fields[1], Fields[2], Fields[3], Fields[4], Fields[5], Fields[6], Fields[7], Fields[8], Fields[9]);
            // Dates at or before the picker's MinDate, such as an unset DateTime, are skipped
            // because DateTimePicker rejects values below MinDate. The picker then keeps its
            // current value.
            if (row.DataPresentazione > date.MinDate)
                date.Value = row.DataPresentazione;
            // A protocol of 0 is shown as an empty field rather than as "0".
            if (row.ProtocolloPresentazione == 0)
                this[Fields[0]] = string.Empty;
        }

        protected override IEnumerable<string> RowLines()
        {
            // The date is written first, in dat format, right after "0|", followed by the fields
            // in the order of Fields.
            return new[] { "0|" + DataTypeConverter.ToStringForDat(date.Value) + Line(string.Empty, Fields) };
        }
    }

    /// <summary>Row 9: mean height, precisions, mean east, update type and note.</summary>
    public class FormRow9 : FormRowBase
    {
        static readonly string[] Fields = { "Quota", "PrecisioneLineare", "PrecisioneAngolare", "EstMedia", "Versione", "TipoAggiornamento", "Nota" };

        public FormRow9() : base(typeof(Riga9), Resources.FormHeaderRow9)
        {
            // A fresh Riga9 supplies the default precisions and version.
            Riga9 defaults = new Riga9();
            AddField(Fields[0], Resources.QuotaMedia, "0");
            AddField(Fields[1], Resources.Precisionelineare, defaults.PrecisioneLineare.ToString());
            AddField(Fields[2], Resources.Precisioneangolare, defaults.PrecisioneAngolare.ToString());
            AddField(Fields[3], Resources.EstMedia, "0");
            // The version is shown but cannot be edited.
            AddField(Fields[4], Resources.Version, defaults.Versione).ReadOnly = true;
            AddChoice(Fields[5], Resources.TipoAggiornamento, Resources.TipoDocItemFR, Resources.TipoDocItemFN);
            AddField(Fields[6], Resources.Note);
        }

        protected override void ShowRows(List<RigaLibretto> rows)
        {
            ShowFields(rows[0], Fields);
        }

        protected override IEnumerable<string> RowLines()
        {
            return new[] { Line("9", Fields) };
        }
    }

    /// <summary>Row 1: total-station station.</summary>
    public class FormRow1 : FormRowBase
    {
        static readonly string[] Fields = { "NomeStazione", "AltezzaStrumentale", "Nota" };

        public FormRow1() : base(typeof(Riga1_Celerimetrica), Resources.FormHeaderRow1)
        {
            AddField(Fields[0], Resources.Stazione);
            AddField(Fields[1], Resources.AltezzaStrumentale);
            AddField(Fields[2], Resources.Note);
        }

        protected override void ShowRows(List<RigaLibretto> rows)
        {
            ShowFields(rows[0], Fields);
        }

        protected override IEnumerable<string> RowLines()
        {
            return new[] { Line("1", Fields) };
        }
    }

    /// <summary>Row 1 GPS: satellite station and its survey data (a row 6 GPS), two rows.</summary>
    public class FormRow1GPS : FormRowBase
    {
        /// <summary>
        /// The Station fields feed the row 1 line and the Survey fields feed the row 6 line written
        /// by RowLines.
        /// </summary>
        static readonly string[] Station = { "NomeStazione", "Coordinate", "AltezzaAntenna", "Nota" }, Survey = { "TipoRicevitore", "DataInizio", "DataFine", "MetodoRilievo", "DOP" };

        public FormRow1GPS() : base(typeof(Riga1_GPS), Resources.FormHeaderRow1GPS)
        {
            // The start and end fields both default to the current time in the dat date-time
            // format, and their labels show that format.
            string now = DataTypeConverter.ToStringForDatWithTime(DateTime.Now);
            AddField(Station[0], Resources.Stazione);
            AddField(Station[1], "X,Y,Z");
            AddField(Station[2], Resources.AltezzaAntenna);
            AddField(Station[3], Resources.Note);
            AddChoice(Survey[0], Resources.Ricevitore, "L1", "L2");
            AddField(Survey[1], Resources.Inizio + " (" + DataTypeConverter.DateTimeFormatForDat + ")", now);
            AddField(Survey[2], Resources.Fine + " (" + DataTypeConverter.DateTimeFormatForDat + ")", now);
            AddChoice(Survey[3], Resources.Metodo, "BAS", "RTK");
            AddField(Survey[4], "DOP", "PDOP=0");
        }

        protected override void ShowRows(List<RigaLibretto> rows)
        {
            // First throws when the rows contain no Riga1_GPS.
            Riga1_GPS station = rows.OfType<Riga1_GPS>().First();
            ShowFields(station, Station);
            // Survey data comes from a separate Riga6_GPS row when one is present, otherwise from
            // the station's own DatiRilievo.
            ShowFields(rows.OfType<Riga6_GPS>().FirstOrDefault() ?? station.DatiRilievo, Survey);
        }

        protected override IEnumerable<string> RowLines()
        {
            // Always returns two lines, the station line before the survey line.
            return new[] { Line("1", Station), Line("6", Survey) };
        }
    }

    /// <summary>Row 2: total-station observation (with zenith direction and target height when given).</summary>
    public class FormRow2 : FormRowBase
    {
        public FormRow2() : base(typeof(Riga2_Celerimetrica), Resources.FormHeaderRow2)
        {
            AddField("IdentificativoPunto", Resources.Puntoosservato);
            AddField("DirezioneAzimutale", Resources.DirezioneAzimutale);
            AddField("DirezioneZenitale", Resources.DirezioneZenitale);
            AddField("Distanza", Resources.Distanza);
            AddField("AltezzaMira", Resources.AltezzaMira);
            AddField("Nota", Resources.Note);
        }

        /// <summary>The point number proposed for a new observation.</summary>
        public decimal PointAutoValue
        {
            // Parsing uses the invariant culture, so "12.5" parses. An empty or non-numeric field,
            // such as "12a", throws FormatException.
            get { return decimal.Parse(this["IdentificativoPunto"], CultureInfo.InvariantCulture); }
            set { this["IdentificativoPunto"] = Number(value); }
        }

        protected override void ShowRows(List<RigaLibretto> rows)
        {
            Riga2_Celerimetrica row = (Riga2_Celerimetrica)rows[0];
            this["IdentificativoPunto"] = row.IdentificativoPunto;
            this["DirezioneAzimutale"] = row.DirezioneAzimutale.ToString(CultureInfo.InvariantCulture);
            this["Nota"] = row.Nota;
            Riga2_Celerimetrica_B b = row as Riga2_Celerimetrica_B;
            Riga2_Celerimetrica_C c = row as Riga2_Celerimetrica_C;
            // Forms B and C show their slope distance (DistanzaInclinata). Form A shows Distanza.
            this["Distanza"] = (b != null ? b.DistanzaInclinata : c != null ? c.DistanzaInclinata : row.Distanza).ToString(CultureInfo.InvariantCulture);
            // The zenith field is filled only for forms B and C, and the target height only for
            // form C. Fields that are not filled keep their previous text.
            if (b != null || c != null)
                this["DirezioneZenitale"] = (b != null ? b.DirezioneZenitale : c.DirezioneZenitale).ToString(CultureInfo.InvariantCulture);
            if (c != null)
                this["AltezzaMira"] = c.AltezzaMira.ToString(CultureInfo.InvariantCulture);
        }

        protected override IEnumerable<string> RowLines()
        {
            // Without zenith direction and target height the row is of form A, with the zenith of form B, with both of form C.
            List<string> names = new List<string> { "IdentificativoPunto", "DirezioneAzimutale" };
            // For example, an empty zenith with a target height of 1.5 still adds the zenith
            // column, left empty, so the height keeps its position as in form C.
            if (this["DirezioneZenitale"].Length > 0 || this["AltezzaMira"].Length > 0)
                names.Add("DirezioneZenitale");
            names.Add("Distanza");
            if (this["AltezzaMira"].Length > 0)
                names.Add("AltezzaMira");
            names.Add("Nota");
            return new[] { Line("2", names.ToArray()) };
        }
    }

    /// <summary>Row 2 GPS: a GPS vector.</summary>
    public class FormRow2GPS : FormRowBase
    {
        /// <summary>
        /// The order of these names is the order in which RowLines writes them.
        /// </summary>
        static readonly string[] Fields = { "IdentificativoPunto", "Componenti", "Matrice", "DOP", "AltezzaAntenna", "Nota" };

        public FormRow2GPS() : base(typeof(Riga2_GPS), Resources.FormHeaderRow2GPS)
        {
            AddField(Fields[0], Resources.Puntoosservato);
            AddField(Fields[1], "DX,DY,DZ");
            AddField(Fields[2], Resources.Matrice67Valori);
            AddField(Fields[3], "DOP", "PDOP=0");
            AddField(Fields[4], Resources.AltezzaAntenna);
            AddField(Fields[5], Resources.Note);
        }

        /// <summary>Whether the booklet has no GPS vector yet.</summary>
        public bool IsFirstRow2Gps { get; set; }

        protected override void ShowRows(List<RigaLibretto> rows)
        {
            ShowFields(rows[0], Fields);
        }

        protected override IEnumerable<string> RowLines()
        {
            return new[] { Line("2", Fields) };
        }
    }

    /// <summary>Rows 3 and 7: a list of vertices, picked among the points of the booklet or typed.</summary>
    public abstract class FormRowVertices : FormRowBase
    {
        /// <summary>
        /// Multi-select, so several points can be moved to the vertex field in one click.
        /// </summary>
        protected readonly ListBox possible = new ListBox { SelectionMode = SelectionMode.MultiExtended, Height = 120 };

        protected FormRowVertices(Type rowType, string title) : base(rowType, title)
        {
            Add("ListOfPossibleStations", Resources.Punti, possible);
            Button add = Add("buttonAdd", string.Empty, new Button { Text = ">>" });
            // The selected items are appended to the existing text with spaces, and empty parts
            // are dropped. For example, "10 11" plus a selection of 12 and 13 gives "10 11 12 13".
            // Duplicates are kept.
            add.Click += delegate { this["ListaVertici"] = string.Join(" ", new[] { this["ListaVertici"] }.Concat(possible.SelectedItems.Cast<object>().Select(o => o.ToString())).Where(v => v.Length > 0).ToArray()); };
            AddField("ListaVertici", Resources.Vertici);
        }

        public List<string> ListOfPossibleStationsDataSource
        {
            // Returns null when the DataSource was set to anything other than a List<string>.
            get { return possible.DataSource as List<string>; }
            set { possible.DataSource = value; }
        }

        protected string[] Vertices
        {
            // Vertices can be separated by spaces, commas or semicolons, so "1,2; 3" gives three
            // vertices. They are written back separated by spaces.
            get { return this["ListaVertici"].Split(new[] { ' ', ',', ';' }, StringSplitOptions.RemoveEmptyEntries); }
            set { this["ListaVertici"] = string.Join(" ", value); }
        }
    }

    /// <summary>Row 3: a polygon; more than ten vertices continue on rows with count 0.</summary>
    public class FormRow3 : FormRowVertices
    {
        public FormRow3() : base(typeof(Riga3), Resources.FormHeaderRow3) { }

        protected override void ShowRows(List<RigaLibretto> rows)
        {
            // Vertices from all Riga3 rows are joined, so continuation rows merge into a single
            // list.
            Vertices = rows.OfType<Riga3>().SelectMany(r => r.ListaVertici).ToArray();
        }

        protected override IEnumerable<string> RowLines()
        {
            string[] vertices = Vertices;
            // Because this method is an iterator, the FormatException is raised only when the
            // lines are enumerated, not when RowLines is called.
            if (vertices.Length == 0)
                throw new FormatException(Resources.AtLeast1ItemShouldInsertedElseDeleteRow3);
            // With 23 vertices, the first line carries count 23 and vertices 1–10, then two lines
            // with count 0 carry 11–20 and 21–23. Each line ends with an empty field, so it ends
            // with the delimiter.
            for (int i = 0; i < vertices.Length; i += 10)
                yield return string.Join(RigaLibretto.DELIMITER, new[] { "3", i == 0 ? vertices.Length.ToString() : "0" }.Concat(vertices.Skip(i).Take(10)).Concat(new[] { string.Empty }).ToArray());
        }
    }

    /// <summary>Row 7: a contour with its colour and line type, or an isolated point with its type.</summary>
    public class FormRow7 : FormRowVertices
    {
        public FormRow7() : base(typeof(Riga7), Resources.FormHeaderRow7)
        {
            // Each colour and line-type item starts with its one-letter code, which RowLines takes
            // as the first character.
            AddChoice("Colore", Resources.Colore, "R - " + Resources.LineColorRed, "N - " + Resources.LineColorBlack, "V - " + Resources.LineColorGreen);
            AddChoice("TipoLinea", Resources.TipoLinea, "C - " + Resources.LineTypeContinuous, "T - " + Resources.LineTypeDashed, "P - " + Resources.LineTypeDotted);
            // The empty first choice means a contour. Choosing a type makes the row an isolated
            // point.
            AddChoice("TipoPunto", Resources.PuntoIsolato, string.Empty, "PD", "PV", "PS");
        }

        protected override void ShowRows(List<RigaLibretto> rows)
        {
            // Vertex names are gathered from all Riga7 rows.
            Vertices = rows.OfType<Riga7>().SelectMany(r => r.ListaVertici).Select(v => v.NomePunto).ToArray();
            Riga7_Contorno contour = rows[0] as Riga7_Contorno;
            if (contour != null)
            {
                // The colour item is the one whose first letter matches the first character of
                // ColoreTipoLinea, and First throws when none matches. The line type falls back to
                // empty when no item matches the second character.
                this["Colore"] = ((ComboBox)Controls.Find("Colore", true)[0]).Items.Cast<string>().First(i => i[0] == contour.ColoreTipoLinea[0]);
                this["TipoLinea"] = ((ComboBox)Controls.Find("TipoLinea", true)[0]).Items.Cast<string>().FirstOrDefault(i => i[0] == contour.ColoreTipoLinea[1]) ?? string.Empty;
            }
            else
                this["TipoPunto"] = ((Riga7_PuntoIsolato)rows[0]).TipoPunto;
        }

        protected override IEnumerable<string> RowLines()
        {
            string[] vertices = Vertices;
            // For example, with no point type, colour "R - …" and line type "T - …", the code is
            // "RT". With point type "PD", the code is "PD".
            string code = this["TipoPunto"].Length > 0 ? this["TipoPunto"] : this["Colore"].Substring(0, 1) + this["TipoLinea"].Substring(0, 1);
            // The line holds the code 7, the vertex count, the vertices, the type code and a
            // trailing empty field.
            return new[] { string.Join(RigaLibretto.DELIMITER, new[] { "7", vertices.Length.ToString() }.Concat(vertices).Concat(new[] { code, string.Empty }).ToArray()) };
        }
    }

    /// <summary>Row 4: angle between origin and orientation.</summary>
    public class FormRow4 : FormRowBase
    {
        static readonly string[] Fields = { "IdentificativoOrigine", "IdentificativoOrientamento", "Angolo", "Nota" };

        public FormRow4() : base(typeof(Riga4), Resources.FormHeaderRow4)
        {
            AddField(Fields[0], Resources.Origine);
            AddField(Fields[1], Resources.Orientamento);
            AddField(Fields[2], Resources.Angolo);
            AddField(Fields[3], Resources.Note);
        }

        protected override void ShowRows(List<RigaLibretto> rows)
        {
            ShowFields(rows[0], Fields);
        }

        protected override IEnumerable<string> RowLines()
        {
            return new[] { Line("4", Fields) };
        }
    }

    /// <summary>Row 5: alignment and offset of a point.</summary>
    public class FormRow5 : FormRowBase
    {
        static readonly string[] Fields = { "NomePunto", "DistanzaProgressiva", "Squadro", "Nota" };

        public FormRow5() : base(typeof(Riga5), Resources.FormHeaderRow5)
        {
            AddField(Fields[0], Resources.PF);
            AddField(Fields[1], Resources.DistanzaProgressiva);
            AddField(Fields[2], Resources.Squadro);
            AddField(Fields[3], Resources.Note);
        }

        /// <summary>The point number proposed for a new row.</summary>
        public decimal PointAutoValue
        {
            // Same invariant-culture parse as row 2, so an empty or non-numeric point number
            // throws FormatException.
            get { return decimal.Parse(this[Fields[0]], CultureInfo.InvariantCulture); }
            set { this[Fields[0]] = Number(value); }
        }

        protected override void ShowRows(List<RigaLibretto> rows)
        {
            ShowFields(rows[0], Fields);
        }

        protected override IEnumerable<string> RowLines()
        {
            return new[] { Line("5", Fields) };
        }
    }

    /// <summary>Row 6: a free note.</summary>
    public class FormRow6 : FormRowBase
    {
        public FormRow6() : base(typeof(Riga6), Resources.FormHeaderRow6)
        {
            // The width is set after Add, which enforces only the 220 minimum, so the note field
            // becomes 400 wide.
            AddField("Nota", Resources.Note).Width = 400;
        }

        protected override void ShowRows(List<RigaLibretto> rows)
        {
            ShowFields(rows[0], "Nota");
        }

        protected override IEnumerable<string> RowLines()
        {
            return new[] { Line("6", "Nota") };
        }
    }

    /// <summary>Row 8: coordinates of a reference point (with note) or of a known point (with its reference).</summary>
    public class FormRow8 : FormRowBase
    {
        static readonly string[] Fields = { "IdentificativoPunto", "CoordinataNord", "CoordinataEst", "Attendibilita", "Nota" };

        public FormRow8() : base(typeof(Riga8), Resources.FormHeaderRow8)
        {
            AddField(Fields[0], Resources.PF);
            AddField(Fields[1], Resources.Nord);
            AddField(Fields[2], Resources.Est);
            AddField(Fields[3], Resources.Att);
            // One field serves both meanings named in the row summary, and its label joins the two
            // labels.
            AddField(Fields[4], Resources.Note + " / " + Resources.AnnoProt + "=" + Resources.PF);
        }

        protected override void ShowRows(List<RigaLibretto> rows)
        {
            ShowFields(rows[0], Fields);
        }

        protected override IEnumerable<string> RowLines()
        {
            return new[] { Line("8", Fields) };
        }
    }
}
