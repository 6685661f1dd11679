namespace CenterSpace.NMath.Stats {
using System;
using CenterSpace.NMath.Core;
    /// <summary>
    /// Class of functions in the NMath Stats API library.
    /// </summary>
    public partial class StatsFunctions : NMathFunctions {
		
		#region Conditional counts
      
      #region Count If Functions
		
		/// <summary>
		/// This function computes the count of elements in the vector for which
		/// the logical function is true.
		/// </summary>
		/// <param name="data">The <see cref="DoubleVector"/>to be tested with
		/// the logical function.</param>
		/// <param name="function">The logical (anonymous) function of
		/// double to test the elements.</param>
		/// <remarks>E.g. <c>CountIf(v, v => v &lt; 10)</c> counts the number
		/// of elements in the array <c>v</c> that are less than ten.</remarks>
		/// <returns>The count of elements in the vector for which
		/// the logical function is true.</returns>
		public static int CountIf( DoubleVector data, LogicalDoubleFunction function)
		{
			// An empty vector gives 0.
			int count = 0;
			for ( int i=0; i<data.Length; i++ )
				if ( function(data[i]) )
					count++;
			return count;
		}

		

      /// <summary>
		/// This function computes the count of elements in an array for which
		/// the logical function is true.
		/// </summary>
		/// <param name="data">The array to be tested with
		/// the logical function.</param>
		/// <param name="function">The logical (anonymous) function of
		/// double to test the elements.</param>
		/// <remarks>E.g. <c>CountIf(v, d => d &lt; 10)</c> counts the number
		/// of elements in the array <c>v</c> that are less than ten.</remarks>
		/// <returns>The count of elements in the array for which
		/// the logical function is true.</returns>
		public static int CountIf( double[] data, LogicalDoubleFunction function)
		{
			int count = 0;
			for ( int i=0; i<data.Length; i++ )
				if ( function(data[i]) )
					count++;
			return count;
		}

		/// <summary>
		/// This function computes the count of elements in an array for which
		/// the logical function is true.
		/// </summary>
		/// <param name="data">The array to be tested with
		/// the logical function.</param>
		/// <param name="function">The logical (anonymous) function of
		/// int to test the elements.</param>
		/// <remarks>E.g. <c>CountIf(v, i => i &lt; 10)</c> counts the number
		/// of elements in the vector <c>v</c> that are less than ten.</remarks>
		/// <returns>The count of elements in the vector for which
		/// the logical function is true.</returns>
		public static int CountIf( int[] data, LogicalIntFunction function)
		{
			int count = 0;
			for (int i=0; i<data.Length; i++)
				if ( function(data[i]) )
					count++;
			return count;
		}


		/// <summary>
		/// This function computes the count of elements in an array for which
		/// the logical function is true.
		/// </summary>
		/// <param name="data">The array to be tested with
		/// the logical function.</param>
		/// <param name="function">The logical (anonymous) function of
		/// double to test the elements.</param>
		/// <remarks>E.g. <c>CountIf(v, d => d &lt; 10)</c> counts the number
		/// of elements in the array <c>v</c> that are less than ten.</remarks>
		/// <returns>The count of elements in the array for which
		/// the logical function is true.</returns>
		public static int CountIf( int[] data, LogicalDoubleFunction function)
		{
			// Each int is widened to double implicitly before the double predicate is called.
			int count = 0;
			for ( int i=0; i<data.Length; i++ )
				if ( function(data[i]) )
					count++;
			return count;
		}



		/// <summary>
		/// This function computes the count of elements in a
		/// <see cref="IDFColumn"/> for which
		/// the logical function is true.
		/// </summary>
		/// <param name="data">The <see cref="IDFColumn"/> to be tested with
		/// the logical function.</param>
		/// <param name="function">The logical (anonymous) function of
		/// double to test the elements.</param>
		/// <remarks>E.g. <c>CountIf(v, d => d &lt; 10)</c> counts the number
		/// of elements in the vector <c>v</c> that are less than ten.</remarks>
		/// <returns>The count of elements in the <see cref="IDFColumn"/> for which
		/// the logical function is true.</returns>
		public static int CountIf( IDFColumn data, LogicalDoubleFunction function)
		{
			// Typed columns are read directly. Any other column type is converted element by
			// element.
			int count = 0;
			if (data is DFNumericColumn)
			{
				DFNumericColumn convertedData = (DFNumericColumn)data;
				for ( int i=0; i<convertedData.Count; i++ )
					if ( function(convertedData[i]) )
						count++;
			}
			else if (data is DFIntColumn)
			{
				DFIntColumn convertedData = (DFIntColumn)data;
				for ( int i=0; i<convertedData.Count; i++ )
					if ( function(convertedData[i]) )
						count++;
			}
			else
			{
				// A FormatException from any element aborts the count, and the partial count is
				// discarded. It is rethrown as an NMathFormatConvertException that names the
				// target type.
				try
				{
					for ( int i=0; i< data.Count; i++ )
						if ( function( ConvertToDouble( data[i]) ) )
							count++;
				}
				catch ( FormatException e )
				{
					throw new NMathFormatConvertException 
						("CountIf", DOUBLE, e);
				}

			}
			return count;
		}

		/// <summary>
		/// This function computes the count of elements in an
		/// <see cref="IDFColumn"/> for which
		/// the logical function is true.
		/// </summary>
		/// <param name="data">The <see cref="IDFColumn"/> to be tested with
		/// the logical function.</param>
		/// <param name="function">The logical (anonymous) function of
		/// int to test the elements.</param>
		/// <remarks>E.g. <c>CountIf(v, i => i &lt; 10)</c> counts the number
		/// of elements in the vector <c>v</c> that are less than ten.</remarks>
		/// <returns>The count of elements in the <see cref="IDFColumn"/> for which
		/// the logical function is true.</returns>
		public static int CountIf( IDFColumn data, LogicalIntFunction function)
		{
			int count = 0;
			// Only DFIntColumn is read without conversion. A DFNumericColumn also goes through
			// ConvertToInteger.
			if (data is DFIntColumn)
			{
				DFIntColumn convertedData = (DFIntColumn)data;
				for ( int i=0; i<convertedData.Count; i++ )
					if ( function(convertedData[i]) )
						count++;
			}
			else
			{
				try
				{
					for ( int i=0; i<data.Count; i++ )
						if ( function( ConvertToInteger( data[i]) ) )
						count++;
				}
				catch ( FormatException e )
				{
					throw new NMathFormatConvertException 
						("CountIf", INTEGER, e);
				}

			}
			return count;

		}

		/// <summary>
		/// This function computes the count of elements in a
		/// <see cref="IDFColumn"/> for which
		/// the logical function is true.
		/// </summary>
		/// <param name="data">The <see cref="IDFColumn"/> to be tested with
		/// the logical function.</param>
		/// <param name="function">The logical (anonymous) function of
		/// string to test the elements.</param>
		/// <remarks>E.g. <c>CountIf(v, s => s == "Beethoven")</c> counts the 
		/// number of elements in the <see cref="IDFColumn"/> for which the string
		/// value is "Beethoven".</remarks>
		/// <returns>The count of elements in the <see cref="IDFColumn"/> for which
		/// the logical function is true.</returns>
		public static int CountIf( IDFColumn data, LogicalStringFunction function)
		{
			// The string form of each row is tested, so this overload needs no conversion and
			// throws no FormatException of its own.
			int count = 0;
			for ( int i=0; i< data.Count; i++ )
				if ( function( data.ToString(i) ) )
					count++;
			return count;
		}
		#endregion	

		#region NaNCount if Functions

		/// <summary>
		/// This function computes the count of elements in the vector for which
		/// the logical function is true.  NaNs are ignored.
		/// </summary>
		/// <param name="data">The <see cref="DoubleVector"/>to be tested with
		/// the logical function.</param>
		/// <param name="function">The logical (anonymous) function of
		/// double to test the elements.</param>
		/// <remarks>E.g. <c>NaNCountIf(v, d => d &lt; 10)</c> counts the number
		/// of elements in the vector <c>v</c> that are less than ten.</remarks>
		/// <returns>The count of elements in the vector for which
		/// the logical function is true.</returns>
		public static int NaNCountIf( DoubleVector data, LogicalDoubleFunction function)
		{
			// The NaN test runs first and && short-circuits, so the predicate is never called with
			// NaN. NaN elements never count, even for a predicate such as d => true.
			int count = 0;
			for ( int i=0; i<data.Length; i++ )
				if ( !Double.IsNaN( data[i] ) &&  function(data[i]) )
					count++;
			return count;
		}

		/// <summary>
		/// This function computes the count of elements in an array for which
		/// the logical function is true.  NaNs are ignored.
		/// </summary>
		/// <param name="data">The array to be tested with
		/// the logical function.</param>
		/// <param name="function">The logical (anonymous) function of
		/// double to test the elements.</param>
		/// <remarks>E.g. <c>NaNCountIf(v, d => d &lt; 10)</c> counts the number
		/// of elements in the array <c>v</c> that are less than ten.</remarks>
		/// <returns>The count of elements in the array for which
		/// the logical function is true.</returns>
		public static int NaNCountIf( double[] data, LogicalDoubleFunction function)
		{
			// The predicate is never called on NaN because of the short-circuit.
			int count = 0;
			for ( int i=0; i<data.Length; i++ )
				if ( !Double.IsNaN( data[i] ) && function(data[i]) )
					count++;
			return count;
		}



		/// <summary>
		/// This function computes the count of elements in a
		/// <see cref="IDFColumn"/> for which
		/// the logical function is true.  NaNs are ignored.
		/// </summary>
		/// <param name="data">The <see cref="IDFColumn"/> to be tested with
		/// the logical function.</param>
		/// <param name="function">The logical (anonymous) function of
		/// double to test the elements.</param>
		/// <remarks>E.g. <c>NaNCountIf(v, d => d &lt; 10)</c> counts the number
		/// of elements in the vector <c>v</c> that are less than ten.</remarks>
		/// <returns>The count of elements in the <see cref="IDFColumn"/> for which
		/// the logical function is true.</returns>
		public static int NaNCountIf( IDFColumn data, LogicalDoubleFunction function)
		{
			// For columns, missing entries are decided by IsMissing rather than by a NaN test, and
			// they are skipped before the predicate runs.
			int count = 0;
			if (data is DFNumericColumn)
			{
				DFNumericColumn convertedData = (DFNumericColumn)data;
				for ( int i=0; i<convertedData.Count; i++ )
					if ( !convertedData.IsMissing(i) &&
						function(convertedData[i]) )
						count++;
			}
			else if (data is DFIntColumn)
			{
				DFIntColumn convertedData = (DFIntColumn)data;
				for ( int i=0; i<convertedData.Count; i++ )
					if ( !convertedData.IsMissing(i) &&
						function(convertedData[i]) )
						count++;
			}
			else
			{
				// IsMissing is checked before conversion, so missing entries are never converted
				// and cannot raise a FormatException.
				try
				{
					for ( int i=0; i<data.Count; i++ )
						if ( !data.IsMissing(i) &&
							function( ConvertToDouble( data[i]) ) )
							count++;
				}
				catch ( FormatException e )
				{
					throw new NMathFormatConvertException 
						("NaNCountIf", DOUBLE, e);
				}

			}
		
			return count;
		}

		/// <summary>
		/// This function computes the count of elements in an
		/// <see cref="IDFColumn"/> for which
		/// the logical function is true.  NaNs are ignored.
		/// </summary>
		/// <param name="data">The <see cref="IDFColumn"/> to be tested with
		/// the logical function.</param>
		/// <param name="function">The logical (anonymous) function of
		/// int to test the elements.</param>
		/// <remarks>E.g. <c>NaNCountIf(v, i => i &lt; 10)</c> counts the number
		/// of elements in the vector <c>v</c> that are less than ten.</remarks>
		/// <returns>The count of elements in the <see cref="IDFColumn"/> for which
		/// the logical function is true.</returns>
		public static int NaNCountIf( IDFColumn data, LogicalIntFunction function)
		{
			int count = 0;
			if (data is DFIntColumn)
			{
				DFIntColumn convertedData = (DFIntColumn)data;
				for ( int i=0; i<convertedData.Count; i++ )
					if ( !convertedData.IsMissing(i) &&
						function(convertedData[i]) )
						count++;
			}
			else
			{
				// Missing entries are skipped before ConvertToInteger runs.
				try
				{
					for ( int i=0; i<data.Count; i++ )
						if ( !data.IsMissing(i) &&
							function( ConvertToInteger( data[i]) ) )
							count++;
				}
				catch ( FormatException e )
				{
					throw new NMathFormatConvertException 
						("NaNCountIf", INTEGER, e);
				}

			}
		
			return count;

		}

		/// <summary>
		/// This function computes the count of elements in a
		/// <see cref="IDFColumn"/> for which
		/// the logical function is true. NaNs are ignored.
		/// </summary>
		/// <param name="data">The <see cref="IDFColumn"/> to be tested with
		/// the logical function.</param>
		/// <param name="function">The logical (anonymous) function of
		/// string to test the elements.</param>
		/// <remarks>E.g. <c>NaNCountIf(v, s => s == "Beethoven")</c> counts the 
		/// number of elements in the <see cref="IDFColumn"/> for which the string
		/// value is "Beethoven".</remarks>
		/// <returns>The count of elements in the <see cref="IDFColumn"/> for which
		/// the logical function is true.</returns>
		public static int NaNCountIf( IDFColumn data, LogicalStringFunction function)
		{
			// The missing check comes before ToString, so missing rows never reach the predicate.
			int count = 0;
			for ( int i=0; i<data.Count; i++ )
				if ( !data.IsMissing(i) &&
					function( data.ToString(i) ) )
					count++;
			return count;
		}
		#endregion

		#region If Functions

		/// <summary>
		/// This function computes conditionally on the elements using a logical  
		/// function. 
		/// </summary>
		/// <param name="data">The <see cref="DoubleVector"/> to be tested with
		/// the logical function.</param>
		/// <param name="function">The logical (lambda) function of
		/// a <see cref="Double"/> to test the elements.</param>
        public static bool[] If( DoubleVector data, LogicalDoubleFunction function)
		{
			// The result has one flag per element in the same order. An empty vector gives an
			// empty array.
			bool[] list = new bool[ data.Length];
			for (int i=0; i<data.Length;i++)			 
				list[i] = function( data[i] );
			return list;
		}


        /// <summary>
        /// This function computes conditionally on the elements using a logical  
        /// function. 
        /// </summary>
        /// <param name="data">The <see cref="int"/> array to be tested with
        /// the logical function.</param>
        /// <param name="function">The logical (lambda) function of
        /// a <see cref="Int32"/> to test the elements.</param>
        public static bool[] If( int[] data, LogicalIntFunction function)
        {
            bool[] list = new bool[ data.Length];
            for (int i=0; i<data.Length;i++)			 
                list[i] = function( data[i] );
            return list;
        }

        /// <summary>
        /// This function computes conditionally on the elements using a logical  
        /// function. 
        /// </summary>
        /// <param name="data">The <see cref="int"/> array to be tested with
        /// the logical function.</param>
        /// <param name="function">The logical (lambda) function of
        /// a <see cref="Int32"/> to test the elements.</param>
        public static bool[] If( int[] data, LogicalDoubleFunction function)
        {
            // Each int is widened to double before it reaches the predicate.
            bool[] list = new bool[ data.Length];
            for (int i=0; i<data.Length;i++)			 
                list[i] = function( (double)data[i] );
            return list;
        }
		/// <summary>
		/// This function computes conditionally on the elements using a logical  
		/// function. 
		/// </summary>
		/// <param name="data">The <see cref="double"/> array to be tested with
		/// the logical function.</param>
		/// <param name="function">The logical (anonymous) function of
		/// a <see cref="Double"/> to test the elements.</param>
        public static bool[] If(double[] data, LogicalDoubleFunction function)
		{
			bool[] list = new bool[ data.Length];
			for (int i=0; i<data.Length;i++)			 
				list[i] = function( data[i] );
				 
			return list;
		}

		/// <summary>
		/// This function computes conditionally on the elements using a logical  
		/// function. 
		/// </summary>
		/// <param name="data">The <see cref="IDFColumn"/> to be tested with
		/// the logical function.</param>
		/// <param name="function">The logical (anonymous) function of
		/// a <see cref="Double"/> to test the elements.</param>
        public static bool[] If( IDFColumn data, LogicalDoubleFunction function)
		{
			// The flags array is sized from data.Count before branching, so every branch fills the
			// same positions.
			bool[] list = new bool[data.Count];
			if (data is DFNumericColumn)
			{
				DFNumericColumn convertedData = (DFNumericColumn)data;
				for (int i=0; i<convertedData.Count;i++)			 
					list[i] = function( convertedData[i] );
			}
			else if (data is DFIntColumn)
			{
				DFIntColumn convertedData = (DFIntColumn)data;
				for (int i=0; i<convertedData.Count;i++)			 
					list[i] = function( convertedData[i] );
			}
			else
			{
				// A FormatException raised part way through discards the partly filled flags and
				// is reported as a DOUBLE conversion failure.
				try
				{
					for (int i=0; i<data.Count;i++)			 
						list[i] = function( 
							ConvertToDouble(data[i]) );

				}
				catch ( FormatException e )
				{
					throw new NMathFormatConvertException 
						("If", DOUBLE, e);
				}

			}
				 
			return list;
		}

		/// <summary>
		/// This function computes conditionally on the elements using a logical  
		/// function. 
		/// </summary>
		/// <param name="data">The <see cref="IDFColumn"/> to be tested with
		/// the logical function.</param>
		/// <param name="function">The logical (anonymous) function of
		/// an <see cref="Integer"/> to test the elements.</param>
        public static bool[] If( IDFColumn data, LogicalIntFunction function)
		{
			// Every column that is not an int column, including a numeric one, goes through
			// ConvertToInteger.
			bool[] list = new bool[data.Count];
			if (data is DFIntColumn)
			{
				DFIntColumn convertedData = (DFIntColumn)data;
				for (int i=0; i<convertedData.Count;i++)			 
					list[i] = function( convertedData[i] );
			}
			else
			{
				try
				{
					for (int i=0; i<data.Count;i++)			 
						list[i] = function( 
							ConvertToInteger(data[i]) );

				}
				catch ( FormatException e )
				{
					throw new NMathFormatConvertException 
						("If", INTEGER, e);
				}

			}
				 
			return list;
		}

		/// <summary>
		/// This function computes conditionally on the elements using a logical  
		/// function. 
		/// </summary>
		/// <param name="data">The <see cref="IDFColumn"/> to be tested with
		/// the logical function.</param>
		/// <param name="function">The logical (anonymous) function of
		/// a <see cref="string"/> to test the elements.</param>
        public static bool[] If(IDFColumn data, LogicalStringFunction function)
		{
			// Each row is tested through its string form, so this works for every column type
			// without conversion.
			bool[] list = new bool[data.Count];
			for (int i=0; i<data.Count;i++)			 
				list[i] = function( data.ToString(i) );
				 
			return list;
		}

		/// <summary>
		/// This function computes conditionally on the non-NaN elements 
		/// using a logical function. 
		/// </summary>
		/// <param name="data">The <see cref="DoubleVector"/> to be tested with
		/// the logical function.</param>
		/// <param name="function">The logical (anonymous) function of
		/// a <see cref="Double"/> to test the elements.</param>
        public static bool[] NaNIf(DoubleVector data, LogicalDoubleFunction function)
		{
			// The result is sized by NaNCount(data), and listPos advances once per non-NaN
			// element. So result index k holds the k-th non-NaN element, not element k. For
			// example, {1, NaN, 3} maps 1 and 3 to positions 0 and 1.
			bool[] list = new bool[ NaNCount(data)];
			int listPos = 0;
			for (int i=0; i<data.Length;i++)			 
				if (!Double.IsNaN(data[i]) )
				{
					list[listPos] = function( data[i] );
					listPos++;
				}
			return list;
		}

		/// <summary>
		/// This function computes conditionally on the non-NaN elements 
		/// using a logical function. 
		/// </summary>
		/// <param name="data">The <see cref="double"/> array to be tested with
		/// the logical function.</param>
		/// <param name="function">The logical (anonymous) function of
		/// a <see cref="Double"/> to test the elements.</param>
        public static bool[] NaNIf(double[] data, LogicalDoubleFunction function)
		{
			// Positions in the result are compacted. Index k corresponds to the k-th non-NaN
			// element of data.
			bool[] list = new bool[ NaNCount(data)];
			int listPos = 0;
			for (int i=0; i<data.Length;i++)			 
				if (!Double.IsNaN(data[i]) )
				{
					list[listPos] = function( data[i] );
					listPos++;
				}
			return list;
		}

		/// <summary>
		/// This function computes conditionally on the non-NaN elements 
		/// using a logical function. 
		/// </summary>
		/// <param name="data">The <see cref="IDFColumn"/> to be tested with
		/// the logical function.</param>
		/// <param name="function">The logical (anonymous) function of
		/// a <see cref="Double"/> to test the elements.</param>
        public static bool[] NaNIf( IDFColumn data, LogicalDoubleFunction function)
		{
			// The results are compacted over the non-missing entries, so result positions do not
			// line up with column rows.
			bool[] list = new bool[ NaNCount(data)];
			int listPos = 0;
			if (data is DFNumericColumn)
			{
				DFNumericColumn convertedData = (DFNumericColumn)data;
				for (int i=0; i<convertedData.Count;i++)			 
					if (!convertedData.IsMissing(i) )
					{
						list[listPos] = function( convertedData[i] );
						listPos++;
					}
			}
			else if (data is DFIntColumn)
			{
				DFIntColumn convertedData = (DFIntColumn)data;
				for (int i=0; i<convertedData.Count;i++)			 
					if (!convertedData.IsMissing(i) )
					{
						list[listPos] = function( convertedData[i] );
						listPos++;
					}
			}
			else
			{
				try
				{
					for (int i=0; i<data.Count;i++)			 
						if (!data.IsMissing(i) )
						{
							list[listPos] = 
								function( ConvertToDouble(data[i]) );
							listPos++;
						}

				}
				catch ( FormatException e )
				{
					throw new NMathFormatConvertException 
						("NaNIf", DOUBLE, e);
				}

			}
				 
			return list;
		}

		/// <summary>
		/// This function computes conditionally on the non-NaN elements 
		/// using a logical function. 
		/// </summary>
		/// <param name="data">The <see cref="IDFColumn"/> to be tested with
		/// the logical function.</param>
		/// <param name="function">The logical (anonymous) function of
		/// an <see cref="Integer"/> to test the elements.</param>
        public static bool[] NaNIf( IDFColumn data, LogicalIntFunction function)
		{
			// The results are compacted over the non-missing entries, in row order.
			bool[] list = new bool[ NaNCount(data)];
			int listPos = 0;
			if (data is DFIntColumn)
			{
				DFIntColumn convertedData = (DFIntColumn)data;
				for (int i=0; i<convertedData.Count;i++)			 
					if (!convertedData.IsMissing(i) )
					{
						list[listPos] = function( convertedData[i] );
						listPos++;
					}
			}
			else
			{
				try
				{
					for (int i=0; i<data.Count;i++)			 
						if (!data.IsMissing(i) )
						{
							list[listPos] = 
								function( ConvertToInteger(data[i]) );
							listPos++;
						}

				}
				catch ( FormatException e )
				{
					throw new NMathFormatConvertException 
						("NaNIf", INTEGER, e);
				}

			}
				 
			return list;
		}

		/// <summary>
		/// This function computes conditionally on the non-NaN elements 
		/// using a logical function. 
		/// </summary>
		/// <param name="data">The <see cref="IDFColumn"/> to be tested with
		/// the logical function.</param>
		/// <param name="function">The logical (anonymous) function of
		/// a <see cref="string"/> to test the elements.</param>
        public static bool[] NaNIf(IDFColumn data, LogicalStringFunction function)
		{
			// Missing rows are skipped, and listPos advances only for rows that are tested.
			bool[] list = new bool[ NaNCount(data)];
			int listPos = 0;
			for (int i=0; i<data.Count;i++)			 
				if (!data.IsMissing(i) )
				{
					list[listPos] = function( data.ToString(i));
					listPos++;
				}			 
			return list;
		}


		/// <summary>
		/// This function computes conditionally on the elements using a logical  
		/// function. 
		/// </summary>
		/// <param name="data">The <see cref="DoubleVector"/> to be tested with
		/// the logical function.</param>
		/// <param name="function">The logical (anonymous) function of
		/// a <see cref="Double"/> to test the elements.</param>
		/// <param name="ifTrue">The double value to use if the element
		/// meets the condition; otherwise the original value will be used.</param>
		/// <remarks>E.g. <c>If(v, v => v &gt; 10, -1000)</c> computes -1000
		/// if the corresponding element of array <c>v</c> is more than ten.
		/// </remarks>
		/// <returns>A <see cref="DoubleVector"/> which is the resulted of applying the logical (anonymous)
		/// function with the value <c>ifTrue</c>.</returns>
		public static DoubleVector If( DoubleVector data, LogicalDoubleFunction function, double ifTrue)
		{
			// Every position is written in the loop, either with ifTrue or with data[i]. The
			// result therefore does not depend on what the clone holds.
			DoubleVector result = (DoubleVector) data.Clone();
			for (int i=0; i<data.Length;i++)			 
				if ( function( data[i]) )
					result[i] = ifTrue;
				else
					result[i] = data[i];
			return result; 
		}

		/// <summary>
		/// This function computes conditionally on the elements using a logical  
		/// function. 
		/// </summary>
		/// <param name="data">The <see cref="double"/> array to be tested with
		/// the logical function.</param>
		/// <param name="function">The logical (anonymous) function of
		/// a <see cref="Double"/> to test the elements.</param>
		/// <param name="ifTrue">The double value to use if the element
		/// meets the condition; otherwise the original value will be used.</param>
		/// <remarks>E.g. <c>If(v, d => d &gt; 10, -1000)</c> computes -1000
		/// if the corresponding element of array <c>v</c> is more than ten.
		/// </remarks>
		/// <returns>A <see cref="double"/> array which is the resulted of applying the logical (anonymous)
		/// function with the value <c>ifTrue</c>.</returns>
		public static double[] If(double[] data, LogicalDoubleFunction function, double ifTrue)
		{
			// Each position is filled with ifTrue or with the original element. An empty input
			// gives an empty array.
			double[] result = new double[data.Length];
			for ( int i = 0; i<data.Length; i++ )
				if ( function( data[i] ) )
					result[i] = ifTrue;
				else
					result[i] = data[i];			 
			return result; 
		}


        /// <summary>
        /// This function computes conditionally on the elements using a logical  
        /// function. 
        /// </summary>
        /// <param name="data">The <see cref="int"/> array to be tested with
        /// the logical function.</param>
        /// <param name="function">The logical (anonymous) function of
        /// an <see cref="Int32"/> to test the elements.</param>
        /// <param name="ifTrue">The int value to use if the element
        /// meets the condition; otherwise the original value will be used.</param>
        /// <returns>An <see cref="int"/> array which is the resulted of applying the logical (anonymous)
        /// function with the value <c>ifTrue</c>.</returns>
        public static int[] If( int[] data, LogicalIntFunction function, int ifTrue)
        {
            // Each position is filled with ifTrue or with the original int.
            int[] result = new int[data.Length];
            for ( int i = 0; i<data.Length; i++ )
                if ( function( data[i] ) )
                    result[i] = ifTrue;
                else
                    result[i] = data[i];			 
            return result; 
        }


        /// <summary>
        /// This function computes conditionally on the elements using a logical  
        /// function. 
        /// </summary>
        /// <param name="data">The <see cref="int"/> array to be tested with
        /// the logical function.</param>
        /// <param name="function">The logical (anonymous) function of
        /// a <see cref="Double"/> to test the elements.</param>
        /// <param name="ifTrue">The double value to use if the element
        /// meets the condition; otherwise the original value will be used.</param>
        /// <returns>An <see cref="int"/> array which is the resulted of applying the logical (anonymous)
        /// function with the value <c>ifTrue</c>.</returns>
        public static double[] If( int[] data, LogicalDoubleFunction function, double ifTrue)
        {
            // Int elements are widened to double both for the test and when they are kept.
            double[] result = new double[data.Length];
            for ( int i = 0; i<data.Length; i++ )
                if ( function( data[i] ) )
                    result[i] = ifTrue;
                else
                    result[i] = data[i];			 
            return result; 
        }


		/// <summary>
		/// This function computes conditionally on the elements using a logical  
		/// function. 
		/// </summary>
		/// <param name="data">The <see cref="IDFColumn"/> to be tested with
		/// the logical function.</param>
		/// <param name="function">The logical (anonymous) function of
		/// a <see cref="double"/> to test the elements.</param>
		/// <param name="ifTrue">The double value to use if the element
		/// meets the condition; otherwise the original value will be used.</param>
		/// <remarks>E.g. <c>If(v, d => d &gt; 10, -1000)</c> computes -1000
		/// if the corresponding element of array <c>v</c> is more than ten.
		/// </remarks>
		/// <returns>A <see cref="DFNumericColumn"/> which is the resulted of applying the logical (anonymous)
		/// function with the value <c>ifTrue</c>.</returns>
		public static IDFColumn If( IDFColumn data, LogicalDoubleFunction function, double ifTrue)
		{
			// The output is always a DFNumericColumn, whatever the input column type, so int and
			// other inputs are returned as doubles.
			DFNumericColumn result;
			if (data is DFNumericColumn)
			{
				// A numeric input is cloned, and only positions that pass the test are
				// overwritten. All other positions keep the cloned values.
				result = (DFNumericColumn)data.Clone();
				for ( int i=0; i<result.Count; i++ )
					if ( function( result[i]) )
						result[i] = ifTrue;
			}
			else if (data is DFIntColumn)
			{
				DFIntColumn convertedData = (DFIntColumn)data;

				// An int input produces a new numeric column under the same name, holding ifTrue
				// or the widened int for each element.
				result = new DFNumericColumn(convertedData.Name);
				for ( int i=0; i<convertedData.Count; i++ )
					if ( function(convertedData[i]) )
						result.Add(ifTrue);
					else
						result.Add(convertedData[i]);
			}
			else
			{
				// Any other column is converted element by element. The converted value, not the
				// original text, is stored when the test fails.
				result = new DFNumericColumn(data.Name);

				try
				{
                    double val;
                    for ( int i=0; i< data.Count; i++ )
                    {
                        // The value is converted once and used both for the test and as the kept
                        // value.
                        val = ConvertToDouble(data[i]);
                        if ( function( val ) )
                            result.Add(ifTrue);
                        else
                            result.Add(val );
                    }
				}
				catch (FormatException e)
				{
					throw new NMathFormatConvertException 
						("If", DOUBLE, e);
				}

			}
			return result; 
		}

		/// <summary>
		/// This function computes conditionally on the elements using a logical  
		/// function. 
		/// </summary>
		/// <param name="data">The <see cref="IDFColumn"/> to be tested with
		/// the logical function.</param>
		/// <param name="function">The logical (anonymous) function of
		/// an <see cref="int"/> to test the elements.</param>
		/// <param name="ifTrue">The integer value to use if the element
		/// meets the condition; otherwise the original value will be used.</param>
		/// <remarks>E.g. <c>If(v, i => i &gt; 10, -1000)</c> computes -1000
		/// if the corresponding element of array <c>v</c> is more than ten.
		/// </remarks>
		/// <returns>A <see cref="DFIntColumn"/> which is the resulted of applying the logical (anonymous)
		/// function with the value <c>ifTrue</c>.</returns>
		public static IDFColumn If( IDFColumn data, LogicalIntFunction function, int ifTrue)
		{
			// The output is always a DFIntColumn. A non-int input, including a numeric column, is
			// converted through ConvertToInteger.
			DFIntColumn result;
			if (data is DFIntColumn)
			{
				// Only the positions that pass the test are overwritten in the clone. All others
				// keep their values.
				result = (DFIntColumn)data.Clone();
				for ( int i=0; i<result.Count; i++ )
					if ( function(result[i]) )
						result[i] = ifTrue;
			}
			else
			{
				result = new DFIntColumn(data.Name);

				try
				{
					for ( int i=0; i<data.Count; i++ )
					{
                        // The converted int is both tested and stored, so non-int source values
                        // are replaced by their integer conversions.
                        int val = ConvertToInteger(data[i]);
						if ( function( val ) )
							result.Add(ifTrue);
						else
							result.Add(val);
					}
				}
				catch (FormatException e)
				{
					throw new NMathFormatConvertException 
						("If", INTEGER, e);
				}

			}
			return result; 
		}

		/// <summary>
		/// This function computes conditionally on the elements using a logical  
		/// function. 
		/// </summary>
		/// <param name="data">The <see cref="IDFColumn"/> to be tested with
		/// the logical function.</param>
		/// <param name="function">The logical (anonymous) function of
		/// a <see cref="string"/> to test the elements.</param>
		/// <param name="ifTrue">The string to use if the element
		/// meets the condition; otherwise the original value will be used.</param>
		/// <remarks>E.g <c>If(v, s => s == "Beethoven", "Bach")</c> Returns
		/// "Bach" whenever a column element has contents equal to 
		/// "Beethoven."</remarks>
		/// <returns>A <see cref="DFStringColumn"/> which is the resulted of applying the logical (anonymous)
		/// function with the value <c>ifTrue</c>.</returns>
		public static IDFColumn If( IDFColumn data, LogicalStringFunction function, string ifTrue)
		{
			// The string column is built from data, and the test reads the result's own string
			// form, so every input type is compared as text.
			DFStringColumn  result = new DFStringColumn(data.Name, data);

			for ( int i=0; i<result.Count; i++ )
				if ( function( result.ToString(i)) )
				result[i] = ifTrue;

			return result; 
		}

		/// <summary>
		/// This function computes conditionally on the elements using a logical  
		/// function. 
		/// </summary>
		/// <param name="data">The <see cref="DoubleVector"/> to be tested with
		/// the logical function.</param>
		/// <param name="function">The logical (anonymous) function of
		/// a <see cref="double"/> to test the elements.</param>
		/// <param name="ifTrue">The double value to use if the element
		/// meets the condition.</param>
		/// <param name="ifFalse">The <see cref="Double"/> value to use if the element
		/// does not meet the condition.</param>
		/// <remarks>E.g. <c>If(v, d => d &gt; 10, 1000, -1000)</c> computes 1000, 
		/// if the corresponding element of array <c>v</c> is more than ten.
		/// Otherwise it computes -1000.
		/// </remarks>
		/// <returns>A <see cref="DoubleVector"/> which is the resulted of applying the logical (lambda)
		/// function with the values <c>ifTrue</c> and ifFalse.</returns>
		public static DoubleVector If( DoubleVector data, LogicalDoubleFunction function, double ifTrue, double ifFalse)
		{
			// Every position is replaced with ifTrue or ifFalse, so none of the original values
			// remain.
			DoubleVector result = (DoubleVector) data.Clone();
			for (int i=0; i<data.Length;i++)			 
				if ( function(data[i]) )
					result[i] = ifTrue;
				else
					result[i] = ifFalse;
			return result; 
		}
		
		/// <summary>
		/// This function computes conditionally on the elements using a logical  
		/// function. 
		/// </summary>
		/// <param name="data">The <see cref="double"/> array to be tested with
		/// the logical function.</param>
		/// <param name="function">The logical (anonymous) function of
		/// a <see cref="double"/> to test the elements.</param>
		/// <param name="ifTrue">The double value to use if the element
		/// meets the condition.</param>
		/// <param name="ifFalse">The <see cref="double"/> value to use if the element
		/// does not meet the condition.</param>
		/// <remarks>E.g. <c>If(v, d => d &gt; 10, 1000, -1000)</c> computes 1000, 
		/// if the corresponding element of array <c>v</c> is more than ten.
		/// Otherwise it computes -1000.
		/// </remarks>
		/// <returns>A <see cref="double"/> array which is the resulted of applying the logical (anonymous)
		/// function with the values <c>ifTrue</c> and ifFalse.</returns>
		public static double[] If(double[] data, LogicalDoubleFunction function, double ifTrue, double ifFalse)
		{
			double[] result = new double[data.Length];
			for ( int i=0; i<data.Length; i++ )
				if ( function(data[i]) )
					result[i] = ifTrue;
				else
					result[i] = ifFalse;
			return result; 
		}


        /// <summary>
        /// This function computes conditionally on the elements using a logical  
        /// function. 
        /// </summary>
        /// <param name="data">The <see cref="double"/> array to be tested with
        /// the logical function.</param>
        /// <param name="function">The logical (anonymous) function of
        /// a <see cref="double"/> to test the elements.</param>
        /// <param name="ifTrue">The double value to use if the element
        /// meets the condition.</param>
        /// <param name="ifFalse">The <see cref="double"/> value to use if the element
        /// does not meet the condition.</param>
        /// <remarks>E.g. <c>If(v, d => d &gt; 10, 1000, -1000)</c> computes 1000, 
        /// if the corresponding element of array <c>v</c> is more than ten.
        /// Otherwise it computes -1000.
        /// </remarks>
        /// <returns>A <see cref="double"/> array which is the resulted of applying the logical (anonymous)
        /// function with the values <c>ifTrue</c> and ifFalse.</returns>
        public static double[] If( int[] data, LogicalDoubleFunction function, double ifTrue, double ifFalse)
        {
            double[] result = new double[data.Length];
            for ( int i=0; i<data.Length; i++ )
                if ( function(data[i]) )
                    result[i] = ifTrue;
                else
                    result[i] = ifFalse;
            return result; 
        }


        /// <summary>
        /// This function computes conditionally on the elements using a logical  
        /// function. 
        /// </summary>
        /// <param name="data">The <see cref="int"/> array to be tested with
        /// the logical function.</param>
        /// <param name="function">The logical (anonymous) function of
        /// an <see cref="Int32"/> to test the elements.</param>
        /// <param name="ifTrue">The int value to use if the element
        /// meets the condition.</param>
        /// <param name="ifFalse">The <see cref="int"/> value to use if the element
        /// does not meet the condition.</param>
        /// <remarks>E.g. <c>If(v, i => i &gt; 10, 1000, -1000)</c> computes 1000, 
        /// if the corresponding element of array <c>v</c> is more than ten.
        /// Otherwise it computes -1000.
        /// </remarks>
        /// <returns>An <see cref="int"/> array which is the resulted of applying the logical (anonymous)
        /// function with the values <c>ifTrue</c> and ifFalse.</returns>
        public static int[] If(int[] data, LogicalIntFunction function, int ifTrue, int ifFalse)
        {
            int[] result = new int[data.Length];
            for ( int i=0; i<data.Length; i++ )
                if ( function(data[i]) )
                    result[i] = ifTrue;
                else
                    result[i] = ifFalse;
            return result; 
        }



		/// <summary>
		/// This function computes conditionally on the elements using a logical  
		/// function. 
		/// </summary>
		/// <param name="data">The <see cref="IDFColumn"/> to be tested with
		/// the logical function.</param>
		/// <param name="function">The logical (anonymous) function of
		/// a <see cref="double"/> to test the elements.</param>
		/// <param name="ifTrue">The double value to use if the element
		/// meets the condition.</param>
		/// <param name="ifFalse">The double value to use if the element
		/// does not meet the condition.</param>
		/// <remarks>E.g. <c>If(v, d => d &gt; 10, 1000, -1000)</c> computes 1000, 
		/// if the corresponding element of array <c>v</c> is more than ten.
		/// Otherwise it computes -1000.
		/// </remarks>
		/// <returns>A <see cref="DFNumericColumn"/> which is the resulted of applying the logical (anonymous)
		/// function with the values <c>ifTrue</c> and <c>ifFalse</c>.</returns>
		public static IDFColumn If( IDFColumn data, LogicalDoubleFunction function, double ifTrue, double ifFalse)
		{
			DFNumericColumn result;
			if (data is DFNumericColumn)
			{
				// Both branches write every position of the clone, so no original value survives
				// in the result.
				result = (DFNumericColumn)data.Clone();
				for ( int i=0; i<data.Count; i++ )
					if ( function( result[i]) )
						result[i] = ifTrue;
					else
						result[i] = ifFalse;
			}
			else if (data is DFIntColumn)
			{
				DFIntColumn convertedData = (DFIntColumn)data;
				// The int source values are only tested. The output holds only ifTrue or ifFalse.
				result = new DFNumericColumn(data.Name);
				for ( int i=0; i<convertedData.Count; i++ )
					if ( function( convertedData[i]) )
						result.Add(ifTrue);
					else
						result.Add(ifFalse);
			}
			else
			{
				// Elements are converted only for the test. The output holds only ifTrue or
				// ifFalse.
				result = new DFNumericColumn(data.Name);

				try
				{
					for ( int i=0; i<data.Count; i++ )
					{
									
						if ( function( ConvertToDouble(data[i] ) ) )
							result.Add(ifTrue);

						else
							result.Add(ifFalse);
					}
				}
				catch (FormatException e)
				{
					throw new NMathFormatConvertException 
						("If", DOUBLE, e);
				}

			}

			return result; 
		}


		/// <summary>
		/// This function computes conditionally on the elements using a logical  
		/// function. 
		/// </summary>
		/// <param name="data">The <see cref="IDFColumn"/> to be tested with
		/// the logical function.</param>
		/// <param name="function">The logical (anonymous) function of
		/// a <see cref="int"/> to test the elements.</param>
		/// <param name="ifTrue">The integer value to use if the element
		/// meets the condition.</param>
		/// <param name="ifFalse">The integer value to use if the element
		/// does not meet the condition.</param>
		/// <remarks>E.g. <c>If(v, i => i &gt; 10, 1000, -1000)</c> computes 1000, 
		/// if the corresponding element of array <c>v</c> is more than ten.
		/// Otherwise it computes -1000.
		/// </remarks>
		/// <returns>A <see cref="DFIntColumn"/> which is the resulted of applying the logical (anonymous)
		/// function with the values <c>ifTrue</c> and <c>ifFalse</c>.</returns>
		public static IDFColumn If( IDFColumn data, LogicalIntFunction function, int ifTrue, int ifFalse)
		{
			DFIntColumn result;
			if (data is DFIntColumn)
			{
				// Every position of the cloned int column is overwritten with ifTrue or ifFalse.
				result = (DFIntColumn)data.Clone();
				for ( int i=0; i<data.Count; i++ )
					if ( function( result[i]) )
						result[i] = ifTrue;
					else
						result[i] = ifFalse;
			}
			else
			{
				// A non-int column is converted per element for the test. A FormatException is
				// reported as an INTEGER conversion failure.
				result = new DFIntColumn(data.Name);

				try
				{
					for ( int i=0; i<data.Count; i++ )
					{
									
						if ( function( ConvertToInteger(data[i] ) ) )
							result.Add(ifTrue);

						else
							result.Add(ifFalse);
					}
				}
				catch (FormatException e)
				{
					throw new NMathFormatConvertException 
						("If", INTEGER, e);
				}

			}

			return result; 
		}


		/// <summary>
		/// This function computes conditionally on the elements using a logical  
		/// function. 
		/// </summary>
		/// <param name="data">The <see cref="IDFColumn"/> to be tested with
		/// the logical function.</param>
		/// <param name="function">The logical (anonymous) function of
		/// a <see cref="string"/> to test the elements.</param>
		/// <param name="ifTrue">The string contents to use if the element
		/// meets the condition.</param>
		/// <param name="ifFalse">The string coontents to use if the element
		/// does not meet the condition.</param>
		/// <remarks>E.g <c>If(v, s => s == "Beethoven", "Bach")</c> Returns
		/// "Bach" whenever a string element has contents equal to 
		/// "Beethoven."</remarks>
		/// <returns>A <see cref="DFStringColumn"/> which is the resulted of applying the logical (anonymous)
		/// function with the values <c>ifTrue</c> and <c>ifFalse</c>.</returns>
		public static IDFColumn If( IDFColumn data, LogicalStringFunction function, string ifTrue, string ifFalse)
		{
			// Every position is overwritten with ifTrue or ifFalse, so the original contents do
			// not survive in the result.
			DFStringColumn  result = new DFStringColumn(data.Name, data);

			for ( int i=0; i<data.Count; i++ )
				if ( function( result.ToString(i) ) )
					result[i] = ifTrue;
				else
					result[i] = ifFalse;


			return result; 
		}
		#endregion

		#region Conditional Sums
	
		/// <summary>
		/// This function computes elements in the vector for which
		/// the logical function is true and sums these elements.
		/// </summary>
		/// <param name="data">The <see cref="DoubleVector"/>to be tested with
		/// the logical function.</param>
		/// <param name="function">The logical (anonymous) function of
		/// double to test the elements.</param>
		/// <remarks>E.g. <c>SumIf(v, d =&gt; d &lt; 10)</c> sums
		/// the elements in the vector <c>v</c> that are less than ten.</remarks>
		/// <returns>The sum of elements in the vector for which
		/// the logical function is true.</returns>
		public static double SumIf( DoubleVector data, LogicalDoubleFunction function)
		{
			// An empty vector, or no element passing the test, gives 0.0.
			double sum = 0.0;
			for ( int i=0; i<data.Length; i++ )
				if ( function(data[i]) )
					sum += data[i];
			return sum;
		}

		/// <summary>
		/// This function computes the sum of elements in an array for which
		/// the logical function is true.
		/// </summary>
		/// <param name="data">The array to be tested with
		/// the logical function.</param>
		/// <param name="function">The logical (anonymous) function of
		/// double to test the elements.</param>
		/// <remarks>E.g. <c>SumIf(v, d =&gt; d &lt; 10)</c> sums
		/// the elements in the vector <c>v</c> that are less than ten.</remarks>
		/// <returns>The sum of elements in the vector for which
		/// the logical function is true.</returns>
		public static double SumIf( double[] data, LogicalDoubleFunction function)
		{
			double sum = 0.0;
			for ( int i=0; i<data.Length; i++ )
				if ( function(data[i]) )
					sum += data[i];
			return sum;
		}


		/// <summary>
		/// This function computes the sum of elements in an array for which
		/// the logical function is true.
		/// </summary>
		/// <param name="data">The array to be tested with
		/// the logical function.</param>
		/// <param name="function">The logical (anonymous) function of
		/// double to test the elements.</param>
		/// <remarks>E.g. <c>SumIf(v, d =&gt; d &lt; 10)</c> sums
		/// the elements in the array <c>v</c> that are less than ten.</remarks>
		/// <returns>The sum of elements in the array for which
		/// the logical function is true.</returns>
		public static int SumIf(int[] data, LogicalDoubleFunction function)
		{
			// Each int is widened to double for the predicate but added as an int, so the result
			// is an int total. Addition is unchecked by default in C#, so a large total wraps
			// instead of throwing.
			int sum = 0;
			for ( int i=0; i<data.Length; i++ )
				if ( function(data[i]) )
					sum += data[i];
			return sum;
		}

		/// <summary>
		/// This function computes the sum of elements in an array for which
		/// the logical function is true.
		/// </summary>
		/// <param name="data">The array to be tested with
		/// the logical function.</param>
		/// <param name="function">The logical (anonymous) function of
		/// double to test the elements.</param>
		/// <remarks>E.g. <c>SumIf(v, i =&gt; i &lt; 10)</c> sums
		/// the elements in the vector <c>v</c> that are less than ten.</remarks>
		/// <returns>The sum of elements in the array for which
		/// the logical function is true.</returns>
		public static int SumIf(int[] data, LogicalIntFunction function)
		{
			// The sum is kept in an int, so in an unchecked context a total past int.MaxValue
			// wraps around.
			int sum = 0;
			for ( int i=0; i<data.Length; i++ )
				if ( function(data[i]) )
					sum += data[i];
			return sum;
		}

		/// <summary>
		/// This function computes the sum of elements in an
		/// <see cref="IDFColumn"/> for which
		/// the logical function is true.
		/// </summary>
		/// <param name="data">The <see cref="IDFColumn"/> to be tested with
		/// the logical function.</param>
		/// <param name="function">The logical (anonymous) function of
		/// double to test the elements.</param>
		/// <remarks>E.g. <c>SumIf(v, d => d &lt; 10)</c> computes the sum
		/// of the elements in the array <c>v</c> that are less than ten.</remarks>
		/// <returns>The sum of elements in the <see cref="IDFColumn"/> for which
		/// the logical function is true.</returns>
		public static double SumIf(IDFColumn data, LogicalDoubleFunction function)
		{
			// Int column values are widened to double for both the test and the sum.
			double sum = 0.0;
			if (data is DFNumericColumn)
			{
				DFNumericColumn convertedData = (DFNumericColumn)data;
				for ( int i=0; i<convertedData.Count; i++ )
					if ( function(convertedData[i]) )
						sum += convertedData[i];
			}
			else if (data is DFIntColumn)
			{
				DFIntColumn convertedData = (DFIntColumn)data;
				for ( int i=0; i<convertedData.Count; i++ )
					if ( function(convertedData[i]) )
						sum += convertedData[i];
			}
			else
			{
				try
				{
					// Each element that passes the test is converted twice, once for the predicate
					// and once for the sum. ConvertToDouble must therefore return the same value
					// both times, or the total will differ from what was tested.
					for ( int i=0; i<data.Count; i++ )
						if ( function( ConvertToDouble(data[i]) ) )
							sum += ConvertToDouble( data[i] ); 
				}
				catch (FormatException e)
				{
					throw new NMathFormatConvertException 
						("SumIf", DOUBLE, e);
				}

			}

			return sum;
		}

		/// <summary>
		/// This function computes the sum of elements in an
		/// <see cref="IDFColumn"/> for which
		/// the logical function is true.
		/// </summary>
		/// <param name="data">The <see cref="IDFColumn"/> to be tested with
		/// the logical function.</param>
		/// <param name="function">The logical (anonymous) function of
		/// double to test the elements.</param>
		/// <remarks>E.g. <c>SumIf(v, d => d &lt; 10)</c> computes the sum
		/// of the elements in the array <c>v</c> that are less than ten.</remarks>
		/// <returns>The sum of elements in the <see cref="IDFColumn"/> for which
		/// the logical function is true.</returns>
		public static int SumIf(IDFColumn data, LogicalIntFunction function)
		{
			// Int column values are summed in an int.
			int sum = 0;
			if (data is DFIntColumn)
			{
				DFIntColumn convertedData = (DFIntColumn)data;
				for ( int i=0; i<convertedData.Count; i++ )
					if ( function(convertedData[i]) )
						sum += convertedData[i ];
			}
			else
			{
				try
				{
					int value;
					for ( int i=0; i<data.Count; i++ )
					{
						// Each element is converted once and reused for both the test and the sum,
						// so the predicate and the total always see the same int.
						value = ConvertToInteger(data[i]);
						if ( function( value ) )
							sum += value; 
					}
				}
				catch ( FormatException e )
				{
					throw new NMathFormatConvertException 
						("SumIf", INTEGER, e);
				}

			}

			return sum;
		}

		#endregion

		#region NaNsumIf

		/// <summary>
		/// This function computes the sum of non-NaN elements in the vector for which
		/// the logical function is true.
		/// </summary>
		/// <param name="data">The <see cref="DoubleVector"/>to be tested with
		/// the logical function.</param>
		/// <param name="function">The logical (anonymous) function of
		/// double to test the elements.</param>
		/// <remarks>E.g. <c>NaNSumIf(v, d => d &lt; 10)</c> computes the sum of
		/// the non-NaN elements in the vector <c>v</c> that are less than ten.</remarks>
		/// <returns>The sum of elements in the vector for which
		/// the logical function is true.</returns>
		public static double NaNSumIf( DoubleVector data, LogicalDoubleFunction function)
		{
			double sum = 0.0;
			for ( int i=0; i<data.Length; i++ )
				if ( !Double.IsNaN( data[i] ) && function(data[i]) )
					sum += data[i];
			return sum;
		}

		/// <summary>
		/// This function computes the sum of non-NaN elements in an array for which
		/// the logical function is true.
		/// </summary>
		/// <param name="data">The array to be tested with
		/// the logical function.</param>
		/// <param name="function">The logical (anonymous) function of
		/// double to test the elements.</param>
		/// <remarks>E.g. <c>NaNSumIf(v, d => d &lt; 10)</c> computes the sum of
		/// the non-NaN elements in the array <c>v</c> that are less than ten.</remarks>
		/// <returns>The sum of elements in the array for which
		/// the logical function is true.</returns>
		public static double NaNSumIf( double[] data, LogicalDoubleFunction function)
		{
			double sum = 0.0;
			for ( int i=0; i<data.Length; i++ )
				if ( !Double.IsNaN( data[i] ) && function(data[i]) )
					sum += data[i];
			return sum;
		}


		/// <summary>
		/// This function computes the sum of non- NaN elements in an
		/// <see cref="IDFColumn"/> for which
		/// the logical function is true.
		/// </summary>
		/// <param name="data">The <see cref="IDFColumn"/> to be tested with
		/// the logical function.</param>
		/// <param name="function">The logical (anonymous) function of
		/// double to test the elements.</param>
		/// <remarks>E.g. <c>NaNSumIf(v, d => d &lt; 10)</c> computes the sum
		/// of the non-NaN elements in the array <c>v</c> that are less than ten.</remarks>
		/// <returns>The sum of elements in the <see cref="IDFColumn"/> for which
		/// the logical function is true.</returns>
		public static double NaNSumIf(IDFColumn data, LogicalDoubleFunction function)
		{
			// Missing entries are excluded before the predicate, so they never enter the total.
			double sum = 0.0;
			if (data is DFNumericColumn)
			{
				DFNumericColumn convertedData = (DFNumericColumn)data;
				for ( int i=0; i<convertedData.Count; i++ )
					if ( !convertedData.IsMissing(i) &&
						function(convertedData[i]) )
						sum += convertedData[i];
			}
			else if (data is DFIntColumn)
			{
				DFIntColumn convertedData = (DFIntColumn)data;
				for ( int i=0; i<convertedData.Count; i++ )
					if ( !convertedData.IsMissing(i) &&
						function(convertedData[i]) )
						sum += convertedData[i ];
			}
			else
			{
				try
				{
					// Missing entries are skipped before conversion, so they are never passed to
					// ConvertToDouble and cannot raise a FormatException.
					double value;
					for ( int i=0; i<data.Count; i++ )
						if ( !data.IsMissing(i) )
						{
							value = ConvertToDouble(data[i]);
							if ( function( value ) )
								sum += value; 
						}
				}
				catch ( FormatException e )
				{
					throw new NMathFormatConvertException 
						("NaNSumIf", DOUBLE, e);
				}

			}

			return sum;
		}

		/// <summary>
		/// This function computes the sum of non-NaN elements in an
		/// <see cref="IDFColumn"/> for which
		/// the logical function is true.
		/// </summary>
		/// <param name="data">The <see cref="IDFColumn"/> to be tested with
		/// the logical function.</param>
		/// <param name="function">The logical (anonymous) function of
		/// int to test the elements.</param>
		/// <remarks>E.g. <c>NaNSumIf(v, i => i &lt; 10)</c> computes the sum
		/// of the non-NaN elements in the vector <c>v</c> that are less than ten.</remarks>
		/// <returns>The sum of elements in the <see cref="IDFColumn"/> for which
		/// the logical function is true.</returns>
		public static int NaNSumIf(IDFColumn data, LogicalIntFunction function)
		{
			// The int total wraps in an unchecked context if it exceeds the int range.
			int sum = 0;
			if (data is DFIntColumn)
			{
				DFIntColumn convertedData = (DFIntColumn)data;
				for ( int i=0; i<convertedData.Count; i++ )
					if ( !convertedData.IsMissing(i) && 
						function(convertedData[i]) )
						sum += convertedData[i ];
			}
			else
			{
				try
				{
					// Missing entries are skipped before ConvertToInteger is called, so they
					// cannot cause a conversion failure.
					int value;
					for ( int i=0; i<data.Count; i++ )
						if ( !data.IsMissing(i) )
						{
							value = ConvertToInteger(data[i]);
							if ( function( value ) )
								sum += value; 
						}
				}
				catch ( FormatException e )
				{
					throw new NMathFormatConvertException 
						("NaNSumIf", INTEGER, e);
				}

			}

			return sum;
		}
		#endregion

		#region Costumized Conditional Sums

		/// <summary>
		/// This function computes the sum of elements in <paramref name="sum"/>
		/// for which the corresponding elements in <paramref name="data"/>
		/// are true for <paramref name="function"/>.  
		/// </summary>
		/// <param name="data">The <see cref="DoubleVector"/> to be tested with
		/// the logical function.</param>
		/// <param name="function">The logical (anonymous) function of
		/// a <see cref="Double"/> to test the elements.</param>
		/// <param name="sum">The <see cref="DoubleVector"/> to be summed conditionally with 
		/// the logical (anonymous) function of the data.</param>
		/// <remarks>E.g. <c>SumIf(v, d => d &gt; 10, data= w)</c> is the sum of the
		/// elements of vector <c>w</c> for which the corresponding elements of <c>v</c>
		/// are more than ten.  Vectors <c>v</c> and <c>w</c> should have the same length.
		/// </remarks>		
		/// <returns>The sum of the elements of <paramref name="sum"/> for whose
		/// corresponding elements in <paramref name="data"/> are true with respect to
		/// the function.</returns>
		public static double SumIf(DoubleVector data, LogicalDoubleFunction function, DoubleVector sum) 
		{
			// The two vectors are paired by index, so a length mismatch throws before summing. For
			// example, data {1, 20} and sum {5, 7} with d > 10 give 7.
			if ( data.Length != sum.Length )
				throw new MismatchedSizeException(
					"Vectors must have the same size to apply SumIf function.");
			double result = 0.0;
			for ( int i = 0; i<data.Length; i++ )
				if ( function( data[i] ) )
					result += sum[i];

			return result;
		}


		/// <summary>
		/// This function computes the sum of elements in <paramref name="sum"/>
		/// for which the corresponding elements in <paramref name="data"/>
		/// are true for <paramref name="function"/>.  
		/// </summary>
		/// <param name="data">The array to be tested with
		/// the logical function.</param>
		/// <param name="function">The logical (anonymous) function of
		/// a <see cref="Double"/> to test the elements.</param>
		/// <param name="sum">The array to be summed conditionally with 
		/// the logical (anonymous) function of the data.</param>
		/// <remarks>E.g. <c>SumIf(v, d => d &gt; 10, data= w)</c> is the sum of the
		/// elements of vector <c>w</c> for which the corresponding elements of <c>v</c>
		/// are more than ten.  Vectors <c>v</c> and <c>w</c> should have the same length.
		/// </remarks>		
		/// <returns>The sum of the elements of <paramref name="sum"/> for whose
		/// corresponding elements in <paramref name="data"/> are true with respect to
		/// the function.</returns>
		public static double SumIf(double[] data, LogicalDoubleFunction function, double[] sum) 
		{
			// Elements are paired by index, so the lengths must match. The check runs before the
			// loop, so nothing is summed on a mismatch.
			if ( data.Length != sum.Length )
				throw new MismatchedSizeException(
					"Arrays must have the same length to apply SumIf function.");
			double result = 0.0;
			for ( int i = 0; i<data.Length; i++ )
				if ( function( data[i] ) )
					result += sum[i];

			return result;
		}

		/// <summary>
		/// This function computes the sum of elements in <paramref name="sum"/>
		/// for which the corresponding elements in <paramref name="data"/>
		/// are true for <paramref name="function"/>.  
		/// </summary>
		/// <param name="data">The array to be tested with
		/// the logical function.</param>
		/// <param name="function">The logical (anonymous) function of
		/// a <see cref="double"/> to test the elements.</param>
		/// <param name="sum">The array to be summed conditionally with 
		/// the logical (anonymous) function of the data.</param>
		/// <remarks>E.g. <c>SumIf(v, d => d &gt; 10, data= w)</c> is the sum of the
		/// elements of vector <c>w</c> for which the corresponding elements of <c>v</c>
		/// are more than ten.  Vectors <c>v</c> and <c>w</c> should have the same length.
		/// </remarks>		
		/// <returns>The sum of the elements of <paramref name="sum"/> for whose
		/// corresponding elements in <paramref name="data"/> are true with respect to
		/// the function.</returns>
		public static double SumIf(int[] data, LogicalDoubleFunction function, double[] sum) 
		{
			// The lengths must match so that sum[i] is always readable for every data index.
			if ( data.Length != sum.Length )
				throw new MismatchedSizeException(
					"Arrays must have the same length to apply SumIf function.");
			double result = 0.0;
			for ( int i = 0; i<data.Length; i++ )
				if ( function( data[i] ) )
					result += sum[i];

			return result;
		}


		/// <summary>
		/// This function computes the sum of elements in <paramref name="sum"/>
		/// for which the corresponding elements in <paramref name="data"/>
		/// are true for <paramref name="function"/>.  
		/// </summary>
		/// <param name="data">The array to be tested with
		/// the logical function.</param>
		/// <param name="function">The logical (anonymous) function of
		/// a <see cref="double"/> to test the elements.</param>
		/// <param name="sum">The array to be summed conditionally with 
		/// the logical (anonymous) function of the data.</param>
		/// <remarks>E.g. <c>SumIf(v, d => d &gt; 10, data= w)</c> is the sum of the
		/// elements of vector <c>w</c> for which the corresponding elements of <c>v</c>
		/// are more than ten.  Vectors <c>v</c> and <c>w</c> should have the same length.
		/// </remarks>		
		/// <returns>The sum of the elements of <paramref name="sum"/> for whose
		/// corresponding elements in <paramref name="data"/> are true with respect to
		/// the function.</returns>
		public static int SumIf(double[] data, LogicalDoubleFunction function, 
			int[] sum) 
		{
			// The lengths must match for the index pairing to hold.
			if ( data.Length != sum.Length )
				throw new MismatchedSizeException(
					"Arrays must have the same length to apply SumIf function.");
			// The int elements of sum are added in int arithmetic. Only the test reads data as
			// double.
			int result = 0;
			for ( int i = 0; i<data.Length; i++ )
				if ( function( data[i] ) )
					result += sum[i];

			return result;
		}

		/// <summary>
		/// This function computes the sum of elements in <paramref name="sum"/>
		/// for which the corresponding elements in <paramref name="data"/>
		/// are true for <paramref name="function"/>.  
		/// </summary>
		/// <param name="data">The array to be tested with
		/// the logical function.</param>
		/// <param name="function">The logical (anonymous) function of
		/// a <see cref="double"/> to test the elements.</param>
		/// <param name="sum">The array to be summed conditionally with 
		/// the logical (anonymous) function of the data.</param>
		/// <remarks>E.g. <c>SumIf(v, d => d &gt; 10, data= w)</c> is the sum of the
		/// elements of vector <c>w</c> for which the corresponding elements of <c>v</c>
		/// are more than ten.  Vectors <c>v</c> and <c>w</c> should have the same length.
		/// </remarks>		
		/// <returns>The sum of the elements of <paramref name="sum"/> for whose
		/// corresponding elements in <paramref name="data"/> are true with respect to
		/// the function.</returns>
		public static int SumIf(int[] data, LogicalDoubleFunction function, 
			int[] sum) 
		{
			// The lengths must match for the index pairing to hold.
			if ( data.Length != sum.Length )
				throw new MismatchedSizeException(
					"Arrays must have the same length to apply SumIf function.");
			// The int data values are widened to double only for the predicate. The total of the
			// int sum array stays in an int.
			int result = 0;
			for ( int i = 0; i<data.Length; i++ )
				if ( function( data[i] ) )
					result += sum[i];

			return result;
		}

		/// <summary>
		/// This function computes the sum of elements in <paramref name="sum"/>
		/// for which the corresponding elements in <paramref name="data"/>
		/// are true for <paramref name="function"/>.  
		/// </summary>
		/// <param name="data">The array to be tested with
		/// the logical function.</param>
		/// <param name="function">The logical (anonymous) function of
		/// a <see cref="int"/> to test the elements.</param>
		/// <param name="sum">The array to be summed conditionally with 
		/// the logical (anonymous) function of the data.</param>
		/// <remarks>E.g. <c>SumIf(v, d => d &gt; 10, data= w)</c> is the sum of the
		/// elements of vector <c>w</c> for which the corresponding elements of <c>v</c>
		/// are more than ten.  Vectors <c>v</c> and <c>w</c> should have the same length.
		/// </remarks>		
		/// <returns>The sum of the elements of <paramref name="sum"/> for whose
		/// corresponding elements in <paramref name="data"/> are true with respect to
		/// the function.</returns>
		public static int SumIf(int[] data, LogicalIntFunction function, 
			int[] sum) 
		{
			// The lengths must match for the index pairing to hold.
			if ( data.Length != sum.Length )
				throw new MismatchedSizeException(
					"Arrays must have the same length to apply SumIf function.");
			int result = 0;
			for ( int i = 0; i<data.Length; i++ )
				if ( function( data[i] ) )
					result += sum[i];

			return result;
		}

		/// <summary>
		/// This function computes the sum of elements in <paramref name="sum"/>
		/// for which the corresponding elements in <paramref name="data"/>
		/// are true for <paramref name="function"/>.  
		/// </summary>
		/// <param name="data">The array to be tested with
		/// the logical function.</param>
		/// <param name="function">The logical (anonymous) function of
		/// a <see cref="int"/> to test the elements.</param>
		/// <param name="sum">The array to be summed conditionally with 
		/// the logical (anonymous) function of the data.</param>
		/// <remarks>E.g. <c>SumIf(v, d => d &gt; 10, data= w)</c> is the sum of the
		/// elements of vector <c>w</c> for which the corresponding elements of <c>v</c>
		/// are more than ten.  Vectors <c>v</c> and <c>w</c> should have the same length.
		/// </remarks>		
		/// <returns>The sum of the elements of <paramref name="sum"/> for whose
		/// corresponding elements in <paramref name="data"/> are true with respect to
		/// the function.</returns>
		public static double SumIf(int[] data, LogicalIntFunction function, 
			double[] sum) 
		{
			// The lengths must match for the index pairing to hold.
			if ( data.Length != sum.Length )
				throw new MismatchedSizeException(
					"Arrays must have the same length to apply SumIf function.");
			double result = 0.0;
			for ( int i = 0; i<data.Length; i++ )
				if ( function( data[i] ) )
					result += sum[i];

			return result;
		}

		/// <summary>
		/// This function computes the sum of elements in <paramref name="sum"/>
		/// for which the corresponding elements in <paramref name="data"/>
		/// are true for <paramref name="function"/>.  
		/// </summary>
		/// <param name="data">The <see cref="IDFColumn"/> to be tested with
		/// the logical function.</param>
		/// <param name="function">The logical (anonymous) function of
		/// a <see cref="double"/> to test the elements.</param>
		/// <param name="sum">The <see cref="IDFColumn"/> to be summed conditionally with 
		/// the logical (anonymous) function of the data.</param>
		/// <remarks>E.g. <c>SumIf(v, d => d &gt; 10, data= w)</c> is the sum of the
		/// elements of vector <c>w</c> for which the corresponding elements of <c>v</c>
		/// are more than ten.  Columns <c>v</c> and <c>w</c> should have the same length.
		/// </remarks>		
		/// <returns>The sum of the elements of <paramref name="sum"/> for whose
		/// corresponding elements in <paramref name="data"/> are true with respect to
		/// the function.</returns>
		public static double SumIf(IDFColumn data, LogicalDoubleFunction function, 
			IDFColumn sum) 
		{
			// The sizes are checked before any element is read, so a mismatch throws without
			// calling the predicate at all.
			if ( data.Count != sum.Count)
				throw new MismatchedSizeException(
					"Columns must have the same length to apply SumIf function.");
			double result = 0.0;
			// Typed columns are read directly without parsing. Only a sum column of some other
			// type goes through ConvertToDouble.
			if (data is DFNumericColumn)
			{
				DFNumericColumn convertedData = (DFNumericColumn)data;

				if ( sum is DFNumericColumn )
				{
					DFNumericColumn convertedSum = (DFNumericColumn)sum;
					for ( int i = 0; i<convertedData.Count; i++ )
						if ( function( convertedData[i] ) )
							result += convertedSum[i];
				}
				else if ( sum is DFIntColumn)
				{
					DFIntColumn convertedSum = (DFIntColumn)sum;
					for ( int i = 0; i<convertedData.Count; i++ )
						if ( function( convertedData[i] ) )
							result += convertedSum[i];
				}
				else
				{
					try
					{
						for ( int i = 0; i<convertedData.Count; i++ )
							if ( function( convertedData[i] ) )
								result += ConvertToDouble(sum[i]);
					}
					catch (FormatException e)
					{
						throw new NMathFormatConvertException 
							("SumIf", DOUBLE, e);
					}

				}
			}
			else if (data is DFIntColumn)
			{
				// An int data column is widened to double for the predicate, and sum is handled
				// the same way as in the numeric branch.
				DFIntColumn convertedData = (DFIntColumn)data;
				if ( sum is DFNumericColumn )
				{
					DFNumericColumn convertedSum = (DFNumericColumn)sum;
					for ( int i = 0; i<convertedData.Count; i++ )
						if ( function( convertedData[i] ) )
							result += convertedSum[i];
				}
				else if ( sum is DFIntColumn)
				{
					DFIntColumn convertedSum = (DFIntColumn)sum;
					for ( int i = 0; i<convertedData.Count; i++ )
						if ( function( convertedData[i] ) )
							result += convertedSum[i];
				}
				else
				{
					try
					{
						for ( int i = 0; i<convertedData.Count; i++ )
							if ( function( convertedData[i] ) )
								result += ConvertToDouble(sum[i]);
					}
					catch (FormatException e)
					{
						throw new NMathFormatConvertException 
							("SumIf", DOUBLE, e);
					}

				}
			}
			else // convert them all!
			{
				// Neither column has a native numeric type here, so each data element goes through
				// ConvertToDouble. Any FormatException, from either column, is reported as a
				// DOUBLE conversion failure.
				try
				{
					if ( sum is DFNumericColumn )
					{
						DFNumericColumn convertedSum = (DFNumericColumn)sum;
						// The loop bound is the sum column's Count, which equals data.Count
						// because of the size check at the start.
						for ( int i = 0; i<convertedSum.Count; i++ )
							if ( function( ConvertToDouble(data[i]) ) )
								result += convertedSum[i];
					}
					else if ( sum is DFIntColumn)
					{
						DFIntColumn convertedSum = (DFIntColumn)sum;
						for ( int i = 0; i<convertedSum.Count; i++ )
							if ( function( ConvertToDouble(data[i])) )
								result += convertedSum[i];
					}
					else
					{
						for ( int i = 0; i<data.Count; i++ )
							if ( function( ConvertToDouble(data[i])) )
								result += ConvertToDouble(sum[i]);
					}
				}
				catch (FormatException e)
				{
					throw new NMathFormatConvertException 
						("SumIf", DOUBLE, e);
				}

			}
			return result;
		}


		/// <summary>
		/// This function computes the sum of elements in <paramref name="sum"/>
		/// for which the corresponding elements in <paramref name="data"/>
		/// are true for <paramref name="function"/>.  
		/// </summary>
		/// <param name="data">The <see cref="IDFColumn"/> to be tested with
		/// the logical function.</param>
		/// <param name="function">The logical (anonymous) function of
		/// a <see cref="System.Int32"/> to test the elements.</param>
		/// <param name="sum">The <see cref="IDFColumn"/> to be summed conditionally with 
		/// the logical (anonymous) function of the data.</param>
		/// <remarks>E.g. <c>SumIf(v, d => d &gt; 10, data= w)</c> is the sum of the
		/// elements of vector <c>w</c> for which the corresponding elements of <c>v</c>
		/// are more than ten.  Columns <c>v</c> and <c>w</c> should have the same length.
		/// </remarks>		
		/// <returns>The sum of the elements of <paramref name="sum"/> for whose
		/// corresponding elements in <paramref name="data"/> are true with respect to
		/// the function.</returns>
		public static double SumIf(IDFColumn data, LogicalIntFunction function, 
			IDFColumn sum) 
		{
			// The sizes are checked first, so every branch below may index sum with the data loop
			// index.
			if ( data.Count != sum.Count)
				throw new MismatchedSizeException(
					"Columns must have the same length to apply SumIf function.");
			double result = 0.0;
			// Declared outside the loops so that the three convert-all branches share one slot for
			// the converted data value.
			int convertedValue;
			if (data is DFIntColumn)
			{
				DFIntColumn convertedData = (DFIntColumn)data;

				if ( sum is DFNumericColumn )
				{
					DFNumericColumn convertedSum = (DFNumericColumn)sum;
					for ( int i = 0; i<convertedData.Count; i++ )
						if ( function( convertedData[i] ) )
							result += convertedSum[i];
				}
				else if ( sum is DFIntColumn)
				{
					DFIntColumn convertedSum = (DFIntColumn)sum;
					for ( int i = 0; i<convertedData.Count; i++ )
						if ( function( convertedData[i] ) )
							result += convertedSum[i];
				}
				else
				{
					try
					{
						for ( int i = 0; i<convertedData.Count; i++ )
							if ( function( convertedData[i] ) )
								result += ConvertToDouble(sum[i]);
					}
					catch (FormatException e)
					{
						throw new NMathFormatConvertException 
							("SumIf", DOUBLE, e);
					}

				}
			}
			else // convert them all!
			{
				// Data elements are converted to int one at a time inside the loop, so a column
				// that fails part way throws before any total is returned.
				try
				{
					if ( sum is DFNumericColumn )
					{
						DFNumericColumn convertedSum = (DFNumericColumn)sum;
						for ( int i = 0; i<convertedSum.Count; i++ )
						{

							try
							{
								// This inner catch reports a failure to convert a data element as
								// INTEGER. A failure to convert a sum element in the last branch
								// reaches the outer catch instead and is reported as DOUBLE.
								convertedValue = ConvertToInteger(data[i]);
							}
							catch (FormatException e)
							{
								throw new NMathFormatConvertException 
									("SumIf", INTEGER, e);
							}

							if ( function( convertedValue ) )
								result += convertedSum[i];
						}
					}
					else if ( sum is DFIntColumn)
					{
						DFIntColumn convertedSum = (DFIntColumn)sum;
						for ( int i = 0; i<convertedSum.Count; i++ )
						{
							try
							{
								convertedValue = ConvertToInteger(data[i]);
							}
							catch (FormatException e)
							{
								throw new NMathFormatConvertException 
									("SumIf", INTEGER, e);
							}

							if ( function( convertedValue) )
								result += convertedSum[i];
						}
					}
					else
					{
						for ( int i = 0; i<data.Count; i++ )
						{
							try
							{
								convertedValue = ConvertToInteger(data[i]);
							}
							catch (FormatException e)
							{
								throw new NMathFormatConvertException 
									("SumIf", INTEGER, e);
							}

							if ( function( convertedValue ) )
								result += ConvertToDouble(sum[i]);
						}
					}
				}
				catch (FormatException e)
				{
					throw new NMathFormatConvertException 
						("SumIf", DOUBLE, e);
				}

			}
			return result;
		}
		#endregion

		#endregion
	}
}
