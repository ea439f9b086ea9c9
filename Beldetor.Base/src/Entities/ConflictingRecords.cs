namespace Beldetor.Base.Entities
{
    /// <summary>A destination and a source record that were both changed when a merge met them.</summary>
    public class ConflictingRecords
    {
        public ConflictingRecords(object destination, object source)
        {
            Destination = destination;
            Source = source;
        }

        public object Destination { get; private set; }
        public object Source { get; private set; }
    }
}
