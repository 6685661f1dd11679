/*
 * Helpers shared by the statistics functions. CopyOnlyReal copies a matrix or vector and rejects
 * any NaN or infinite entry. Two thin wrappers over Convert turn boxed values into int or double.
 * The rest is class-wide constants, a format-conversion exception, and delegate types for
 * caller-supplied tests and reducers over doubles, strings, ints and IDFColumn data.
 */
using System;
using CenterSpace.NMath.Core;
namespace CenterSpace.NMath.Stats
{
    /// <summary>
    /// Delegates for user-defined statistics function available.
    /// </summary>
    public partial class StatsFunctions : NMathFunctions
    {
        // Copy input DataVector matrix, throwing exception if any data is measured by 
        // double.NaN or double.PositiveInfinity or double.NegativeInfinity. NMath 
        // classes contain only double data, representing missing values by double.NaN.
        // A double.PositiveinfInity or double.NegativeInfinity value is generally the 
        // result of a programming error.
        internal static DoubleMatrix CopyOnlyReal(DoubleMatrix A)
        {
            // The result is allocated at full size before scanning. The first non-finite entry
            // throws with its row and column, so a caller never receives a partly filled copy. An
            // input with zero rows or columns simply yields an empty matrix of the same shape.
            DoubleMatrix result = new DoubleMatrix(A.Rows, A.Cols);

            for (int i = 0; i < A.Rows; i++)
            {
                for (int j = 0; j < A.Cols; j++)
                {
                    double val = A[i, j];
                    // NaN is tested before infinity so the message can tell the missing-value
                    // marker apart from an infinite value. Double.IsInfinity is true for both
                    // positive and negative infinity.
                    if (Double.IsNaN(val))
                    {
                        String error = String.Format("NaN value not allowed in matrix at row {0}, col {1}.", i, j);
                        throw new InvalidArgumentException(error);
                    }
                    else if (Double.IsInfinity(val))
                    {
                        String error = String.Format("Infinity value not allowed in matrix at row {0}, col {1}.", i, j);
                        throw new InvalidArgumentException(error);
                    }
                    result[i, j] = val;
                }
            }
            return result;
        }

        // Copy input DataVector, throwing exception if any data is measured by 
        // double.NaN or double.PositiveInfinity or double.NegativeInfinity. NMath classes
        // contain only double data, representing missing values by double.NaN.
        // A double.PositiveinfInity or double.NegativeInfinity value is generally the 
        // result of a programming error.  
        internal static DoubleVector CopyOnlyReal(DoubleVector v)
        {
            // Same rule as the matrix overload: entries are copied in index order, and the first
            // NaN or infinity throws with its index. A zero-length vector returns a zero-length
            // copy.
            DoubleVector result = new DoubleVector(v.Length);

            for (int i = 0; i < v.Length; i++)
            {
                double val = v[i];
                if (Double.IsNaN(val))
                {
                    string error = String.Format("NaN value not allowed in vector at index {0}.",i);
                    throw new InvalidArgumentException(error);
                }
                else if (Double.IsInfinity(val))
                {
                    string error = 
                        String.Format("Infinity value not allowed in vector at index {0}.", i);
                    throw new InvalidArgumentException(error);
                }
                result[i] = val;
            }
            return result;
        }

        /// <summary>
        /// Convert.ToInt32 rounds a double to the nearest integer, with ties going to the even one,
        /// so 2.5 gives 2 and 3.5 gives 4. A string is parsed, and bad text raises FormatException.
        /// Out-of-range values raise OverflowException.
        /// </summary>
        internal static int ConvertToInteger(object obj)
        {
            return Convert.ToInt32(obj);
        }

        internal static double ConvertToDouble(object obj)
        {
            return Convert.ToDouble(obj);
        }

        private static Type DOUBLE = typeof(double);
        private static Type INTEGER = typeof(int);

        // Constants

        private static readonly double MACHINE_EPSILON = 1.0e-12;
        /// <summary>
        /// Computed once at type initialisation, this is about 0.6931.
        /// </summary>
        private static readonly double LOG_OF_TWO = Math.Log(2.0);

        // List of coefficients that are used in calculating the value of
        // Log(Gamma()).
        static readonly double[] gammaLogCof = { 
                                                   76.18009172947146,
                                                   -86.50532032941678,
                                                   24.01409824083091,
                                                   -1.231739572450155,
                                                   0.001208650973866179,
                                                   -0.000005395239384953 };

        // List of factorial values
        private static readonly double[] factorialLookup =                                                  
                                                 { 1.0,
                                                   1.0,
                                                   2.0,
                                                   6.0,
                                                   24.0,
                                                   120.0,
                                                   720.0,
                                                   5040.0,
                                                   40320.0,
                                                   362880.0,
                                                   3628800.0,
                                                   39916800.0,
                                                   479001600.0,
                                                   6227020800.0,
                                                   87178291200.0,
                                                   1307674368000.0,
                                                   20922789888000.0,
                                                   355687428096000.0,
                                                   6402373705728000.0,
                                                   121645100408832000.0,
                                                   2432902008176640000.0,
                                                   51090942171709440000.0,
                                                   1.1240007277776077E+21,
                                                   2.585201673888498E+22 };

        #region Exceptions

        /// <summary>
        /// Carries the failing method's name, the target type and the original FormatException. The
        /// message is built from the type and the method name, and the FormatException becomes the
        /// InnerException.
        /// </summary>
        internal class NMathFormatConvertException : InvalidArgumentException
        {
            private string method;
            private Type type;
            private FormatException exception;

            internal NMathFormatConvertException(string method, Type type, FormatException exception)
                : base(
                   "Could not convert column data to " + type.ToString() + " in " + method, exception)
            {
                this.method = method;
                this.type = type;
                this.exception = exception;
            }

            /// <summary>
            /// Re-wraps an existing conversion error under a new method name. It keeps the earlier
            /// type and FormatException, so the new message names the outer method. The
            /// InnerException is still the FormatException, not the exception passed in.
            /// </summary>
            internal NMathFormatConvertException(String method, NMathFormatConvertException exception)
                : this(method, exception.type, exception.exception)
            {

            }
        }

        #endregion

        #region Delegates

        /// <summary>
        /// A predicate on a single double, for callers that supply their own test such as a filter
        /// condition.
        /// </summary>
        public delegate bool LogicalDoubleFunction(double d);

        /// <summary>
        /// The IDFColumn delegates below all take one column and differ only in result type:
        /// string, double, bool, object, int or DateTime. This lets one column-reducing operation
        /// be written once per result type.
        /// </summary>
        public delegate string StringIDFColumnFunction(IDFColumn data);

        public delegate double DoubleIDFColumnFunction(IDFColumn data);

        public delegate bool LogicalIDFColumnFunction(IDFColumn data);

        public delegate object GenericIDFColumnFunction(IDFColumn data);

        public delegate int IntIDFColumnFunction(IDFColumn data);

        public delegate DateTime DateTimeIDFColumnFunction(IDFColumn data);

        /// <summary>
        /// String and int predicates, matching LogicalDoubleFunction for those element types.
        /// </summary>
        public delegate bool LogicalStringFunction(string s);

        public delegate bool LogicalIntFunction(int i);

        #endregion
    }
}
