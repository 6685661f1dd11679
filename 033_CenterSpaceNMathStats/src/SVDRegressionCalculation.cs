using System;
using System.Runtime.Serialization;
using CenterSpace.NMath.Core;

namespace CenterSpace.NMath.Stats
{
	/// <summary>
	/// SVD Decomposition solution to regression.
	/// </summary>
	[Serializable]
    public class SVDRegressionCalculation : IRegressionCalculation, ISerializable, ICloneable 
	{
        private SVDecomp decomp_;
        /// <summary>
        /// Starts empty so Clone and GetObjectData have a solution vector before any Solve.
        /// </summary>
        private DoubleVector soln_ = new DoubleVector(0);
        private double tolerance_ = 0.0;

        #region Constructors

		public SVDRegressionCalculation() 
		{ 
			decomp_ = new SVDecomp(); 
		}

		public SVDRegressionCalculation(DoubleMatrix A) 
		{ 
			// The tolerance is zero here, so no truncation is applied.
			Factor(A, tolerance_); 
		}

		public SVDRegressionCalculation(DoubleMatrix A, double tolerance) 
		{ 
			tolerance_ = tolerance; 
			Factor(A, tolerance); 
		}

        #endregion

        #region Serialization
        private const string SolutionName = "Solution";
        private const string SVDecompName = "SVDecomp";
        private const string ToleranceName = "Tolerance";

        public SVDRegressionCalculation(SerializationInfo si, StreamingContext ctx)
        {
            soln_ = (DoubleVector)si.GetValue(SolutionName, typeof(DoubleVector));
            // Data saved without a tolerance reads Tolerance as zero.
            foreach (SerializationEntry entry in si)
                if (entry.Name == ToleranceName) tolerance_ = Convert.ToDouble(entry.Value);
            decomp_ = (SVDecomp)si.GetValue(SVDecompName, typeof(SVDecomp));
        }
        #endregion

		public int Rows { get { return decomp_.Rows; } }
		public int Cols { get { return decomp_.Cols; } }

		/// <summary>
		/// Rank of decomposed matrix
		/// </summary>
		public bool RankAvailable { get { return true; } }
		public int Rank { get { return decomp_.Rank; } }

	    public bool XTXInvAvailable { get { return true; } }

		/// <summary>
		/// (X^T X)^(-1)
		/// Note : X^(-1) = V D^(-1) U^T because X = U D V^T
		/// So (X^T X)^(-1) = (X^(-1))^T (X^(-1)) = V D^(-T) U^T U D^(-1) V^T s
		/// = V D^(-T) D^(-1) V^T  U^T U = V D^(-2) V^T
		/// </summary>
		public DoubleMatrix XTXInv
		{
			get
			{
				// Cloned so the scaling below leaves the stored factors intact.
				DoubleMatrix temp = (DoubleMatrix)decomp_.RightVectors.Clone();
				for( int j = 0; j < temp.Cols; j++ )
				{
					double inv = decomp_.SingularValue(j);
					for ( int i = 0; i < temp.Rows; i++ )
					{
						// Divides column j of V by the square of singular value j, building V D^-2
						// V^T; a zero singular value gives infinity.
						temp[i, j] *= (1 / (inv*inv)) ;
					}
				}
				return NMathFunctions.Product(temp, decomp_.RightVectors.Transpose());
			}
		}

		/// <value>Is BadMatrixException thrown?</value>
		public bool IsGood 
		{ 
			get 
			{
				// More columns than rows or lost rank makes the matrix unusable for least squares.
				if ((Rows < Cols) || (Rank < Cols)) return false; else return true;
			} 
		}

		public double Tolerance 
		{
			get { return tolerance_; }
			set 
			{ 
				tolerance_ = value;
				// Truncation is applied to the current decomposition at once, not only at the next
				// Factor.
				decomp_.Truncate(tolerance_);
			}
		}

		/// <value>True if the underlying NMath SVD decomposition function failed to converge.
		/// </value>
		public bool Fail 
		{ 
			get 
			{ 
				return decomp_.Fail;
			} 
		}

		/// <summary>
		/// Factor the matrix A (Decompose SVD)
		/// </summary>
		public void Factor(DoubleMatrix A, double tolerance)
		{
			decomp_ = new SVDecomp(A);
			// A tolerance of zero or less keeps all singular values and leaves the stored
			// tolerance unchanged.
			if( tolerance > 0 )
			{
				tolerance_ = tolerance;
				decomp_.Truncate(tolerance);
			}
		}

		/// <summary>
		/// Factor the matrix A (Decompose SVD)
		/// </summary>
		public void Factor(DoubleMatrix A) { Factor(A, tolerance_); }
		
		/// <summary>
		/// Solve the linear system Ax = b
		/// </summary>
		public DoubleVector Solve( DoubleVector b ) 
		{ 
			// check for mismatched b
			if( b.Length != Rows )
				throw new MismatchedSizeException("Solve SVD Least Squares.", 
                    Rows, Cols, b.Length);

			// check for bad matrix X
			if ( Rank < Cols ) 
				throw new SingularMatrixException("Solve SVD Least squares: Matrix does not have full rank.");

			// Solve equation
			DoubleVector temp = NMathFunctions.Product(decomp_.LeftVectors.Transpose(), b);
			// x = V (U^T b ./ s); full rank was checked above, so no singular value here is zero.
			soln_ = NMathFunctions.Product(decomp_.RightVectors, ( temp/decomp_.SingularValues )) ;
			// return solution
			return soln_;
		}

		public DoubleVector CalculateParameters(DoubleMatrix regressionMatrix, 
            DoubleVector observations)
		{
			Factor(regressionMatrix, tolerance_);
			// Factor is redone from the given matrix on every call, so earlier factors are
			// replaced.
			if (Fail || !IsGood) throw new SingularMatrixException(
                "Solve SVD Least squares: Matrix does not have full rank.");
			return Solve(observations);
		}

		public Object Clone()
		{
			SVDRegressionCalculation result = new SVDRegressionCalculation();
			result.decomp_ = (SVDecomp)decomp_.Clone();
			result.tolerance_ = tolerance_;
			if( soln_.Length > 0)
				result.soln_ = (DoubleVector)soln_.Clone();
			else
				result.soln_ = new DoubleVector(0);
			return result;
		}

        public void GetObjectData(SerializationInfo si, StreamingContext ctx)
        {
            si.AddValue(SVDecompName, decomp_, decomp_.GetType());
            si.AddValue(ToleranceName, tolerance_);
            if (soln_ == null)
                soln_ = new DoubleVector(0);
            si.AddValue(SolutionName, soln_, soln_.GetType());
        }
    }
}
