namespace Beldetor.PGEO.BusinessLogicInterface
{
    /// <summary>CRC-32 of a byte array as lowercase hex text.</summary>
    public interface ICrc32BL
    {
        string ComputeHash(byte[] byteArray);
    }
}
