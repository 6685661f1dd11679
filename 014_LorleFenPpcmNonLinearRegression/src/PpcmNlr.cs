/*
 * Fits a model with one to six parameters to x,y data by Levenberg–Marquardt least squares, taking
 * each model value and its parameter derivatives from an outside evaluator. Execute seeds the
 * parameters and calls mrqmin once with a negative lambda to set up. It then calls mrqmin
 * repeatedly until the stall counter reaches IterationLimit, and once more with lambda zero to
 * produce the covariance. mrqmin builds damped normal equations from the curvature matrix and
 * gradient that mrqcof accumulates, solves them with gaussj, and keeps a trial step only if
 * chi-square drops. The best chi-square and gradient persist between calls in glochisq and glbeta.
 */
using System;
using System.Text;

namespace LorleFen.Ppcm.NonLinearRegression
{
	/// <summary>
	/// Exceptions raised inside Execute's fitting loop reach the caller as this type or a subclass;
	/// both constructors put a fixed header in front of the message.
	/// </summary>
	public class ENlrException : ApplicationException
	{
		public ENlrException(Exception innerException) : 
			base("An exception occurred during NLR.Execute()\n" + innerException.Message, innerException) {}

		public ENlrException(string message) : base("An exception occurred during NLR.Execute()\n" + message) {}
	}

	/// <summary>
	/// Thrown by gaussj when it finds no usable pivot or the chosen pivot is exactly zero, and at
	/// random when GenerateSingularMatrixErrors is set.
	/// </summary>
	public class SingularMatrixException : ENlrException 
	{
		public SingularMatrixException(string message) : base(message) {}//constructor
	}

	internal class PpcmNlr
	{
		const double BigDouble = 1E300;
		const double SmallDouble = 1E-300;

		const double BigDouble2 = 1E25;
		const double SmallDouble2 = 1E-25;

		/// <summary>
		/// Lowest chi-square accepted so far; mrqmin compares each trial against it and restores
		/// chisq from it when a step is rejected.
		/// </summary>
		double glochisq;
		double[] glatry;
		double[] glbeta;
		/// <summary>
		/// Damping factor: a negative value asks mrqmin to initialise, zero asks for the final
		/// covariance pass, otherwise it is multiplied by 0.1 after an accepted step and by 10
		/// after a rejected one.
		/// </summary>
		double alamda;
		double chisq;
		double ochisq;
		/// <summary>
		/// Stall counter: Execute raises it when chi-square did not rise and changed by less than
		/// 0.1, and resets it only when chi-square rises.
		/// </summary>
		int itst;
		int iteration;
		int mfit;

		double[] x;
		double[] y;
		double[] sig;
		/// <summary>
		/// Maps fit slot j to a parameter index in a; Execute sets it to the identity, so every
		/// parameter is fitted.
		/// </summary>
		int[] lista;
		double[] a;
		double[] gues;
		double[,] covar;
		double[,] alpha;

		int parameterCount;

		IPpcmNlrEquationEvaluator equationEvaluator;

		/// <summary>
		/// Ends the loop once itst reaches it, so it bounds stalled steps rather than total
		/// iterations.
		/// </summary>
		public int IterationLimit;
		bool executeFailed;
		internal bool GenerateSingularMatrixErrors;

		#region Public Properties ==================================================

		public int ParameterCount
		{
			get {return parameterCount;}
			// Reallocating every per-parameter array discards earlier parameters and covariance,
			// so set this before Execute; a count never set stays 0 and Execute rejects it.
			set
			{
				if (value < 1 || value > 6)
					throw new System.ArgumentOutOfRangeException("ParameterCount", value, "Valid property range is 1 - 6");

				parameterCount = value;

				glatry = new double[parameterCount];
				glbeta = new double[parameterCount];
				a = new double[parameterCount];
				gues = new double[parameterCount];
				lista = new int[parameterCount];
				covar = new double[parameterCount,parameterCount];
				alpha = new double[parameterCount,parameterCount];
			}
		}
		
		public double[] Parameters
		{
			get{ return a; }
		}

		public int Iterations
		{
			get{return iteration;}
		}
        #endregion

        public PpcmNlr(IPpcmNlrEquationEvaluator equationEvaluator)
        {
			if (equationEvaluator == null)
				throw new System.ArgumentNullException("The INLREquationEvaluator must be assigned.");

			EquationEvaluator = equationEvaluator;
			IterationLimit = 1000;
        }

		#region MAIN ALG. PROCEDURES
		/// <summary>
		/// Spreads the fitted block of covar into the full ma×ma matrix. It clears the lower
		/// triangle, copies fitted entries to their lista positions, moves the diagonal through row
		/// 0, then mirrors lower into upper.
		/// </summary>
		void covsrt(ref double[,] covar, int ncvm, int ma, int[] lista, int mfit)
		{
			int i,j;

			for (i = 0; i < (ma-1); i++)
			{
				for (j = i; j < ma; j++) covar[j,i] = 0.0;
			}

			for (i = 0; i < (mfit-1); i++)
			{
				for (j = i; j < mfit; j++)
				{
					if (lista[j] > lista[i])
						covar[lista[j],lista[i]] = covar[i,j];
					else
						covar[lista[i],lista[j]] = covar[i,j];
				}
			}

			double swap = covar[0,0];
			for (int j1 = 0; j1 < ma; j1++)
			{
				covar[0,j1] = covar[j1,j1];
				covar[j1,j1] = 0.0;
			}

			covar[lista[0],lista[0]] = swap;

			for (int j1 = 1; j1 < mfit; j1++) 
				covar[lista[j1],lista[j1]] = covar[0,j1];

			for (int j1 = 1; j1 < ma; j1++)
				for (int j2 = 0; j2 < j1 - 1; j2++) covar[j2,j1] = covar[j1,j2];
		}//end of covsrt()

		/// <summary>
		/// The evaluator must set y and fill dyda with one partial derivative per parameter,
		/// indexed as in a.
		/// </summary>
		private void funcs(double x, double[] a, out double y, ref double[] dyda, int na)
		{
			equationEvaluator.CalculatePoint(x, a, out y, ref dyda);
		}

		/// <summary>
		/// Gauss–Jordan elimination with full pivoting: inverts the n×n block of a in place and
		/// replaces b with the solution. ipiv counts how often each column has served as pivot.
		/// </summary>
		private void gaussj(ref double[,] a, int n, int np, ref double[,] b, int m, int mp)
		{
			double big,dum,pivinv;
			int icol = 0,irow = 0;
			int i,j,k,l,ll;
			int[] indxc = new int[np];
			int[] indxr = new int[np];
			int[] ipiv = new int[np];

			icol = 666;
			irow = 666;

			// The random generator exists only when the flag is set; each check then throws with a
			// 1 in 20 chance, since Next(20) returns 0 to 19.
			Random rnd = null;
			if (GenerateSingularMatrixErrors)
				rnd = new Random();

			for (i = 0; i < n; i++) //important
				ipiv[i] = 0;

			for (i = 0; i < n; i++)
			{
				big = 0.0;

				for (j = 0; j < n; j++)
				{
					if (ipiv[j] != 1)
					{

						
						for (k = 0; k < n; k++)
						{
							if (ipiv[k] == 0)
							{
								// Because big starts at 0 and the test is >=, a zero element can
								// still be chosen; an all-zero remainder then yields a zero pivot
								// that the check below rejects.
								if (Math.Abs(a[j,k]) >= big)
								{
									big = Math.Abs(a[j,k]);
									irow = j;
									icol = k;
								}
							}
							else if (ipiv[k] > 1 || GenerateSingularMatrixErrors && rnd.Next(20) == 1)
							{
								throw new SingularMatrixException("pause 1 in GAUSSJ - singular matrix");
							}
						}
					}
				}
				++(ipiv[icol]);

				// The row swap moves the pivot onto the diagonal; b gets the same swap to stay
				// consistent.
				if (irow != icol)
				{
					for (l = 0; l < n; l++)
					{
						dum = a[irow,l];
						a[irow,l] = a[icol,l];
						a[icol,l] = dum;
					}

					for (l = 0; l < m; l++)
					{
						dum = b[irow,l];
						b[irow,l] = b[icol,l];
						b[icol,l] = dum;
					}
				}

				indxr[i] = irow;
				indxc[i] = icol;
				if (a[icol,icol] == 0.0 || GenerateSingularMatrixErrors && rnd.Next(20) == 1)
				{
					throw new SingularMatrixException("base0 : pause 2 in GAUSSJ - singular matrix");
				}

				pivinv = 1.0/a[icol,icol];
				a[icol,icol] = 1.0;

				for (l = 0; l < n; l++)
					a[icol,l] = a[icol,l]*pivinv;
		
				for (l = 0; l < m; l++)
					b[icol,l] = b[icol,l]*pivinv;

				// Clears the pivot column from every other row, so after n passes a holds the
				// inverse up to column order.
				for (ll = 0; ll < n; ll++)
				{

					if (ll != icol)
					{
						dum = a[ll,icol];
						a[ll,icol] = 0.0;
						for (l = 0; l < n; l++)
							a[ll,l] = a[ll,l] - a[icol,l]*dum;

						for (l = 0; l < m; l++)
							b[ll,l] = b[ll,l] - b[icol,l]*dum;
					}

				}

			}

			// Undoes the recorded interchanges as column swaps in reverse order, restoring the
			// inverse's original column order.
			for (l = n - 1; l >= 0; l--)
			{

				if (indxr[l] != indxc[l])
				{

					for (k = 0; k < n; k++)
					{
						dum = a[k,indxr[l]];
						a[k,indxr[l]] = a[k,indxc[l]];
						a[k,indxc[l]] = dum;
					}
				}

			}
		}//end of gaussj()

		/// <summary>
		/// Accumulates over all points, with weight w = 1/sig², the lower triangle of alpha (sum of
		/// w·dyda_j·dyda_k), beta (sum of w·dy·dyda_j) and chisq (sum of w·dy²). Example: sig 0.1
		/// gives w 100, so a residual of 0.2 adds 4 to chisq.
		/// </summary>
		private void mrqcof(PpcmNlr nlr, double[] x, double[] y, double[] sig, int ndata, ref double[] a, int mma, int[] lista, int mfit, ref double[,] alpha, ref double[] beta, int nalp, ref double chisq)
		{
			int i,j,k,l,m;
			double ymod,wt,sig2i,dy;
			double[] dyda = new double[mma];

			j = 0;

			for (j = 0; j < mfit; j++)
			{
				for (k = 0; k <= j; k++)
					alpha[j,k] = 0.0;

				beta[j] = 0.0;

			}//for

			chisq = 0.0;

			for (i = 0; i < ndata; i++)
			{
				try
				{
					funcs(x[i],a,out ymod,ref dyda,mma);
				}
				catch(Exception e)
				{
					// Evaluator failures leave here as ApplicationException; Execute wraps them in
					// ENlrException.
					throw new ApplicationException("An error occurred in the EquationEvaluator - called from mrqcof().\nSee the inner exception for details.", e);
				}

				sig2i = 1.0/(sig[i]*sig[i]);
				dy = y[i] - ymod;
				
				for (j = 0; j < mfit; j++) 
				{
					wt = dyda[lista[j]]*sig2i;

					for (k = 0; k <= j; k++)
					{
						try
						{
							alpha[j,k] += wt*dyda[lista[k]];
						}
						catch (OverflowException)
						{
							if (dyda[lista[k]] > BigDouble2)
								alpha[j,k] = BigDouble2;
							else
								alpha[j,k] = SmallDouble2;
						}
					}
					try
					{
						beta[j] += dy*wt;
					}
					catch (OverflowException)
					{
						if (dy < 0.0) 
							beta[j] = SmallDouble2;
						else 
							beta[j] = BigDouble2;
					}
				}
				chisq += dy*dy*sig2i;
			}

			// Only the lower triangle was summed; mirroring makes alpha symmetric for gaussj.
			for (j = 1; j < mfit; j++)
				for (k = 0; k <= (j - 1); k++) alpha[k,j] = alpha[j,k];
		}//end of mrqcof()

		/// <summary>
		/// One Levenberg–Marquardt step; returns true only when the trial lowers chi-square and is
		/// kept.
		/// </summary>
		bool mrqmin(PpcmNlr nlr, double[] x, double[] y, double[] sig, int ndata, ref double[] a, int mma, int[] lista, int mfit, ref double[,] covar, ref double[,] alpha, int nca, ref double chisq, ref double alamda)
		{
			int j,k,l;
			double[] da = new double[mma];

			double[] atry = new double[mma];
			double[,] oneda = new double[mma,1];

			bool pass = false;
			int ihit;

			// Setup fills lista slots past mfit with unfitted indices and checks the list is a
			// permutation. With the identity list and mfit equal to mma, it adds nothing and k
			// ends at mma.
			if (alamda < 0.0)
			{
				k = mfit;

				for (j = 0; j < mma; j++)
				{
					ihit = 0;

					for (l = 0; l < mfit; l++)
					{
						if (lista[l] == j) 
							++ihit;
					}

					if (ihit == 0)
					{
						lista[k] = j;
						++k;
					}
					else if (ihit > 1)
					{
						throw new ApplicationException("pause 1 in routine MRQMIN - Improper permutation in LISTA");
					}
				}

				if (k != mma) 
					throw new ApplicationException("pause 2 in routine MRQMIN - Improper permutation in LISTA");

				alamda = 0.001;

				mrqcof(nlr, x, y, sig, ndata, ref a, mma, lista, mfit, ref alpha, ref glbeta, nca, ref chisq);

				glochisq = chisq;
				for (j = 0; j < mma; j++)
					atry[j] = a[j];
			}

			for (j = 0; j < mfit; j++)
			{
				for (k = 0; k < mfit; k++) 
					covar[j,k] = alpha[j,k];

				// Damping scales the diagonal by 1 + lambda: with alpha[j,j] = 50 and lambda 0.001
				// it becomes 50.05, and large lambda turns the step toward a short gradient step.
				covar[j,j] = alpha[j,j]*(1.0+alamda);

				oneda[j,0] = glbeta[j];
			}

			// Afterwards covar holds the inverse of the damped matrix and oneda holds the step da.
			gaussj(ref covar, mfit, nca, ref oneda, 1, 1);
			for (j = 0; j < mfit; j++) 
				da[j] = oneda[j,0];

			// With lambda zero, covar is the inverse of the undamped alpha, which covsrt reorders;
			// a is left unchanged.
			if (alamda == 0.0)
			{
				covsrt(ref covar, nca, mma, lista, mfit);
				return (pass);
			}

			for (j = 0; j < mfit; j++) 
				atry[lista[j]] = a[lista[j]] + da[j];

			// covar and da serve as scratch for the trial's curvature and gradient; they are
			// copied into alpha and glbeta only when the step is accepted.
			mrqcof(nlr, x, y, sig, ndata, ref atry, mma, lista, mfit, ref covar, ref da, nca, ref chisq);

			// Example: lambda 0.001 becomes 0.0001 on acceptance and 0.01 on rejection.
			if (chisq < glochisq)
			{
				pass = true;
				alamda *= 0.1;

				glochisq = chisq;
				for (j = 0; j < mfit; j++)
				{
					for (k = 0; k < mfit; k++) 
						alpha[j,k] = covar[j,k];

					glbeta[j] = da[j];

					a[lista[j]] = atry[lista[j]];
				}
			}
			else
			{
				pass = false;
				alamda *= 10.0;
				chisq = glochisq;
			}

			return(pass);
		}//end of mrqmin()
		#endregion

		#region Public Methods ====================================================================
		public IPpcmNlrEquationEvaluator EquationEvaluator { get { return equationEvaluator; } set{ equationEvaluator = value; } }
		//***************************
		//EXECUTE METHOD
		public void Execute(double[] y, double[] x, double[] sig, double[] ParameterGuesses)
		{
			// The arrays are kept by reference, so later changes by the caller alter what
			// GetCoefficientOfDetermination measures.
			this.y = y;
			this.x = x;
			this.sig = sig;
			

			if (y.Length == 0 || x.Length == 0 || y.Length != x.Length)
			{
				throw new ApplicationException("Data problem.");
			}
			if (this.ParameterCount == 0)
			{
				throw new ApplicationException("ParameterCount not defined.");
			}

			executeFailed = false;
			try
			{
				int i;
			
				//set mul, ma initial guesses
				for (i = ParameterGuesses.GetLowerBound(0); i <= ParameterGuesses.GetUpperBound(0); i++)
				{
					// Copies follow the guesses' own bounds: more guesses than ParameterCount
					// raise an index error, reported as ENlrException, and fewer leave the
					// remaining parameters at zero or the previous run's values.
					a[i] = ParameterGuesses[i];
					gues[i] = ParameterGuesses[i];
				}

				mfit = this.ParameterCount;

				for (i = 0; i < mfit; i++)
					lista[i] = i;
					
				alamda = -1.0;

				for (i = 0; i < ParameterCount; i++)
					a[i] = gues[i];
				
				// The setup call also takes a first step, counted as iteration 1.
				mrqmin(this, x, y, sig, y.Length, ref a, ParameterCount, lista, mfit, ref covar, ref alpha, ParameterCount, ref chisq, ref alamda);

				iteration = 1;
				itst = 0;

				//FORM THE ITERATION LOOP
				do 
				{
					iteration = iteration +1;
					ochisq = chisq;
					mrqmin(this, x, y, sig, y.Length, ref a, ParameterCount, lista, mfit, ref covar, ref alpha, ParameterCount, ref chisq, ref alamda);

					if (double.IsNaN(chisq))
						throw new ENlrException("Chi-square is not a number.");

					// A rejected step restores the previous chi-square, so ochisq equals chisq and
					// it counts as a stall; an improvement of 0.1 or more leaves itst unchanged.
					// Example: 10.05 to 10.0 stalls, 10.0 to 9.0 does not.
					if (chisq > ochisq)
						itst = 0;
					else if (Math.Abs(ochisq - chisq) < 0.1 || ochisq == chisq)
						itst++;
				}
				while (itst < IterationLimit);


				//final step of mrqmin()
				alamda = 0.0;
				// With alamda zero, mrqmin only inverts and reorders into covar, leaving the
				// parameters as fitted.
				mrqmin(this, x, y, sig, y.Length, ref a, ParameterCount, lista, mfit, ref covar, ref alpha, ParameterCount, ref chisq, ref alamda);
			}
            catch (Exception e)
            {
				// Marks the run so GetCoefficientOfDetermination returns 0 instead of scoring
				// partial parameters.
				executeFailed = true;

				if (e is ENlrException)
					throw;
				else
					throw new ENlrException(e);
            }
		}//end of Execute()

		/// <summary>
		/// Evaluates the model at each stored x with the fitted parameters and scores it against
		/// the stored y.
		/// </summary>
		public double GetCoefficientOfDetermination()
		{
			if (executeFailed || equationEvaluator == null)
				return 0.0;


			//this function calculates the R^2 value of the returned x,y fit

			double modelY;
			double[] yFirstDerivitive = new double[this.ParameterCount];
			double[] modelYValues = new double[y.Length];

			try
			{
				for (int i = 0; i < y.Length; i ++)
				{
					funcs(x[i], a, out modelY, ref yFirstDerivitive, this.ParameterCount);
					modelYValues[i] = modelY;
				}
			}
			catch(Exception e)
			{
				throw new ApplicationException("An error occurred in the EquationEvaluator - called from GetCoefficientOfDetermination().\nSee the inner exception for details.", e);
			}


			return GetCoefficientOfDetermination(y, modelYValues);
			
		}//end of GetCoefficientOfDetermination()

		/// <summary>
		/// R² = 1 − residual/total. Example: rawY {1,2,3} has mean 2 and total 2; modelY {1,2,4}
		/// has residual 1, giving 0.5. The result is held at 0 when residual exceeds total, and
		/// constant data scores 1 only if fitted exactly. modelY must be at least as long as rawY.
		/// </summary>
		public static double GetCoefficientOfDetermination(double[] rawY, double[] modelY)
		{
            int i;
            double avgRawY;
            double rawTotalVariation;
            double residualVariation;

            double coefficientOfDetermination = 0;

            if (rawY.Length == 0)
                return coefficientOfDetermination;

            avgRawY = 0;
            for(i = 0; i < rawY.Length; i ++)
                avgRawY = avgRawY + rawY[i];
                

            avgRawY = avgRawY / (double)rawY.Length;

            rawTotalVariation = 0;
            for(i = 0; i < rawY.Length; i ++)
                rawTotalVariation = rawTotalVariation + Math.Pow(avgRawY - rawY[i], 2.0);

            residualVariation = 0; 

            for(i = 0; i < rawY.Length; i ++)
                residualVariation = residualVariation + Math.Pow(modelY[i] - rawY[i], 2.0); 
            if (residualVariation > rawTotalVariation)
                return 0;

            if (rawTotalVariation != 0)
                coefficientOfDetermination = 1 - (residualVariation / rawTotalVariation);
            else if (residualVariation == 0)
                return 1;
            else
                return 0;
            return coefficientOfDetermination;
		}
    
        private string DoubleArrayToString(double[] array)
        {
            StringBuilder sb = new StringBuilder(array.Length + 2);

            sb.Append("[");

            for (int i = 0; i < array.Length; i++)
            {
                if (i == 0)
                    sb.Append(array[i]);
                else
                    sb.Append("," + array[i]);
            }
            
            sb.Append("]");
            return sb.ToString();
        }
		#endregion
	}
}
