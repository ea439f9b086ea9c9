using System;
using IT.JALNORIA.Libretto.DAT;
using System.Collections.Generic;
using IT.JALNORIA.Util;

namespace IT.JALNORIA.Elab
{
    /// <summary>
    /// Rappresenta un dizionario di righe di tipo 8. La chiave può essere sia il nome complessivo del punto fiduciale sia l'indice
    /// della riga. Dà la possibilità di ottenere un oggetto di tipo Riga8 sia mediante il pfCompleto sia mediante indice.
    /// Si può richiedere un conteggio delle righe e una collezione dei valori. Può contenere un elevato un numero di righe. La gestione è ottimizzata
    /// La routine che utilizza tale dizionario, dopo averne fatto uso, deve liberare le risorse chiamando la routine
    /// <code>Dispose()</code>
    /// <remarks>Utilizzato come parte della codifica di un loop su diverse porzioni di librettoCompleto. Forse risulterà obsoleto alla fine.</remarks>
    /// </summary>
    internal class Righe8 : IDisposable
    {
        /// <summary>
        /// Dizionario di riferimento
        /// </summary>
        private Dictionary<String, Riga8> righe;
        /// <summary>
        /// Dizionario di riferimento per l'indice delle righe
        /// </summary>
        private Dictionary<Int32, Riga8> righeByIndex;
        /// <summary>
        /// Indice della riga corrente
        /// </summary>
        private int currentIndex;
        /// <summary>
        /// Riga 0 che viene riferita al momento dell'instanziazione del dizionario
        /// </summary>
        private Riga0 m_riga0;

        public Righe8()
            : base()
        {
            righe = new Dictionary<string, IT.JALNORIA.Libretto.DAT.Riga8>();
            righeByIndex = new Dictionary<int, IT.JALNORIA.Libretto.DAT.Riga8>();
        }//instanziazione del dizionario

        /// <summary>
        /// A duplicate key, after expansion, throws from Dictionary.Add before the index map is
        /// updated, so the two maps stay in step.
        /// </summary>
        public void Add(String key, Riga8 r)
        {
            if (m_riga0 == null)
            {
                righe.Add(key, r);
            }
            else
            {
                righe.Add(Util.Util.pfcompleto(key, m_riga0.CentinaiaPF, m_riga0.CodiceComune), r);
            }
            // Indexes run 0,1,2… in the order rows are added, so Get(Int32) returns rows in the
            // order they were read.
            righeByIndex.Add(currentIndex, r);
            currentIndex++;
        }//Add

        public Riga8 Get(Int32 index)
        {
            return righeByIndex[index];
        }//Get

        public Riga8 Get(String key)
        {
            if (m_riga0 == null)
            {
                return righe[key];
            }
            return righe[Util.Util.pfcompleto(key, m_riga0.CentinaiaPF, m_riga0.CodiceComune)];
        }

        /// <summary>
        /// Setting this after rows have been added leaves the earlier keys in the old form, so it
        /// should be set before the first Add.
        /// </summary>
        public Riga0 riga0
        {
            set 
            {
                m_riga0 = value;
            }
            get
            {
                return m_riga0;
            }
        }

        public bool Contains(String key)
        {
            if (m_riga0 == null)
            {
                return righe.ContainsKey(key);
            }
            else
            {
                return righe.ContainsKey(Util.Util.pfcompleto(key, m_riga0.CentinaiaPF, m_riga0.CodiceComune));
            }
        }

        /// <summary>
        /// The count comes from the key dictionary; it equals the number of indexed rows because
        /// every Add writes to both maps.
        /// </summary>
        public Int32 Count
        {
            get
            {
                return righe.Count;
            }
        }

        public Dictionary<String, Riga8>.ValueCollection Values
        {
            get
            {
                return righe.Values;
            }
        }

        /// <summary>
        /// After Dispose the index restarts at 0 and the instance can be filled again; riga0 is
        /// kept.
        /// </summary>
        public void Dispose()
        {
            righe.Clear();
            righeByIndex.Clear();
            currentIndex = 0;
        }
    }

}
