/*
 * Writes text to a stream in a fixed encoding, reusing one byte buffer that grows as needed. It
 * also writes raw bytes as two-digit uppercase hexadecimal text. For example, the bytes 0x1F and
 * 0xA0 become the encoded text "1FA0".
 */
using System;
using System.Text;
using System.IO;

namespace Quest.DataCompare.PL
{
    public class ScriptWriter
    {
        Stream m_stream;
        Encoding m_encoding;
        /// <summary>
        /// Reusable output buffer. It only grows, sized to the encoding's worst case for the
        /// longest string written so far.
        /// </summary>
        byte[] m_encodedString = new byte[8];
        byte[][] m_encodedBytes;

        public ScriptWriter(Stream stream, Encoding encoding)
        {
            m_stream = stream;
            m_encoding = encoding;
        }


        /// <summary>
        /// Built on first use: the encoded two-character hex text for each of the 256 byte values,
        /// so no formatting is done per byte.
        /// </summary>
        private byte[][] EncodedBytes
        {
            get 
            {
                if (m_encodedBytes == null)
                {
                    m_encodedBytes = new byte[256][];
                    for (int i = 0; i < 256; i++)
                    {
                        m_encodedBytes[i] = m_encoding.GetBytes(i.ToString("X2"));
                    }

                }
                return m_encodedBytes;
            }
         }

        public void WriteFormat(string pattern, params object[] args)
        {
            string s = String.Format(pattern, args);
            Write(s);
        }

        public void Write(string value)
        {
            // The buffer is sized to the worst-case byte count, but only the bytes actually
            // produced are written.
            int neededSize = m_encoding.GetMaxByteCount(value.Length);
            if (neededSize > m_encodedString.Length)
            {
                // alocate bigger
                m_encodedString = new byte[neededSize];
            }

            int actualBytes = m_encoding.GetBytes(value, 0, value.Length, m_encodedString, 0);
            m_stream.Write(m_encodedString, 0, actualBytes);
        }

        public void Write(byte[] value)
        {
            Write(value, 0, value.Length);
        }

        /// <summary>
        /// Writes count bytes starting at offset, each as two encoded hex digits. The range must
        /// lie inside the array.
        /// </summary>
        public void Write(byte[] value, int offset, int count)
        {
            for (int i = offset; i < offset + count; i++)
            {
                byte b = value[i];
                byte[] encodedBytes = EncodedBytes[b];
                m_stream.Write(encodedBytes, 0, encodedBytes.Length);
            }
        }
    }
}
