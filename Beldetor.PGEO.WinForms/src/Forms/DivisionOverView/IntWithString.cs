namespace Beldetor.PGEO.WinForms.Forms.DivisionOverView
{
    /// <summary>An id with its text: an item of the grid combos (ValueMember "Id", DisplayMember "Value").</summary>
    public class IntWithString
    {
        public IntWithString(int id, string value)
        {
            Id = id;
            Value = value;
        }

        public int Id { get; set; }
        public string Value { get; set; }

        public override string ToString()
        {
            return Value;
        }
    }
}
