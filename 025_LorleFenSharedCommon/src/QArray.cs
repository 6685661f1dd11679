using System;
using System.Collections.Generic;
using System.IO; 
using System.Text;

namespace LorleFen.Shared.Common
{
	/// <summary>
	/// Static helpers for comparing, combining, reshaping and slicing arrays. Methods that index
	/// from zero assume zero-based arrays.
	/// </summary>
	public class QArray
	{
		#region " Public Methods ... "
		/// <summary>
		/// Element-by-element comparison using object.Equals, so two null elements count as equal.
		/// Two null arrays are equal with an empty reason. The reason names only the first
		/// difference found.
		/// </summary>
		public static bool AreArraysEqual<T>(T[] a, T[] b, out string reasonForInequality)
		{
			reasonForInequality = "";
            
			if (a == null && b == null)
				return true;

			if (a == null || b == null)
			{
				reasonForInequality = "Only one array is null.";
				return false;
			}

			// So we now know that only one may be empty, not both.
			// If the size of the arrays is different, they are not equal.
			if (a.Length != b.Length)
			{
				reasonForInequality = "Arrays are of different length.";
				return false;
			}

			// If we get to here, then we know that the arrays have the same size.
			for (int i = 0; i < a.Length; i++)
			{
				T item1 = (T)a[i];
				T item2 = (T)b[i];

				if (!object.Equals(item1, item2))
				{
					reasonForInequality = String.Format("Array content differs for element {0}", i);
					return false;
				}
			}

			return true;
		}

		/// <summary>
		/// Rectangular version of the comparison. Sizes are compared as counts, but elements are
		/// read from index zero, so both arrays must be zero-based in practice.
		/// </summary>
		public static bool AreArraysEqual<T>(T[,] a, T[,] b, out string reasonForInequality)
		{
			reasonForInequality = "";

			if (a == null && b == null)
				return true;

			if (a == null || b == null)
			{
				reasonForInequality = "Only one array is null.";
				return false;
			}

			// So we now know that only one may be empty, not both.
			int rowSizeA = Rows<T>(a);
			int rowSizeB = Rows<T>(b);
			int colSizeA = Columns<T>(a);
			int colSizeB = Columns<T>(b);

			if (rowSizeA != rowSizeB)
			{
				reasonForInequality = "Arrays have a different number of rows.";
				return false;
			}

			if (colSizeA != colSizeB)
			{
				reasonForInequality = "Arrays have a different number of columns.";
				return false;
			}

			// If we get to here, then we know that the arrays have the same number of rows and columns (although the lower bound may be different).
			for (int r = 0; r < rowSizeA; r++)
			{
				for (int c = 0; c < colSizeA; c++)
				{
					T item1 = a[r, c];
					T item2 = b[r, c];

					if (!object.Equals(item1, item2))
					{
						reasonForInequality = String.Format("Array content differs for element [{0},{1}]", r, c);
						return false;
					}
				}
			}

			return true;
		}
		#endregion

		#region " Private Methods "
		/// <summary>
		/// Guards for the element-wise add and subtract. Empty arrays are rejected as well as null
		/// ones, and every failure raises ArgumentNullException with the text as the parameter
		/// name.
		/// </summary>
		private static void CheckArraySizes<T>(T[] a, T[] b)
		{
			if (a == null || b == null)
				throw new ArgumentNullException("Array argument cannot be null.");

			if (a.Length == 0 || b.Length == 0)
				throw new ArgumentNullException("Array argument must not be empty.");

			if (a.Length != b.Length)
				throw new ArgumentNullException("Array arguments must be the same length.");
		}
		#endregion

		#region " Public Methods - Add & Subtract Two Arrays Together "
		/// <summary>
		/// Returns a new array where result[i] = a1[i] + a2[i], e.g. {1,2} + {3,4} gives {4,6}.
		/// </summary>
		public static double[] AddDoubleArrays(double[] a1, double[] a2)
		{
			CheckArraySizes<double>(a1, a2);

			double[] result = new double[a1.Length];

			for (int i = 0; i < a1.Length; i++)
				result[i] = a1[i] + a2[i];

			return result;
		}

		public static double[] SubtractDoubleArrays(double[] a1, double[] a2)
		{
			CheckArraySizes<double>(a1, a2);

			double[] result = new double[a1.Length];

			for (int i = 0; i < a1.Length; i++)
				result[i] = a1[i] - a2[i];

			return result;
		}

		/// <summary>
		/// Concatenates rather than forming a set union, so duplicates are kept: {1,2} and {2}
		/// gives {1,2,2}. Throws on a null argument.
		/// </summary>
		public static T[] UnionArrays<T>(T[] a1, T[] a2)
		{
			List<T> result = new List<T>(a1.Length + a2.Length);

			for (int i = 0; i < a1.Length; i++)
				result.Add(a1[i]);

			for (int i = 0; i < a2.Length; i++)
				result.Add(a2[i]);

			return result.ToArray();
		}
		#endregion

		#region " Subtracting File Info Arrays "

		/// <summary>
		/// Returns the files of a1 whose FullName is absent from a2, keeping a1's order. The match
		/// is an ordinal string comparison, so paths differing only in case are treated as
		/// different files.
		/// </summary>
		public static FileInfo[] SubtractFileInfoArrays(FileInfo[] a1, FileInfo[] a2)
		{
			List<FileInfo> subtractedArray = new List<FileInfo>();

			for (int i = 0; i < a1.Length; i++)
			{
				bool subtract = false;
				
                for (int j = 0; j < a2.Length; j++)
					if (a1[i].FullName == a2[j].FullName)
					{
						subtract = true;
						break;
					}

				if (!subtract)
					subtractedArray.Add(a1[i]);
			}

			return (subtractedArray.ToArray());
		}
		#endregion

		#region " Jagged Array -> Rectangular Array Transformation "
		/// <summary>
		/// Every inner array must have the length of the first. A null inner array throws
		/// NullReferenceException rather than ArgumentException.
		/// </summary>
		public static T[,] JaggedArrayToRectangularArray<T>(T[][] data)
		{
			if (data == null)
				throw new ArgumentNullException("The data argument must not be null.");

			int rows = data.Length;

			if (rows == 0)
				throw new ArgumentException("The data argument must not be empty.");

			for (int i = 1; i < data.Length; i++)
			{
				if (data[i].Length != data[0].Length)
					throw new ArgumentException("Each array within the data array must be the same length.");
			}

			T[,] result = new T[data.Length, data[0].Length];

			for (int i = 0; i < data.Length; i++)
			{
				for (int j = 0; j < data[0].Length; j++)
				{
					result[i, j] = data[i][j];
				}
			}

			return result;
		}

		/// <summary>
		/// Produces a single-row array, e.g. {a,b,c} becomes [1,3].
		/// </summary>
		public static T[,] LinearArrayToRectangularArray<T>(T[] data)
		{
			if (data == null)
				throw new ArgumentNullException("The data argument must not be null.");

			int columns = data.Length;

			if (columns == 0)
				throw new ArgumentException("The data argument must not be empty.");

			T[,] result = new T[1, data.Length];

			for (int i = 0; i < data.Length; i++)
			{
				result[0, i] = data[i];
			}

			return result;
		}

		/// <summary>
		/// Elements are read from [0,0] upward, so a non-zero lower bound fails here even though
		/// rows and columns are counted from the bounds.
		/// </summary>
		public static T[][] RectangularArrayToJaggedArray<T>(T[,] data)
		{
			if (data == null)
				throw new ArgumentNullException("The data argument must not be null.");

			if (data.Length == 0)
				throw new ArgumentException("The data argument must not be empty.");

			int rows = data.GetUpperBound(0) - data.GetLowerBound(0) + 1;
			int columns = data.GetUpperBound(1) - data.GetLowerBound(1) + 1;

			T[][] array = new T[rows][];

			for (int i = 0; i < rows; i++)
			{
				array[i] = new T[columns];

				for (int j = 0; j < columns; j++)
					array[i][j] = data[i, j];
			}

			return array;
		}
		#endregion

		#region " Some Other Methods that Should Just be in the Framework !"
		/// <summary>
		/// Count of rows, which is independent of the lower bound, e.g. bounds 1..3 give 3.
		/// </summary>
		public static int Rows<T>(T[,] data)
		{
			return (data.GetUpperBound(0) - data.GetLowerBound(0) + 1);
		}

		public static int Columns<T>(T[,] data)
		{
			return (data.GetUpperBound(1) - data.GetLowerBound(1) + 1);
		}

		/// <summary>
		/// Transpose: a [2,3] array becomes [3,2], with result[i,j] = data[j,i].
		/// </summary>
		public static T[,] SwapRowsAndColumns<T>(T[,] data)
		{
			int rows = Rows<T>(data);
			int cols = Columns<T>(data);

			T[,] swappediArray = new T[cols, rows];

			for (int j = 0; j < rows; j++)
			{
				for (int i = 0; i < cols; i++)
				{
					swappediArray[i,j] = data[j,i];
				}
			}

			return (swappediArray);
		}

        #endregion


        #region " Sub Array Methods "

        /// <summary>
        /// Both indexes are inclusive and must lie within the array bounds, with start &lt;=
        /// finish. The start equal to finish case is allowed and yields one element.
        /// </summary>
        private static void TestArrayIndexValues<T>(T[] data, int startIndex, int finishIndex)
        {
            if (data == null)
                throw new ArgumentNullException("The data argument must not be null.");

            if (startIndex < data.GetLowerBound(0))
                throw new ArgumentException(String.Format("The startIndex \"{0}\" is less than the lower-bound of the array \"{1}\"", startIndex, data.GetLowerBound(0)));

            if (finishIndex < data.GetLowerBound(0))
                throw new ArgumentException(String.Format("The finishIndex \"{0}\" is less than the lower-bound of the array \"{1}\"", finishIndex, data.GetLowerBound(0)));

            if (finishIndex > data.GetUpperBound(0))
                throw new ArgumentException(String.Format("The finishIndex \"{0}\" is greater than the upper-bound of the array \"{1}\"", finishIndex, data.GetUpperBound(0)));

            if (startIndex > data.GetUpperBound(0))
                throw new ArgumentException(String.Format("The startIndex \"{0}\" is greater than the upper-bound of the array \"{1}\"", startIndex, data.GetUpperBound(0)));

            if (finishIndex < startIndex)
                throw new ArgumentException(String.Format("The startIndex \"{0}\" is greater than the finishIndex \"{1}\"", startIndex, finishIndex));
        }

        /// <summary>
        /// Gets the subset of the supplied array.
        /// </summary>
        /// <param name="data">The array which gets subset.</param>
        /// <param name="startIndex">The index to start copying from.</param>
        /// <param name="finishIndex">The index to stop copying from.</param>
        /// <returns>The subset array.</returns>
        public static T[] GetSubset<T>(T[] data, int startIndex, int finishIndex)
        {
            TestArrayIndexValues<T>(data, startIndex, finishIndex);

            // Compute length of subset and make the new array.
            int n = finishIndex-startIndex+1;
            T[] result = new T[n];

            // Copy subset into new array.
            Array.ConstrainedCopy(data,startIndex,result,0,n);

            return result;
        }

        /// <summary>
        /// Deletes a subset of the given array.
        /// </summary>
        /// <param name="data">The array from which to delete from.</param>
        /// <param name="startIndex">The index of array to start deleting from.</param>
        /// <param name="finishIndex">The index of the array to stop deleting from.</param>
        /// <returns>An array with the subset removed.</returns>
        public static T[] DeleteSubset<T>(T[] data, int startIndex, int finishIndex)
        {
            TestArrayIndexValues<T>(data, startIndex, finishIndex);

            T[] subset1 = null;
            T[] subset2 = null;

            // Generate subset 1.
            int n = startIndex - 1;
            if (n >= 0)
                subset1 = GetSubset<T>(data, 0, n);

            // Generate subset 2.
            int m = finishIndex + 1;
            if (m < data.Length)
                subset2 = GetSubset<T>(data, m, data.Length-1);

            // Return arrays.
            if (subset1 != null && subset2 != null)
                return (UnionArrays<T>(subset1, subset2));
            else if (subset1 != null)
                return (subset1);
            else if (subset2 != null)
                return (subset2);
            else
                return (new T[0]);
        }

        #endregion

        #region " Delimited String "
        /// <summary>
        /// Converts an enumerable object into a string using the delimiter as a seperator for each element.
        /// </summary>
        /// <typeparam name="T">The type in the array.</typeparam>
        /// <param name="array">The actual enumerable object, e.g. an array.</param>
        /// <param name="delimiter">A char that's used to seperate the values</param>
        /// <returns>A string that represents the array where each element has been converted using its ToString() 
        /// method, seperated by the specified delimiter.  If the array is null, the string empty string is returned.</returns>
        public static string ArrayToDelimitedString<T>(T[] array, char delimiter)
        {
            if (array == null)
                return ("");

            StringBuilder toReturn = new StringBuilder(array.Length);

            int lowerBound = array.GetLowerBound(0);
            int upperBound = array.GetUpperBound(0);

            for (int i = lowerBound; i <= upperBound; i++)
            {
                if (i > lowerBound)
                    toReturn.Append(delimiter);

                toReturn.Append(array[i].ToString());
            }
            return (toReturn.ToString());
        }

        #endregion
    } // End of QArray Class 
} // End of Namespace 
