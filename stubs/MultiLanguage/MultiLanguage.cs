// Stand-in for the MLang COM interop (MultiLanguage): finds the code pages that can hold a text.
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using System.Text;

namespace MultiLanguage
{
    [Flags]
    public enum MLCPF
    {
        MLDETECTF_MAILNEWS = 0x1,
        MLDETECTF_BROWSER = 0x2,
        MLDETECTF_VALID = 0x4,
        MLDETECTF_VALID_NLS = 0x8,
        MLDETECTF_PRESERVE_ORDER = 0x10,
        MLDETECTF_PREFERRED_ONLY = 0x20,
        MLDETECTF_FILTER_SPECIALCHAR = 0x40,
        MLDETECTF_EURO_UTF8 = 0x80
    }

    public class CMultiLanguageClass
    {
        /// <summary>
        /// Writes into detectedCodePages the candidate code pages (the preferred ones with
        /// MLDETECTF_PREFERRED_ONLY, else every known one) that encode the text without loss, in
        /// the order given; detectedCount is the buffer's capacity on entry and the number written
        /// on return.
        /// </summary>
        public void DetectOutboundCodePage(MLCPF flags, string text, uint length, IntPtr preferredCodePages, uint preferredCount,
            IntPtr detectedCodePages, ref uint detectedCount, ref ushort specialChar)
        {
            var candidates = new List<int>();
            if ((flags & MLCPF.MLDETECTF_PREFERRED_ONLY) != 0 && preferredCodePages != IntPtr.Zero)
            {
                var preferred = new int[preferredCount];
                Marshal.Copy(preferredCodePages, preferred, 0, preferred.Length);
                candidates.AddRange(preferred);
            }
            else
            {
                foreach (EncodingInfo info in Encoding.GetEncodings()) candidates.Add(info.CodePage);
            }
            string s = text.Substring(0, (int)Math.Min(length, (uint)text.Length));
            var found = new List<int>();
            foreach (int codePage in candidates)
            {
                if (found.Count >= detectedCount) break;
                Encoding encoding;
                try { encoding = Encoding.GetEncoding(codePage, EncoderFallback.ExceptionFallback, DecoderFallback.ExceptionFallback); }
                catch (Exception) { continue; }
                try { if (encoding.GetString(encoding.GetBytes(s)) == s) found.Add(codePage); }
                catch (EncoderFallbackException) { }
                catch (DecoderFallbackException) { }
            }
            if (found.Count > 0) Marshal.Copy(found.ToArray(), 0, detectedCodePages, found.Count);
            detectedCount = (uint)found.Count;
        }
    }
}
