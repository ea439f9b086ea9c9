/*
 * A filter strip of province, comune, year and protocol controls, read by its owner through the
 * Year, Protocol, ComCat and Province properties. OnLoad fills the province list, with a built-in
 * entry first. Changing the province reloads the comuni for it. The Refresh button only raises
 * RefreshLibrettiRequested, leaving the query itself to the subscriber.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using Beldetor.Base.Agent.Configuration;
using Beldetor.Base.Entities;
using Beldetor.PGEO.BusinessLogicInterface;
using Beldetor.PGEO.Common.Helpers;
using Beldetor.PGEO.Entities;
using Beldetor.PGEO.WinForms.Utilities;

namespace Beldetor.PGEO.WinForms.Forms.Options
{
    /// <summary>Province, comune, year and protocol of the booklets to list; the button asks the owner to refresh its list.</summary>
    public class FilterBookletsControl : UserControl
    {
        public delegate void RefreshLibrettiRequestedDelegate();
        public event RefreshLibrettiRequestedDelegate RefreshLibrettiRequested;

        readonly ComboBox comboBoxProvince = new ComboBox { Name = "comboBoxProvince", Location = new Point(3, 22), Width = 130, DropDownStyle = ComboBoxStyle.DropDownList };
        readonly ComboBox comboBoxComune = new ComboBox { Name = "comboBoxComune", Location = new Point(143, 22), Width = 220, DropDownStyle = ComboBoxStyle.DropDownList, MaxDropDownItems = 40 };
        readonly TextBox textBoxYear = new TextBox { Name = "textBoxYear", Location = new Point(373, 22), Width = 60 };
        readonly TextBox textBoxProtocol = new TextBox { Name = "textBoxProtocol", Location = new Point(448, 22), Width = 80 };
        readonly Button buttonRefresh = new Button { Name = "buttonRefresh", Location = new Point(543, 20), Width = 90, Text = Properties.Resources.buttonTextRefresh };
        readonly ErrorProvider errorProvider = new ErrorProvider();

        public FilterBookletsControl()
        {
            Size = new Size(786, 60);
            Controls.AddRange(new Control[] {
                new Label { Location = new Point(3, 4), AutoSize = true, Text = Properties.Resources.ProvinciaDiAppartenenza },
                new Label { Location = new Point(143, 4), AutoSize = true, Text = Properties.Resources.Comune },
                new Label { Location = new Point(373, 4), AutoSize = true, Text = Properties.Resources.Year },
                new Label { Location = new Point(448, 4), AutoSize = true, Text = Properties.Resources.Protocollo },
                comboBoxProvince, comboBoxComune, textBoxYear, textBoxProtocol, buttonRefresh });
            // Each change of province rebuilds the comuni list for the new Province value.
            comboBoxProvince.SelectedIndexChanged += delegate { LoadComuni(); };
            // With no subscriber the click does nothing.
            buttonRefresh.Click += delegate { if (RefreshLibrettiRequested != null) RefreshLibrettiRequested(); };
        }

        static ILibrettoBL LibrettoBL { get { return BlAgentConfigurationSection.GetAgent("blSection").Get<ILibrettoBL>(); } }

        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);
            // The leading entry is built here rather than read, so it always stays first in the
            // list.
            List<Province> provinces = new List<Province> { new Province(EntityStatus.Unchanged, "Alle", "Tutte", null, -1) };
            provinces.AddRange(LibrettoBL.ReadAllProvinces());
            // The displayed property is chosen by UI language: the current two-letter code is
            // appended to Denominazione, so the shown names follow the current UI language.
            comboBoxProvince.DisplayMember = comboBoxComune.DisplayMember = "Denominazione" + Localization.GetCurrentUICultureTwoLetterISOLanguageName();
            // Both lists bind their value to Id, which Province and ComCat read back through
            // SelectedValue.
            comboBoxProvince.ValueMember = comboBoxComune.ValueMember = "Id";
            // DataSource is set last, after DisplayMember and ValueMember, so the first binding
            // already uses them.
            comboBoxProvince.DataSource = provinces;
        }

        void LoadComuni()
        {
            comboBoxComune.DataSource = LibrettoBL.GetComuniCatastaliListForDataSource(Province);
        }

        /// <summary>Null when the box is empty or holds no number (the box then shows the error).</summary>
        public short? Year
        {
            get
            {
                if (textBoxYear.Text.Trim().Length == 0) return null;
                // short.MinValue is the fallback passed to the converter, and any result equal to
                // it is returned as null.
                short year = DataTypeConverterFrontend.ConvertToShort(errorProvider, textBoxYear, short.MinValue);
                return year == short.MinValue ? (short?)null : year;
            }
        }

        public int? Protocol
        {
            get
            {
                if (textBoxProtocol.Text.Trim().Length == 0) return null;
                // Same sentinel scheme as Year, using int.MinValue.
                int protocol = DataTypeConverterFrontend.ConvertToInt32(errorProvider, textBoxProtocol, int.MinValue);
                return protocol == int.MinValue ? (int?)null : protocol;
            }
        }

        /// <summary>Null for the "all" entry (-1) of the comuni list.</summary>
        public long? ComCat
        {
            get
            {
                // SelectedValue is unboxed only when it holds a long; any other type, or no
                // selection, gives null.
                long? id = comboBoxComune.SelectedValue as long?;
                // Comparing a null long? with -1 is false, so null passes through unchanged.
                return id == -1 ? null : id;
            }
        }

        /// <summary>Null for the "all" entry.</summary>
        public string Province { get { return comboBoxProvince.SelectedValue as string; } }
    }
}
