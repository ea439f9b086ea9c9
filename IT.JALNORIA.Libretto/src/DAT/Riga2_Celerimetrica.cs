using System;
using IT.JALNORIA.Libretto.DAT.Righe;

namespace IT.JALNORIA.Libretto.DAT
{
    /// <summary>
    /// 2	Riga a 5 campi, quelli con coordinate non nulle al terzo e quarto campo.
    /// 2	Riga a 4 campi, se la terza è nulla o è numerica, se la quarta è nulla o non è un numero.
    /// 2	Riga a 7 campi se il quinto è numerico, e il sesto e il settimo coordinate, formatoGB altrimenti.
    /// 2	Riga a 8 campi, se l'ultimo campo è numerico o nullo.
    /// </summary>
    public class Riga2_Celerimetrica : Riga2
    {
        #region Properties Class

        /// <summary>
        /// This class hides Riga2.Properties with the same names plus the two measurement fields,
        /// so callers must name the class they want.
        /// </summary>
        public new static class Properties
        {
            public const string IdentificativoPunto = "IdentificativoPunto";
            public const string Nota = "Nota";
            public const string DirezioneAzimutale = "DirezioneAzimutale";
            public const string Distanza = "Distanza";
        }

        #endregion Properties Class

        #region Proprietà

        private decimal m_DirezioneAzimutale;

        public decimal DirezioneAzimutale
        {
            get { return m_DirezioneAzimutale; }
            set { m_DirezioneAzimutale = value; }
        }

        private decimal m_Distanza;

        public virtual decimal Distanza
        {
            get { return m_Distanza; }
            set { m_Distanza = value; }
        }

        /// <summary>
        /// This links the row to the Riga1_Celerimetrica it belongs to. Nothing here sets the link.
        /// </summary>
        private Riga1_Celerimetrica _Riga1CelerimetricaReference;
        public Riga1_Celerimetrica Riga1CelerimetricaReference
        {
            get { return _Riga1CelerimetricaReference; }
            set { _Riga1CelerimetricaReference = value; }
        }

        #endregion Proprietà

        ///<summary>
        ///Costruttore
        ///</summary>
        public Riga2_Celerimetrica()
        {
            m_IdTipoRiga = 2;
        }

        #region IRigaLibretto Methods

        /// <summary>
        /// This is never a parsing entry point. Riga2.LoadRiga sends each row straight to the A, B
        /// or C subclass, so a call here always throws.
        /// </summary>
        public override IRigaLibretto LoadRiga(string[] values, out bool needsMoreData)
        {
            needsMoreData = false;
            throw new ApplicationException("LoadRiga from Riga2_Celerimetrica should not be called!");
        }

        #endregion IRigaLibretto Methods
    }
}
