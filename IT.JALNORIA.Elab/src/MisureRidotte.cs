/*
 * Stores MisuraRidotta objects in a two-level dictionary keyed by elements 0 and 1 of a long
 * array; Add creates the inner level on demand and the indexer reads back through both levels.
 */
using System;
using System.Collections.Generic;

namespace IT.JALNORIA.Elab
{
    class MisureRidotte : IDisposable
    {
        public MisuraRidotta this[ long[] puntamis]
        {
            // Throws KeyNotFoundException if either key is absent.
            get { return m_misureRidotte[puntamis[0]][puntamis[1]]; }
        }

        public void Add(Int64[] puntamis, MisuraRidotta m)
        {
            if (!m_misureRidotte.ContainsKey(puntamis[0]))
            {
                m_misureRidotte.Add(puntamis[0], new Dictionary<Int64, MisuraRidotta>());
            }
            // A repeated key pair is ignored, so the first object added for that pair is kept.
            if (!m_misureRidotte[puntamis[0]].ContainsKey(puntamis[1]))
            {
                m_misureRidotte[puntamis[0]].Add(puntamis[1], m);
            }

        }

        private Dictionary<Int64, Dictionary<Int64, MisuraRidotta>> m_misureRidotte = new Dictionary<Int64, Dictionary<Int64, MisuraRidotta>>();

        #region IDisposable Members

        public void Dispose()
        {
            m_misureRidotte.Clear();
        }

        #endregion
    }
}
