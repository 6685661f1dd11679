/*
 * Chooses the encoding for saving text. A COM MultiLanguage object detects which code pages from a
 * fixed candidate list can represent the text. If the current encoding's code page is not among
 * them, the first detected page is proposed and the user confirms or declines. Any exception
 * during detection is swallowed, leaving the current encoding. The COM object and both unmanaged
 * buffers are released in finally blocks whatever happens.
 */
using System;
using System.Runtime.InteropServices;
using System.Collections;
using System.Text;
using System.Windows.Forms;
using Quest.Toad.Gui.Confirmations;
using Quest.Toad.Util;

namespace Quest.Toad.Editor.DetectEncoding
{
  public sealed class DetectEncoding
  {
    public static System.Text.Encoding GetBestEncoding(string input, Encoding currEncoding)
    {
      Encoding encoding = currEncoding;
      try
      {
        int[] possibleCodePages = new int[] { 1252, 20127, 1201, 1200, 12000, 65000, 65001 };

        // No need to detect encoding for empty text.
        if (input.Length == 0)
        {
          // Returns before any detection or prompt, so empty text never triggers the confirmation.
          return Encoding.ASCII;
        }

        MultiLanguage.CMultiLanguageClass multiLang = new MultiLanguage.CMultiLanguageClass();
        if (multiLang == null)
        {
          throw new COMException("Failed to get IMultilang3");
        }

        try
        {
          int[] possibles = new int[possibleCodePages == null ? System.Text.Encoding.GetEncodings().Length : possibleCodePages.Length];
          // In-out count: on entry the capacity of the pScores buffer, on return the number of
          // code pages written into it.
          uint nscores = (uint)possibles.Length;
          ushort wDefaultChar = 0x003f;

          // Unmanaged buffers hold 4-byte ints: one for the candidate list passed in, one to
          // receive the results.
          IntPtr pPossibles = possibleCodePages == null ? IntPtr.Zero : Marshal.AllocCoTaskMem(4 * possibleCodePages.Length);
          IntPtr pScores = Marshal.AllocCoTaskMem(4 * possibles.Length);
          try
          {
            // Copy the read-only list of possibles into an IntPtr.
            if (possibleCodePages != null) Marshal.Copy(possibleCodePages, 0, pPossibles, possibleCodePages.Length);

            // Copy the modifiable list of possibles in case they have
            // changed from the initialization values.
            // The DetectOutboundCodePage method should not modify this list,
            // but we do this just in case.
            Marshal.Copy(possibles, 0, pScores, possibles.Length);

            MultiLanguage.MLCPF possibleCodePageCount = MultiLanguage.MLCPF.MLDETECTF_VALID_NLS;
            // Adding PREFERRED_ONLY limits detection to the candidate list passed in pPossibles.
            if (possibleCodePages != null) possibleCodePageCount |= MultiLanguage.MLCPF.MLDETECTF_PREFERRED_ONLY;
            
            multiLang.DetectOutboundCodePage(possibleCodePageCount,
                                              input,
                                              (uint)input.Length,
                              pPossibles,
                                              possibleCodePages == null ? 0 : (uint)possibleCodePages.Length,
              pScores,
                                              ref nscores,
                                              ref wDefaultChar);

            // With zero results nothing changes and encoding stays currEncoding.
            if (nscores > 0)
            {
              int[] outValues = new int[nscores];
              Marshal.Copy(pScores, outValues, 0, outValues.Length);
              ArrayList lst = new ArrayList(outValues);
              // Example: results [A, B] with current page C select A; results containing C keep
              // the current encoding.
              if (!lst.Contains(currEncoding.CodePage))
              {
                encoding = Encoding.GetEncoding(outValues[0]);    
              }

            }
          }
          finally
          {
            if (pPossibles != IntPtr.Zero)
              Marshal.FreeCoTaskMem(pPossibles);

            Marshal.FreeCoTaskMem(pScores);
          }
        }
        finally
        {
          // Releases the COM object even if detection throws.
          Marshal.FinalReleaseComObject(multiLang);
        }
      }
      catch
      {
      }

      // A difference arises only when detection chose another page; a swallowed exception leaves
      // both equal and skips the prompt.
      if (currEncoding != encoding)
      {
        // Yes is the default button; the message names the proposed encoding.
        DialogResult res = 
          ConfirmationForm.Show(Global.MainForm, 
            Confirmations.SaveFileUsingAnotherEncoding, 
            ConfirmationButtons.YesNo, DialogResult.Yes, System.Drawing.SystemIcons.Warning, Global.ApplicationTitle,
            Global.GetString(typeof(DetectEncoding), "The content of this file should be saved using {0} encoding.\nWould you like to save this file using this encoding?", encoding.EncodingName));

        // Declining restores the caller's encoding, so the result is either currEncoding or the
        // detected one.
        if (res == DialogResult.No) 
          encoding = currEncoding;
      }

      return encoding;
    }
  }
}
