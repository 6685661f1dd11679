using System;
using System.Diagnostics;
using System.IO;

namespace Quest.DBAdmin.Common.Sys
{
  /// <summary>
  /// Defines a class with comparison and search algorithms, 
  /// based on the Wagner-Fischer algorithm for dynamic programing.
  /// It uses the principle of a 'lowest' path in 2-dimentional table to determine the operations created for comparison.
  /// </summary>
  public class StrCompareByWagner
  {
    ///<summary>
    ///Compares two name objects, represented in byte array, for similarities.
    ///</summary>
    ///<param name="abyteFirst"><c>Byte</c> array with first object.</param>
    ///<param name="abyteSecond"><c>Byte</c> array with second object.</param>
    ///<param name="nItemSize">Size of one character item in bytes. Pass <c>1 for ANSI or 2 for Unicode</c>.</param>
    ///<param name="nStartFirst">Starting element in first array for comparison.
    ///This element is related to <c>nItemSize</c> parameter.</param>
    ///<param name="nEndFirst">Ending element in first array that is taken in comparison.
    ///This element is related to <c>nItemSize</c> parameter.</param>
    ///<param name="nStartSecond">Starting element in second array for comparison.
    ///This element is related to <c>nItemSize</c> parameter.</param>
    ///<param name="nEndSecond">Ending element in second array that is taken in comparison.
    ///This element is related to <c>nItemSize</c> parameter.</param>
    public static int Compare(
      ref byte[] abyteFirst,
      ref byte[] abyteSecond,
      Int32 nItemSize,
      Int32 nStartFirst,
      Int32 nEndFirst,
      Int32 nStartSecond,
      Int32 nEndSecond,
      out Int32[] anLCSFirst,
      out Int32[] anLCSSecond)
    {
      anLCSFirst = null;
      anLCSSecond = null;
      return (-1);
    }

    ///<summary>
    ///Compares two name objects, represented in byte array, for similarities.
    ///</summary>
    ///<param name="abyteFirst"><c>Byte</c> array with first object.</param>
    ///<param name="abyteSecond"><c>Byte</c> array with second object.</param>
    ///<param name="nItemSize">Size of one character item in bytes. Pass <c>1 for ANSI or 2 for Unicode</c>.</param>
    public static int Compare(
      ref byte[] abyteFirst,
      ref byte[] abyteSecond,
      Int32 nItemSize,
      out Int32[] anLCSFirst,
      out Int32[] anLCSSecond)
    {
      // The arrays are taken as nItemSize-byte items. It returns the edit distance and fills the
      // item indexes of a common subsequence. If either side is empty it returns 0, not the other
      // side's length, and leaves both arrays null.
      anLCSFirst = null;
      anLCSSecond = null;

      Trace.Assert(
        (abyteFirst.Length % nItemSize) == 0,
        "StrCompareByWagner.Compare: Invalid first stream!");

      Trace.Assert(
        (abyteSecond.Length % nItemSize) == 0,
        "StrCompareByWagner.Compare: Invalid first stream!");

      Int32 nFirstLen = (abyteFirst.Length / nItemSize);
      Int32 nSecondLen = abyteSecond.Length / nItemSize;

      if (nFirstLen <= 0 || nSecondLen <= 0)
        return (0);

      // Cell [x,y] is the edit distance between the first x items and the first y items. For
      // example, "ab" against "b" gives 1.
      Int32[,] anDifferences =
        new Int32[nFirstLen + 1, nSecondLen + 1];

      Int32 nX = 0;

      // Row 0 and column 0 hold the cost of deleting or inserting that many items.
      for (; nX <= nFirstLen; nX++)
        anDifferences[nX, 0] = nX;

      Int32 nY = 1;

      for (; nY <= nSecondLen; nY++)
        anDifferences[0, nY] = nY;

      Int32 nCur, nLeft, nTop;

      for (nX = 1; nX <= nFirstLen; nX++)
      {
        for (nY = 1; nY <= nSecondLen; nY++)
        {
          if (CompareItems(ref abyteFirst, ref abyteSecond, nItemSize, nX, nY))
            nCur = anDifferences[nX - 1, nY - 1];
          else
            //the first is wine and the second is white
            nCur = anDifferences[nX - 1, nY - 1] + 1;

          nLeft = anDifferences[nX - 1, nY] + 1;
          nTop = anDifferences[nX, nY - 1] + 1;

          // Takes the smallest of the diagonal, left and top. On a tie the diagonal wins, then
          // left.
          if (nCur <= nTop)
          {
            if (nCur <= nLeft)
              anDifferences[nX, nY] = nCur;
            else
            {
              if (nLeft <= nTop)
                anDifferences[nX, nY] = nLeft;
              else
                anDifferences[nX, nY] = nTop;
            }
          }
          else
          {
            if (nTop <= nLeft)
              anDifferences[nX, nY] = nTop;
            else
              anDifferences[nX, nY] = nLeft;
          }
        }
      }

      //prepare the longest common subsequence (LCS) for both arrays (object).

      Int32 nCurrentLCS;
      // A common subsequence can be no longer than the shorter input, so this is enough room.
      Int32 nElementAmount = (nFirstLen <= nSecondLen) ? nFirstLen : nSecondLen;
      Int32[] anLCSx = new Int32[nElementAmount];
      Int32[] anLCSy = new Int32[nElementAmount];

      nX = nFirstLen;
      nY = nSecondLen;

      // Walks back from the bottom-right corner. Matched pairs are written from the end of the
      // buffer, so the indexes come out in ascending order.
      while ((nX > 1 && nY > 0) || (nY > 1 && nX > 0))
      {
        nCurrentLCS = anDifferences[nX, nY];
        nCur = anDifferences[nX - 1, nY - 1];
        nLeft = anDifferences[nX - 1, nY];
        nTop = anDifferences[nX, nY - 1];

        if (nLeft < nCurrentLCS)
          nX--;
        else if (nTop < nCurrentLCS)
          nY--;
        else
        {
          if (nCur == nCurrentLCS)
          {
            anLCSx[--nElementAmount] = nX - 1;
            anLCSy[nElementAmount] = nY - 1;
          }

          nX--;
          nY--;
        }
      }

      // Cell [1,1] is left over by the loop condition and is checked here on its own.
      if (nX == 1 && nY == 1 && anDifferences[nX - 1, nY - 1] == anDifferences[nX, nY])
      {
        anLCSx[--nElementAmount] = nX - 1;
        anLCSy[nElementAmount] = nY - 1;
      }

      // Only the filled tail of the buffer is copied out.
      anLCSFirst = new Int32[anLCSx.Length - nElementAmount];
      anLCSSecond = new Int32[anLCSFirst.Length];

      Array.Copy(anLCSx, nElementAmount, anLCSFirst, 0, anLCSFirst.Length);
      Array.Copy(anLCSy, nElementAmount, anLCSSecond, 0, anLCSSecond.Length);

      return anDifferences[nFirstLen, nSecondLen];
    }

    ///<summary>
    ///Compares two name objects, represented in string, for similarities.
    ///</summary>
    ///<param name="sFirst"><c>Byte</c> array with first object.</param>
    ///<param name="sSecond"><c>Byte</c> array with second object.</param>
    ///<param name="nItemSize">Size of one character item in bytes. Pass <c>1 for ANSI or 2 for Unicode</c>.</param>
    ///<param name="anLCSFirst">Inicies of characters of first string that match with the characters of second string.</param>
    ///<param name="anLCSSecond">Inicies of characters of second string that match with the characters of first string.</param>
    public static int Compare(
      ref string sFirst,
      ref string sSecond,
      Int32 nItemSize,
      out Int32[] anLCSFirst,
      out Int32[] anLCSSecond)
    {
      anLCSFirst = null;
      anLCSSecond = null;

      Trace.Assert(
        (sFirst.Length % nItemSize) == 0,
        "StrCompareByWagner.Compare: Invalid first stream!");

      Trace.Assert(
        (sSecond.Length % nItemSize) == 0,
        "StrCompareByWagner.Compare: Invalid first stream!");

      Int32 nFirstLen = (sFirst.Length / nItemSize);
      Int32 nSecondLen = sSecond.Length / nItemSize;

      if (nFirstLen <= 0 || nSecondLen <= 0)
        return 0;

      Int32[,] anDifferences =
        new Int32[nFirstLen + 1, nSecondLen + 1];

      Int32 nX = 0;

      for (; nX <= nFirstLen; nX++)
        anDifferences[nX, 0] = nX;

      Int32 nY = 1;

      for (; nY <= nSecondLen; nY++)
        anDifferences[0, nY] = nY;

      Int32 nCur, nLeft, nTop;

      for (nX = 1; nX <= nFirstLen; nX++)
      {
        for (nY = 1; nY <= nSecondLen; nY++)
        {
          if (CompareItems(ref sFirst, ref sSecond, nItemSize, nX, nY))
            nCur = anDifferences[nX - 1, nY - 1];
          else
            //the first is wine and the second is white
            nCur = anDifferences[nX - 1, nY - 1] + 1;

          nLeft = anDifferences[nX - 1, nY] + 1;
          nTop = anDifferences[nX, nY - 1] + 1;

          if (nCur <= nTop)
          {
            if (nCur <= nLeft)
              anDifferences[nX, nY] = nCur;
            else
            {
              if (nLeft <= nTop)
                anDifferences[nX, nY] = nLeft;
              else
                anDifferences[nX, nY] = nTop;
            }
          }
          else
          {
            if (nTop <= nLeft)
              anDifferences[nX, nY] = nTop;
            else
              anDifferences[nX, nY] = nLeft;
          }
        }
      }

      //prepare the longest common subsequence (LCS) for both arrays (object).

      Int32 nCurrentLCS;
      Int32 nElementAmount = (nFirstLen <= nSecondLen) ? nFirstLen : nSecondLen;
      Int32[] anLCSx = new Int32[nElementAmount];
      Int32[] anLCSy = new Int32[nElementAmount];

      nX = nFirstLen;
      nY = nSecondLen;

      while ((nX > 1 && nY > 0) || (nY > 1 && nX > 0))
      {
        nCurrentLCS = anDifferences[nX, nY];
        nCur = anDifferences[nX - 1, nY - 1];
        nLeft = anDifferences[nX - 1, nY];
        nTop = anDifferences[nX, nY - 1];

        if (nLeft < nCurrentLCS)
          nX--;
        else if (nTop < nCurrentLCS)
          nY--;
        else
        {
          if (nCur == nCurrentLCS)
          {
            anLCSx[--nElementAmount] = nX - 1;
            anLCSy[nElementAmount] = nY - 1;
          }

          nX--;
          nY--;
        }
      }

      if (nX == 1 && nY == 1 && anDifferences[nX - 1, nY - 1] == anDifferences[nX, nY])
      {
        anLCSx[--nElementAmount] = nX - 1;
        anLCSy[nElementAmount] = nY - 1;
      }

      anLCSFirst = new Int32[anLCSx.Length - nElementAmount];
      anLCSSecond = new Int32[anLCSFirst.Length];

      Array.Copy(anLCSx, nElementAmount, anLCSFirst, 0, anLCSFirst.Length);
      Array.Copy(anLCSy, nElementAmount, anLCSSecond, 0, anLCSSecond.Length);

      return anDifferences[nFirstLen, nSecondLen];
    }

    #region Comparation with a file

    ///<summary>
    ///Compares two name objects, represented in <c>FileStream</c>, for similarities.
    ///This function is most save in memory in case of very big objects for comprison, 
    ///because object are compared by piece, and the minimum portion maight be containe only one character.
    ///</summary>
    ///<param name="streamFirst"><c>FileStream</c> for first object.</param>
    ///<param name="streamSecond"><c>FileStream</c> for second object.</param>
    ///<param name="nItemSize">Size of one character item in bytes. Pass <c>1 for ANSI or 2 for Unicode</c>.</param>
    ///<param name="anLCSFirst">Inicies of characters of first <c>FileStream</c> that match with the characters of second <c>FileStream</c>.</param>
    ///<param name="anLCSSecond">Inicies of characters of second<c> FileStream</c> that match with the characters of first <c>FileStream</c>.</param>
    public static long Compare(
      Stream streamFirst,
      Stream streamSecond,
      Int32 nItemSize,
      out Int64[] anLCSFirst,
      out Int64[] anLCSSecond)
    {
      anLCSFirst = null;
      anLCSSecond = null;

      Trace.Assert(
        (streamFirst.Length % nItemSize) == 0,
        "StrCompareByWagner.Compare: Invalid first stream!");

      Trace.Assert(
        (streamSecond.Length % nItemSize) == 0,
        "StrCompareByWagner.Compare: Invalid first stream!");

      Int64 nFirstLen = (streamFirst.Length / nItemSize);
      Int64 nSecondLen = (streamSecond.Length / nItemSize);

      if (nFirstLen <= 0 || nSecondLen <= 0)
        return 0;

      Int64[,] anDifferences =
        new Int64[nFirstLen + 1, nSecondLen + 1];

      Int64 nX, nY;
      Byte[] abyteFirst = new Byte[nItemSize];
      Byte[] abyteSecond = new Byte[nItemSize];

      for (nX = 0; nX <= nFirstLen; nX++)
        anDifferences[nX, 0] = nX;

      for (nY = 1; nY <= nSecondLen; nY++)
        anDifferences[0, nY] = nY;

      Int64 nCur, nLeft, nTop;

      for (nX = 1; nX <= nFirstLen; nX++)
      {
        for (nY = 1; nY <= nSecondLen; nY++)
        {
          if (CompareItems(
            streamFirst,
            streamSecond,
            nItemSize,
            nX,
            nY,
            abyteFirst,
            abyteSecond))
            nCur = anDifferences[nX - 1, nY - 1];
          else
            //the first is wine and the second is white
            nCur = anDifferences[nX - 1, nY - 1] + 1;

          nLeft = anDifferences[nX - 1, nY] + 1;
          nTop = anDifferences[nX, nY - 1] + 1;

          if (nCur <= nTop)
          {
            if (nCur <= nLeft)
              anDifferences[nX, nY] = nCur;
            else
            {
              if (nLeft <= nTop)
                anDifferences[nX, nY] = nLeft;
              else
                anDifferences[nX, nY] = nTop;
            }
          }
          else
          {
            if (nTop <= nLeft)
              anDifferences[nX, nY] = nTop;
            else
              anDifferences[nX, nY] = nLeft;
          }
        }
      }

      //prepare the longest common subsequence (LCS) for both arrays (object).

      Int64 nCurrentLCS;
      Int64 nElementAmount = (nFirstLen <= nSecondLen) ? nFirstLen : nSecondLen;
      Int64[] anLCSx = new Int64[nElementAmount];
      Int64[] anLCSy = new Int64[nElementAmount];

      nX = nFirstLen;
      nY = nSecondLen;

      while ((nX > 1 && nY > 0) || (nY > 1 && nX > 0))
      {
        nCurrentLCS = anDifferences[nX, nY];
        nCur = anDifferences[nX - 1, nY - 1];
        nLeft = anDifferences[nX - 1, nY];
        nTop = anDifferences[nX, nY - 1];

        if (nLeft < nCurrentLCS)
          nX--;
        else if (nTop < nCurrentLCS)
          nY--;
        else
        {
          if (nCur == nCurrentLCS)
          {
            anLCSx[--nElementAmount] = nX - 1;
            anLCSy[nElementAmount] = nY - 1;
          }

          nX--;
          nY--;
        }
      }

      if (nX == 1 && nY == 1 && anDifferences[nX - 1, nY - 1] == anDifferences[nX, nY])
      {
        anLCSx[--nElementAmount] = nX - 1;
        anLCSy[nElementAmount] = nY - 1;
      }

      anLCSFirst = new Int64[anLCSx.LongLength - nElementAmount];
      anLCSSecond = new Int64[anLCSFirst.LongLength];

      Array.Copy(anLCSx, nElementAmount, anLCSFirst, 0, anLCSFirst.LongLength);
      Array.Copy(anLCSy, nElementAmount, anLCSSecond, 0, anLCSSecond.LongLength);

      return anDifferences[nFirstLen, nSecondLen];
    }

    #endregion

    private static Boolean CompareItems(
      ref Byte[] abyteFirst,
      ref Byte[] abyteSecond,
      Int32 nItemSize,
      Int32 nX,
      Int32 nY)
    {
      return CompareHelper.CompareByteArrays(
        ref abyteFirst,
        ref abyteSecond,
        nItemSize,
        (nX - 1) * nItemSize,
        (nY - 1) * nItemSize);
    }

    private static Boolean CompareItems(
      ref string sFirst,
      ref string sSecond,
      Int32 nItemSize,
      Int32 nX,
      Int32 nY)
    {
      string sTmp = sFirst.Substring((nX - 1) * nItemSize, nItemSize);
      string sTmp1 = sSecond.Substring((nY - 1) * nItemSize, nItemSize);
      return sTmp == sTmp1;
    }
    /// <summary>
    /// Assumes each Read fills the whole buffer. A short read would compare stale bytes left in the
    /// buffer.
    /// </summary>
    private static Boolean CompareItems(
      Stream streamFirst,
      Stream streamSecond,
      Int32 nItemSize,
      Int64 nX,
      Int64 nY,
      Byte[] abyteFirst,
      Byte[] abyteSecond)
    {
      streamFirst.Position = (nX - 1) * nItemSize;
      streamSecond.Position = (nY - 1) * nItemSize;

      streamFirst.Read(abyteFirst, 0, nItemSize);
      streamSecond.Read(abyteSecond, 0, nItemSize);

      Int32 nI = 0;
      for (; nI < nItemSize && abyteFirst[nI] == abyteSecond[nI]; nI++)
        ;

      return (nI == nItemSize);
    }
  }
}
