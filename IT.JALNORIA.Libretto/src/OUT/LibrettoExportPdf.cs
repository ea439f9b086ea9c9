using IT.JALNORIA.Libretto.DAT;

namespace IT.JALNORIA.Libretto.OUT
{
    /// <summary>
    /// Contiene i dati necessari all esportazione dei libretti in pdf 
    /// </summary>
    public class LibrettoExportPdf
    {
        /// <summary>
        /// The technical report is not part of the DAT, so it is carried here for the PDF only.
        /// </summary>
        public DAT.Libretto LibrettoDAT { get; set; }   //libretto da esportare
        public string TechRelation { get; set; }    //relazione tecnica (non è presente nel dat e quindi viene aggiunto in caso di export pdf)
    }
} 
