namespace Quest.Toad.Util
{
    using System;
    using System.Text;

    /// <summary>
    /// Reflected CRC-32 with the polynomial 0xEDB88320. The bytes of "123456789" give 0xCBF43926.
    /// </summary>
    public static class CRC32
    {

        static uint[] crc32Table;

        #region GetCRC32 function

        /// Get CRC32 of a string
        public static uint GetCRC32(string str)
        {
            /// Convert string to byte array first
            return GetCRC32(Encoding.UTF8.GetBytes(str));
        }

        /// Returns CRC32 as a numeric value on byte data
        public static uint GetCRC32(byte[] data)
        {
            /// Initialize the CRC
            uint crc32Result = 0xFFFFFFFF;

            /// Calculate the CRC32 polynomial of the byte stream
            for (int crcLoop = 0; crcLoop < data.Length; crcLoop++)
            {
                // Table-driven step: it processes one byte per lookup, indexed by the low byte of
                // the current CRC.
                crc32Result = ((crc32Result) >> 8) ^ crc32Table[(data[crcLoop]) ^ ((crc32Result) & 0x000000FF)];
            }

            // The start value of all ones and the final inversion make an empty input return 0.
            return ~crc32Result;
        }

        #endregion

        #region InitializeTable function

        /// Initializes the precalculated table.
        static CRC32()
        {
            #region Get the precalculated table

            /// Create an array for precalculated crc32 value.
            uint crcPolinomial = 0xEDB88320; // This is the official polynomial used by CRC32 in PKZip.
            crc32Table = new uint[256]; // 256 values representing ASCII character codes.
            uint crcValue = 0;

            /// This trick calculates polinomials for the characters
            for (uint i = 0; i < 256; i++)
            {
                uint j;
                crcValue = i;     // Store the index of the Polinom
                for (j = 8; j > 0; j--)
                {
                    if ((crcValue & 1) == 1) // Is the low order bit set?
                        crcValue = (crcValue >> 1) ^ crcPolinomial; // Shift by one and xor with crc polinomial
                    else
                        crcValue >>= 1; // Shift right
                }
                crc32Table[i] = crcValue; // Save the calculated value in the precalculated table
            }
            #endregion
        }
        #endregion
    }
}
