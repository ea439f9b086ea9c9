using System;
using System.Collections.Generic;
using Beldetor.PGEO.BusinessLogicInterface;
using Beldetor.Base.Agent.Configuration;
using Beldetor.PGEO.Entities;
using Beldetor.Base.BusinessLogic.Rules;
using Beldetor.Base.Entities;

namespace IT.JALNORIA.Elab
{
    /// <summary>
    /// STRUTTURE DEI PUNTI FIDUCIALI
    /// </summary>
    internal class PuntoFiduciale
    {
        /// <summary>
        /// identificatore progressivo del punto FIDUCIALE
        /// </summary>
        public int ordseq;
        /// <summary>
        /// numero originale del punto FIDUCIALE presente sul file di ingresso eventualmente modificato in fase di elaborazione, in ordine di imputazione
        /// </summary>
        public int nome;
        /// <summary>
        /// numero del punto come riportato sul file di INPUT
        /// </summary>
        public int lnome;
        public double Nord;
        public double Est;
        public double Quota;
        /// <summary>
        /// attendibilità del punto
        /// </summary>
        public int att;
        /// <summary>
        /// Contiene il nome del primo documento in cui il punto è stato incontrato
        /// </summary>
        public string primo;
        /// <summary>
        /// Contiene il nome del documento in cui il punto ha lo stesso nome, ma coordinate Nord, Est o Quota differenti dai documenti in cui è stato incontrato nel documento
        /// corrente
        /// </summary>
        public string secondo;

        public static Beldetor.PGEO.Entities.PuntoFiduciale getPuntoFiduciale(
            long nComune,
            Int32 pf,
            Int16 nFoglio)
        {
            // The business-logic agent is resolved from the "blSection" configuration section on
            // every call, so that section must be present at run time.
            ILibrettoBL libBl = BlAgentConfigurationSection.GetAgent("blSection").Get<ILibrettoBL>();

            long count;

            IList<Beldetor.PGEO.Entities.PuntoFiduciale> puntiFiduciali = null;

            // The read goes to the UFF source when the central Oracle database is in use and to
            // the TE source otherwise, and both reads take the same arguments.
            if (libBl.IsCentralOracleDatabaseUsed())
            {
                puntiFiduciali = libBl.ReadPuntiFiducialiUFF(nComune, pf, nFoglio, null, null, null, out count);
            }
            else
            {
                puntiFiduciali = libBl.ReadPuntiFiducialiTE(nComune, pf, nFoglio, null, null, null, out count);
            }

            // Only the first match is returned; other points with the same municipality, number
            // and sheet are ignored, and null means none was found.
            if (puntiFiduciali.Count > 0)
            {
                return puntiFiduciali[0];
            }

            return null;
        }//GetPuntoFiduciale

        /// <summary>
        /// The new point is always written through the TE path, whatever database the lookup in
        /// getPuntoFiduciale used.
        /// </summary>
        public static Beldetor.PGEO.Entities.PuntoFiduciale createPuntoFiduciale(
            PuntoFiduciale newPf,
            long nComune,
            int npf,
            Int16 nFoglio)
        {
            ILibrettoBL libBl = BlAgentConfigurationSection.GetAgent("blSection").Get<ILibrettoBL>();

            Beldetor.PGEO.Entities.PuntoFiduciale puntoFiduciale = new Beldetor.PGEO.Entities.PuntoFiduciale();
            puntoFiduciale.Status = EntityStatus.Active;
            puntoFiduciale.ComuId = nComune;
            puntoFiduciale.Numero = npf;
            puntoFiduciale.CentinaiaPf = nFoglio;
            // Est is stored as the UTM X and Nord as the UTM Y, so the order here is Est to X and
            // Nord to Y; Quota is not saved.
            puntoFiduciale.XUtm = newPf.Est;
            puntoFiduciale.YUtm = newPf.Nord;
            puntoFiduciale.AtteId = newPf.att;
            puntoFiduciale.OrigineDato = Beldetor.PGEO.Entities.PuntoFiduciale.Origine.Libretto;

            ValidationError validationError = new ValidationError();

            puntoFiduciale = libBl.PersistPuntoFiducialeTE(puntoFiduciale, false, out validationError);

            long count;

            // Only after a persist with no validation error is the point read back, so the caller
            // gets the stored row; if the read-back finds nothing, null is returned.
            if (validationError == null)
            {
                IList<Beldetor.PGEO.Entities.PuntoFiduciale> puntiFiduciali = libBl.ReadPuntiFiducialiTE(nComune, npf, nFoglio, null, null, null, out count);

                if (count > 0)
                {
                    puntoFiduciale = puntiFiduciali[0];
                }
                else
                {
                    puntoFiduciale = null;
                }
            }
            // When there is a validation error, the object returned by PersistPuntoFiducialeTE is
            // passed back as it is, with no read-back.
            return puntoFiduciale;
        }

        /// <summary>
        /// Restituisce l'indice del punto fiduciale in un dizionario di punti fiduciali
        /// </summary>
        /// <param name="indicepf">Il nome del punto fiduciale, coincide in genere con la chiave di inizio</param>
        /// <param name="puntiFiduciali">Dizionario di punti fiduciali</param>
        /// <returns>L'indice se trovato</returns>
        public static int pfind(int indicepf, Dictionary<int, PuntoFiduciale> puntiFiduciali, ref Dictionary<int, PuntoFisso> puntiFissi, ref Valori valori)
        {
            bool flag = false;
            PuntoFisso pf;
            int pindex = -1;

            for (int i = 0; i < puntiFiduciali.Count; i++)
            {
                if (indicepf == puntiFiduciali[i].lnome)
                {
                    flag = true;
                    pindex = i;
                    break;
                }//*c.o.
            }//*i
            // Only a point that was found and is not yet registered becomes a fixed point, so
            // repeated lookups neither add it twice nor raise npfix twice.
            if (flag && !puntiFissi.ContainsKey(indicepf))
            {
                // Only points with att below 10 are taken as fixed; a point with att 10 or more
                // still returns its index but is not added.
                if (puntiFiduciali[pindex].att < 10)
                {
                    pf = new PuntoFisso();
                    // Nord goes into xfix and Est into yfix, the reverse of the UTM mapping in
                    // createPuntoFiduciale.
                    pf.xfix = puntiFiduciali[pindex].Nord;
                    pf.yfix = puntiFiduciali[pindex].Est;
                    pf.nome = puntiFiduciali[pindex].lnome;
                    puntiFissi.Add(indicepf, pf);
                    valori.npfix++;
                }
            }//*fi
            // -1 when no point has this lnome.
            return pindex;
        }//*fine function pfind
    }//fine

    /// <summary>
    /// STRUTTURE RELATIVE ALL'ORIENTAMENTO DEL CERCHIO
    /// </summary>
    internal class PuntoOsservatoPerAllineamento
    {
        /// <summary>
        /// identificativo progressivo - ordine in cui è stato incontrato il punto per la prima volta
        /// </summary>
        public int ordseq;
        /// <summary>
        /// progressivo del record (nome di destinazione)
        /// </summary>
        public int nome;
        public double p;
        public double s;
        /// <summary>
        /// puntatore al punto fiduciale nella struttura PuntoFiduciale (nome)
        /// </summary>
        public int nomepf = -1;

        public PuntoOsservatoPerAllineamento()
        {
        }
    }
}
