/*
 * Turns a byte array into a lowercase hexadecimal string, two digits for each byte that
 * Crc32.ComputeHash returns over the whole array; a null array yields an empty string.
 */
using System;

using Beldetor.PGEO.BusinessLogicInterface;

namespace Beldetor.PGEO.BusinessLogic
{
    public class Crc32BL : ICrc32BL
    {
        public string ComputeHash(byte[] byteArray)
        {
            string hash = string.Empty;
            
            if (byteArray != null)
            {
                Crc32 crc32 = new Crc32();
                foreach (byte b in crc32.ComputeHash(byteArray, 0, byteArray.Length))
                {
                    hash += b.ToString("x2").ToLower();
                }
            }

            return hash;
        }
    }
}
