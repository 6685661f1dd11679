/*
 * Runs the statistics behind the Ppcm analyzer interfaces: Pearson correlation of y against x,
 * fitting candidate equations (linear ones by closed-form least squares, the rest through an
 * iterative curve fitter that calls back into CalculatePoint), forward stepwise selection of
 * independent variables, F-tests between two fits, and inverting prediction intervals to find x
 * values for a target y. AnalyzeData and GetCorrelation both route into AnalyzeUnivariateData,
 * which fills a results object and updates the equations passed in. Progress is reported through
 * the PercentComplete setter, and its handler can cancel a run by aborting the current thread;
 * both analysis methods catch that abort, reset it and mark their results as cancelled. The
 * equationEvaluator and numberOfDataPoints fields are overwritten by each run, so two runs on one
 * instance at the same time would share them.
 */
using System;
using System.Diagnostics;
using System.Reflection;
using System.Threading;
using LorleFen.Ppcm;
using LorleFen.Ppcm.Statistics;
using LorleFen.Ppcm.Statistics.Correlation;
using LorleFen.Ppcm.Statistics.Distributions;
using LorleFen.Ppcm.Statistics.Regression;
using LorleFen.Ppcm.NonLinearRegression;
using LorleFen.Ppcm.PpcmConsumer;
using LorleFen.Shared.Common;

namespace LorleFen.Ppcm
{
	/// <summary>
	/// Implements the public, private and curve-fitter callback interfaces on one object, so the
	/// curve fitter can be handed this instance and call CalculatePoint on it.
	/// </summary>
	internal class PpcmDataAnalyzer : IPpcmDataAnalyzerPrivate, IPpcmDataAnalyzer, IPpcmDataAnalyzerBase, IPpcmNlrEquationEvaluator
	{
		//****************************************************************************************************************
		#region members
		private IPpcm					ppcm					= null;
		/// <summary>
		/// Set to the evaluator of the nonlinear equation currently being fitted, just before the
		/// curve fitter runs; CalculatePoint reads it, so it must be set before any fitter
		/// callback.
		/// </summary>
		private IPpcmEquationEvaluator	equationEvaluator		= null;
		/// <summary>
		/// Receives every progress update and can request cancellation; AnalyzeData replaces it on
		/// each call.
		/// </summary>
		private IPpcmProgressHandler	progressHandler			= null;

		/// <summary>
		/// Held as a double, but the setter only ever stores whole numbers clamped to 0..100.
		/// </summary>
		private double					percentComplete			= 0;
		/// <summary>
		/// Set to the data count at the start of each analysis and reset to 0 when an analysis
		/// fails or is cancelled.
		/// </summary>
		private int						numberOfDataPoints		= 0;
		/// <summary>
		/// Copied onto each PpcmNlrClient before it executes.
		/// </summary>
		private bool					generateSingularMatrixErrors = false;
		#endregion


		//****************************************************************************************************************
		#region Analysis Events
		private event AnalyzeDataEquationsCreated		onEquationsCreated		= null;
		/// <summary>
		/// Raised once per univariate analysis, after the correlation is computed and the equations
		/// are reset, but before any fitting.
		/// </summary>
		private event AnalyzeDataCorrelationCalculated	onCorrelationCalculated = null;
		/// <summary>
		/// Raised once per nonlinear equation after NlrInitialize, carrying the equation and the x
		/// range of the data.
		/// </summary>
		private event AnalyzeDataBeforeNlrExecute		beforeNlrExecute		= null;
		#endregion


		//****************************************************************************************************************
		#region Constructors
		public PpcmDataAnalyzer(IPpcm ppcm)
		{
			// Kept for its EquationHelper and EquationEquivalenceConfidence, which AnalyzeData
			// uses.
			this.ppcm = ppcm;
		}
		#endregion


		//****************************************************************************************************************
		#region General Methods
		public int NumberOfDataPoints
		{
			// Count from the most recent analysis, or 0 after a failed or cancelled one.
			get {return numberOfDataPoints;}
		}

		public bool GenerateSingularMatrixErrors
		{
			get {return generateSingularMatrixErrors;}
			set {generateSingularMatrixErrors = value;}
		}

		/// <summary>
		/// Validates a y/x pair before analysis: both must be non-null, y must be non-empty and
		/// both must have the same length; a failure throws ApplicationException.
		/// </summary>
		private void CheckArrays(double[] yValues, double[] xValues)
		{
			if(yValues == null)
			{
				throw new ApplicationException("The yValue array should not be null.");
			}

			if(xValues == null)
			{
				throw new ApplicationException("The xValue array should not be null.");
			}

			if(yValues.Length == 0)
			{
				throw new ApplicationException("The yValue array should not be empty.");
			}

			if(yValues.Length != xValues.Length)
			{
				throw new ApplicationException("The yValue array and xValue array are not the sample length.");
			}
		}

		private IPpcmDataValues CreateDataValues(double[] yValues, double[] xValues, PpcmCorrelationConstraint correlationConstraint)
		{
			return new PpcmDataValues(yValues, xValues, correlationConstraint);
		}

		private IPpcmMultivariateDataValues CreateMultivariateDataValues(double[] yValues, double[,] xValues, PpcmCorrelationConstraint[] correlationConstraints)
		{
			return new PpcmMultivariateDataValues(yValues, xValues, correlationConstraints);
		}

		/// <summary>
		/// Closed-form least squares fit of y = intercept + gradient·x. For example x={1,2,3},
		/// y={2,4,6} gives sums 6, 12, 14 and 28, a denominator of 3·14−36=6, intercept
		/// (168−168)/6=0 and gradient (84−72)/6=2.
		/// </summary>
		private void SumOfSquares(double[] x, double[] y, out double intercept, out double gradient)
		{
			int n = x.Length;
			double sumX  = 0, sumX2 = 0;
			double sumY  = 0, sumXY = 0;
			for (int i = 0; i < x.Length; i++)
			{
				sumX  += x[i];
				sumY  += y[i];
				sumX2 += x[i] * x[i];
				sumXY += x[i] * y[i];
			}
		
			// Zero when every x is the same (for example x={2,2}: 2·8−16=0), and the divisions
			// below then give NaN or infinity.
			double denominator = n * sumX2 - Math.Pow(sumX, 2);
			intercept = (sumX2 * sumY - sumX * sumXY) / denominator;
			gradient      = (n  * sumXY - sumX  * sumY) / denominator;


			// Degenerate case: fall back to a flat line at the mean of y, so the fit never carries
			// NaN or infinity into the equation.
			if(double.IsInfinity(intercept) || double.IsInfinity(gradient) || double.IsNaN(intercept) || double.IsNaN(gradient))
			{
				gradient = 0;
				intercept = sumY / x.Length;
			}
		}

		/// <summary>
		/// Correlation only: passes no equations and a confidence of 0, so no regression runs. Both
		/// outputs stay 0 if the run is cancelled, or if fewer than two points leave the results
		/// without a correlation set.
		/// </summary>
		public void GetCorrelation(double[] yValues, double[] xValues, PpcmCorrelationConstraint constraint, out double probabilityOfCorrelation, out double correlationCoefficient)
		{
			probabilityOfCorrelation = 0;
			correlationCoefficient = 0;

			IPpcmDataValues				data;
			IPpcmDataAnalysisResults	results;
			
			data = CreateDataValues(yValues, xValues, constraint);
			results = AnalyzeUnivariateData(0, data);
			if(!results.AnalysisCancelled)
			{
				probabilityOfCorrelation = results.PpcmCorrelationResults.ProbabilityOfCorrelation;
				correlationCoefficient   = results.PpcmCorrelationResults.CorrelationCoefficient;
			}
		}

		private IPpcmDataAnalysisResults AnalyzeUnivariateData(double confidence, IPpcmDataValues data)
		{
			return AnalyzeUnivariateData(data, null, confidence);
		}

		private IPpcmDataAnalysisResults AnalyzeUnivariateData(IPpcmDataValues data, IPpcmEquation[] equations, double confidence)
		{
			// The results object holds the same equation instances that are fitted below, so it
			// sees their updated properties.
			PpcmDataAnalysisResults results = new PpcmDataAnalysisResults(this, equations);
			
			try
			{
				// Each PercentComplete assignment below calls the progress handler, which gives it
				// a chance to cancel at that point.
				numberOfDataPoints = data.Count;
				PercentComplete = 0;

				double [] yValues, xValues;

				// get the data points
				PercentComplete = 5;
				data.GetValues(0, numberOfDataPoints, out yValues, out xValues);
				CheckArrays(yValues, xValues);
				// With fewer than two points no correlation can be computed, so the results are
				// returned unfilled and the equations untouched.
				if(yValues.Length < 2)
					return results;

				// calculate the correlation
				PercentComplete = 10;
				double correlationCoefficient = PearsonCorrelation.GetCorrelationCoefficient(xValues, yValues);
				// The constraint sets the tail direction of the significance test, one-tailed or
				// two-tailed, as mapped by PpcmCommon.
				double probabilityOfCorrelation = PearsonCorrelation.ProbabilityOfCorrelation(yValues.Length, correlationCoefficient, PpcmCommon.PpcmCorrelationConstraintToTailDirection(data.CorrelationConstraint));
				results.SetCorrelationResults(correlationCoefficient, probabilityOfCorrelation);
				
				// initialize the equations for regression analysis
				IPpcmEquation equation;
				// Clears any fit state left over from an earlier run, so an equation skipped by
				// the confidence check below reports that it cannot model the data.
				if(equations != null)
				{
					for(int i = 0; i < equations.Length; ++i)
					{
						equation					 = equations[i];
						equation.CanModelData		 = false;
						equation.DataFitError		 = "";
						equation.GoodnessOfFit		 = 0;
						// Only equations that implement the private NLR info interface carry
						// iteration and timing figures.
						IPpcmEquationNlrInfoPrivate equNlrPrivate = equation as IPpcmEquationNlrInfoPrivate;
						if(equNlrPrivate != null)
						{
							equNlrPrivate.NlrIterationLimit = 0;
							equNlrPrivate.NlrIterationsUsed = 0;
							equNlrPrivate.NlrTimeMs = 0;
						}
					}
				}
				
				// fire the OnCorrelationCalculated event				
				if(onCorrelationCalculated != null)
				{
					AnalyzeDataCorrelationCalculatedEventArgs corArgs = new AnalyzeDataCorrelationCalculatedEventArgs();
					corArgs.CorrelationCoefficient = results.PpcmCorrelationResults.CorrelationCoefficient;
					corArgs.ProbabilityOfCorrelation = results.PpcmCorrelationResults.ProbabilityOfCorrelation;
					onCorrelationCalculated(this, corArgs);
				}

				// only analyze the equations if the correlation is significant and sample size is not too small
				if(probabilityOfCorrelation >= confidence)
				{
					// perform the regression analysis
					double percentRemaining = 0;
					// Regression runs only if the correlation probability reaches the requested
					// confidence; otherwise every equation keeps the reset state above.
					if(equations != null)
					{
						// Integer division on the progress left: at 10% with four equations each
						// one adds (90/4)=22, so the bar reaches 98 before the final 100.
						if(equations.Length > 0)
							percentRemaining = (100 - PercentComplete) / equations.Length;

						for(int equationIndex = 0; equationIndex < equations.Length; ++equationIndex)
						{
							equation = equations[equationIndex];

							// Linear equations are fitted directly; every other equation goes
							// through the iterative nonlinear fitter.
							if(equation.IsLinear())
							{
								// calculate the gradient and intercept using sum of squares
								try
								{
									double intercept;
									double gradient;
									// Arguments go x first, then y, matching the SumOfSquares
									// parameter order.
									SumOfSquares(xValues, yValues, out intercept, out gradient);
									(equation as IPpcmLinearEquation).Gradient = gradient;
									(equation as IPpcmLinearEquation).Intercept = intercept;
									double[] modelledYValues = equation.CalculateY(xValues);
									// Goodness of fit is the coefficient of determination between
									// the observed y values and the y values the fitted line
									// produces.
									equation.GoodnessOfFit = PpcmNlrClient.GetCoefficientOfDetermination(yValues, modelledYValues);
									equation.CanModelData = true;
								}
								catch (Exception e)
								{
									// Any failure marks only this equation unusable and records
									// each message in the inner-exception chain plus the stack
									// trace; the loop then moves on to the next equation.
									equation.CanModelData = false;
									equation.GoodnessOfFit = 0;
									string error = "";
									for(Exception innerException = e; innerException != null; innerException = innerException.InnerException)
										error += innerException.Message + "\n";
									error += e.StackTrace;
									equation.DataFitError = error;
								}
							}
							else
							{
								// get the equation evaluator (this calculates y, y', and SSE)
								equationEvaluator = (equation as IPpcmEquationNonLinearBasePrivate).GetEvaluator();

								// create 'curve fitter' and intialize
								PpcmNlrClient curveFitter			= new PpcmNlrClient(this);
								// The coefficient count comes from the evaluator, so the guess
								// array and the fitter agree in size.
								curveFitter.CoefficientCount		= equationEvaluator.NlrCoefficientCount;
								curveFitter.GenerateSingularMatrixErrors = GenerateSingularMatrixErrors;

								// get the coefficient guesses
								double[] initialCoefficientGuesses = new double[curveFitter.CoefficientCount];
								// Every coefficient starts at a small non-zero default; the
								// evaluator may then replace some or all of them using the
								// correlation results and the data.
								for(int i = 0; i < initialCoefficientGuesses.Length; ++i)
									initialCoefficientGuesses[i] = 0.00001;

								equationEvaluator.GetNlrInitialCoefficientGuesses(ref initialCoefficientGuesses, results.PpcmCorrelationResults, xValues, yValues);

								// execute the curve fitter
								try
								{
									double minX, maxX;
									data.GetXRange(out minX, out maxX);
									// The evaluator is told the x range of the data before fitting
									// starts.
									equationEvaluator.NlrInitialize(minX, maxX);

									if(beforeNlrExecute != null)
									{
										AnalyzeDataBeforeNlrExecuteEventArgs args = new AnalyzeDataBeforeNlrExecuteEventArgs();
										args.PpcmEquation = equation;
										args.MinX = minX;
										args.MaxX = maxX;
										beforeNlrExecute(this, args);
									}

									// Wall-clock time around Execute, later rounded to whole
									// milliseconds for the equation's NLR info.
									DateTime nlrStart	= DateTime.Now;
									curveFitter.Execute(yValues, xValues, null, initialCoefficientGuesses);
									DateTime nlrEnd		= DateTime.Now;

									// Reached only if Execute did not throw.
									equation.CanModelData = true;
									IPpcmEquationNlrInfoPrivate equNlrPrivate = equation as IPpcmEquationNlrInfoPrivate;
									if(equNlrPrivate != null)
									{
										equNlrPrivate.NlrIterationLimit = curveFitter.IterationLimit;
										equNlrPrivate.NlrIterationsUsed = curveFitter.Iterations;
										equNlrPrivate.NlrTimeMs			= (int)Math.Round(new TimeSpan(nlrEnd.Ticks - nlrStart.Ticks).TotalMilliseconds);
									}
								}
								catch(ENlrException e)
								{
									// Only ENlrException is handled per equation; any other
									// exception from the fitter leaves this block and ends the
									// whole analysis through the outer catch.
									equation.CanModelData = false;
									equation.GoodnessOfFit = 0;
									string error = "";
									for(Exception innerException = e; innerException != null; innerException = innerException.InnerException)
										error += innerException.Message + "\n";
									error += e.StackTrace;
									// Singular-matrix failures get an extra marker line so they
									// stand out in DataFitError.
									if(e is SingularMatrixException)
										error += "\n****** SINGULAR MATRIX ERROR ******";
									equation.DataFitError = error;
								}

								// calculate the 'goodness of fit'
								if(equation.CanModelData)
								{
									// The fitted coefficients are written back to the equation's
									// evaluator, so later CalculateY calls on the equation use the
									// fit.
									equation.GoodnessOfFit = curveFitter.GetCoefficientOfDetermination();
									(equation as IPpcmEquationNonLinearBasePrivate).GetEvaluator().SetNlrCoefficientValues(curveFitter.GetCoefficients());
								}
							}
							// Adds the integer share computed above once for each equation,
							// whether it fitted or not.
							PercentComplete += (int)percentRemaining;
						}
					}
				}

				// analysis complete
				PercentComplete = 100;
			}
			catch(Exception e)
			{
				// Per-run state is cleared before the error is either handled as a cancellation or
				// passed on.
				numberOfDataPoints = 0;

				// A progress-handler abort arrives here; ResetAbort stops the runtime from raising
				// it again at the end of the catch block, so the caller gets a result marked as
				// cancelled instead of an exception.
				if(e is ThreadAbortException)
				{
					Thread.ResetAbort();
					results.AnalysisCancelled = true;
					return results;
				}

				// Every other failure is converted by PpcmExceptionHandler before it is thrown to
				// the interface caller.
				throw PpcmExceptionHandler.CreateExceptionForInterfaceCaller(e);
			}

			return results;
		}

		public void GetPredictionIntervals(double probability, IPpcmEquation equation, double[] actualYValues, double[] actualXValues, double[] predictXValues, out double[] upperPredictedYValues, out double[] predictedYValues, out double[] lowerPredictedYValues)
		{
			// Same as the full overload with percentage-based intervals turned off.
			GetPredictionIntervals(probability, equation, actualYValues, actualXValues, predictXValues, out upperPredictedYValues, out predictedYValues, out lowerPredictedYValues, false, 0, 0);
		}

		public void GetPredictionIntervals(double probability, IPpcmEquation equation, double[] actualYValues, double[] actualXValues, double[] predictXValues, out double[] upperPredictedYValues, out double[] predictedYValues, out double[] lowerPredictedYValues, bool calculatePIAsPercentage, double maxResidualPercentage, double piPercentageScaleFactor)
		{
			// A new calculator is built from the observed data on each call; it then evaluates the
			// requested x values.
			PpcmPredictionIntervalCalculator piCalculator = new PpcmPredictionIntervalCalculator(probability, equation, actualYValues, actualXValues, calculatePIAsPercentage, maxResidualPercentage, piPercentageScaleFactor);
			piCalculator.GetPredictionIntervals(predictXValues, out upperPredictedYValues, out predictedYValues, out lowerPredictedYValues);
		}

		/// <summary>
		/// Residuals: each observed y minus the equation's y at the same x.
		/// </summary>
		private double[] GetYDeviancesFromEquation(IPpcmEquation equation, double[] yValues, double[] xValues)
		{
			int n = yValues.Length;
			double[] calculatedYValues = new double[n];
			double[] all = equation.CalculateY(xValues);
			for(int i = 0; i < n; ++i)
				calculatedYValues[i] = yValues[i] - all[i];
			return calculatedYValues;
		}

		/// <summary>
		/// Each value minus the mean of the array.
		/// </summary>
		private double[] GetDeviancesFromMean(double[] x)
		{
			double mean = PpcmStatisticsCommon.GetMean(x);
			double[] res = new double[x.Length];
			for(int i = 0; i < x.Length; ++i)
				res[i] = x[i] - mean;
			return res;
		}

		/// <summary>
		/// Curve-fitter callback: delegates to whichever nonlinear evaluator AnalyzeUnivariateData
		/// set most recently.
		/// </summary>
		public void CalculatePoint(double x, double[] coefficientValues, out double y, ref double[] yFirstDerivitive)
		{
			equationEvaluator.CalculateRegressionPoint(x, coefficientValues, out y, ref yFirstDerivitive);
		}

		public IPpcmProgressHandler ProgressHandler
		{
			get {return progressHandler;}
			set {progressHandler = value;}
		}

		/// <summary>
		/// Reads back the rounded stored value. Writes are clamped to 0..100, stored and then
		/// reported; if the handler sets abort, the current thread is aborted, and the analysis
		/// methods catch that as a cancellation.
		/// </summary>
		private int PercentComplete
		{
			get {return (int)Math.Round(percentComplete);}
			set
			{
				if(value < 0)
					value = 0;
				if(value > 100)
					value = 100;
				percentComplete = value;
				if(ProgressHandler != null)
				{
					bool abort;
					ProgressHandler.OnProgress(PercentComplete, out abort);
					if(abort)
						Thread.CurrentThread.Abort();
				}
			}
		}


		/// <summary>
		/// Same as the full overload with percentage-based intervals turned off.
		/// </summary>
		public int GetXValuesForYValue(double probability, IPpcmEquation equation, double[] actualYValues, double[] actualXValues, double predictYValue, out double[] upperPredictedXValue, out double[] predictedXValue, out double[] lowerPredictedXValue)
		{
			return GetXValuesForYValue(probability, equation, actualYValues, actualXValues, predictYValue, out upperPredictedXValue, out predictedXValue, out lowerPredictedXValue, false, 0, 0);
		}

		/// <summary>
		/// Inverts the equation and its prediction interval. For every x that CalculateX returns
		/// for the target y, it finds where the upper and lower interval curves cross that y, and
		/// returns how many x values were found. A bound that cannot be found stays NaN.
		/// </summary>
		public int GetXValuesForYValue(double probability, IPpcmEquation equation, double[] actualYValues, double[] actualXValues, double predictYValue, out double[] upperPredictedXValue, out double[] predictedXValue, out double[] lowerPredictedXValue, bool calculatePIAsPercentage, double maxResidualPercentage, double piPercentageScaleFactor)
		{
			// An equation can return several x values for one y; each one is handled on its own
			// below.
			double[] calculatedXValues = equation.CalculateX(predictYValue);
			if(calculatedXValues == null)
				throw new ApplicationException("An empty array was returned from equation.CalculateX()");
			
			int noOfPredictedXValues = calculatedXValues.Length;
			upperPredictedXValue	 = new double[noOfPredictedXValues];
			predictedXValue			 = new double[noOfPredictedXValues];
			lowerPredictedXValue	 = new double[noOfPredictedXValues];
			
			for(int i = 0; i < calculatedXValues.Length; ++i)
			{
				predictedXValue[i]	   = calculatedXValues[i];
				upperPredictedXValue[i] = double.NaN;
				lowerPredictedXValue[i] = double.NaN;

				// we will calculate each prediciton interval over an x range +/- 10% (=5% each side) of the predicted x value.
				// this will be used later to determine the precise slope of the prediction interval graph.
				// if this 10% range cannot be calculated due to the equation not supporting X values in the 10% range, then
				// "find another 10% range" until up to 20 attempts are made.
				// find the lower starting point within the equation for PI prediction
				double lowerX;
				double upperX;
				double percentageUsed = 0.1;
				int attemptLimit = 0;
				double testY;
				do
				{
					if(predictedXValue[i] > 0)
						lowerX = predictedXValue[i] * (1 - percentageUsed);
					else
						lowerX = predictedXValue[i] * (1 + percentageUsed);
					testY = equation.CalculateY(lowerX);
					if(!double.IsNaN(testY) && !double.IsInfinity(testY) && testY <= 1000 * predictYValue)
						break;
					percentageUsed /= 2;
					attemptLimit++;
				}
				while(attemptLimit < 20);


				// find the upper starting point within the equation for PI prediction
				percentageUsed = 0.1;
				attemptLimit = 0;
				// Mirror of the lower search: the first try is 55 for x=50 and −45 for x=−50.
				do
				{
					if(predictedXValue[i] > 0)
						upperX = predictedXValue[i] * (1 + percentageUsed);
					else
						upperX = predictedXValue[i] * (1 - percentageUsed);
					testY = equation.CalculateY(upperX);
					if(!double.IsNaN(testY) && !double.IsInfinity(testY) && testY <= 1000 * predictYValue)
						break;
					percentageUsed /= 2;
					attemptLimit++;
				}
				while(attemptLimit < 20);


				// get the 3 PI values that will show the upper, predected, and lower PI at the lowerX, predictedXValue[i], and upperX X values
				// this will be the middle of the three PI values we get back
				PpcmPredictionIntervalCalculator piCalculator = new PpcmPredictionIntervalCalculator(probability, equation, actualYValues, actualXValues, calculatePIAsPercentage, maxResidualPercentage, piPercentageScaleFactor);
				double[] piUpperYValues;
				double[] piPredictedYValues;
				double[] piLowerYValues;
				// Evaluates the upper, predicted and lower curves at the three x values; index 1
				// is the predicted x itself.
				piCalculator.GetPredictionIntervals(new double[] {lowerX, predictedXValue[i], upperX}, out piUpperYValues, out piPredictedYValues, out piLowerYValues);

				// determine the slopes of the upper/predicted/lower lines
				double dUpperByDx = (piUpperYValues[2] - piUpperYValues[0]) / (upperX - lowerX);
				double dPredictedByDx = (piPredictedYValues[2] - piPredictedYValues[0]) / (upperX - lowerX);
				double dLowerByDx = (piLowerYValues[2] - piLowerYValues[0]) / (upperX - lowerX);

				// determine the extent of the upper/lower lines
				double xUpperYDelta = ((piUpperYValues[1] - piPredictedYValues[1]) / -dUpperByDx);
				double xLowerYDelta = ((piPredictedYValues[1] - piLowerYValues[1]) / dLowerByDx);

				// get the upper and lower Y values at the middle x values
				double upperY = piUpperYValues[1];
				double lowerY = piLowerYValues[1];

				// if you CAN NOT reach the predcited y value due to the straight slope boundary of the prediction intervals, then do not search for that x value
				if(xUpperYDelta == 0 && xLowerYDelta == 0)
				{
					lowerPredictedXValue[i] = predictedXValue[i];
					upperPredictedXValue[i] = predictedXValue[i];
					continue;
				}

				// determine the search precision
				double precision = Math.Abs(predictYValue * 0.001);		// approx equal equation Y values
				if(precision == 0)
					precision = 0.001;

				// find the two boundary X x values where upperY == predictYValue and lowerY == predictYValue
				int loop = 0;
				double toX = 0;
				double fromX = 0;

				// calculate if there may be NO lower X value road blocks
				while(upperY > predictYValue && loop < 10)
				{
					fromX = predictedXValue[i] + (loop * xUpperYDelta);
					loop++;
					toX = predictedXValue[i] + (loop * xUpperYDelta);
					piCalculator.GetPredictionIntervals(new double[] {toX}, out piUpperYValues, out piPredictedYValues, out piLowerYValues);
					upperY = piUpperYValues[0];
				}

				// A crossing counts only if it was bracketed within the 10 steps and the last
				// value is a number.
				if(!double.IsNaN(upperY) && upperY <= predictYValue && loop < 10)
				{
					// find the lowerX at when upperY == predictYValue
					loop = 0;
					double minXVal = Math.Min(toX, fromX);
					double maxXVal = Math.Max(toX, fromX);
					double piDelta = precision + 1;
					double foundXValue = 0;

					// Bisects the bracket for at most 100 rounds; the slope sign of the upper
					// curve decides which end moves when the midpoint lies above or below the
					// target.
					while(Math.Abs(piDelta) > precision && loop < 100)
					{
						loop++;
						foundXValue = minXVal + Math.Abs(maxXVal - minXVal) / 2;
						piCalculator.GetPredictionIntervals(new double[] {foundXValue}, out piUpperYValues, out piPredictedYValues, out piLowerYValues);
						piDelta = piUpperYValues[0] - predictYValue;

						if(dUpperByDx >= 0)
						{
							if(piDelta > 0)
								maxXVal = foundXValue;
							if(piDelta < 0)
								minXVal = foundXValue;
						}
						else
						{
							if(piDelta > 0)
								minXVal = foundXValue;
							if(piDelta < 0)
								maxXVal = foundXValue;
						}
					}

					// A result is accepted only if bisection converged. A rising predicted line
					// makes the upper-curve crossing the lower x bound; a falling one makes it the
					// upper x bound.
					if(loop < 100)
					{
						if(dPredictedByDx > 0)
							lowerPredictedXValue[i] = foundXValue;
						else
							upperPredictedXValue[i] = foundXValue;
					}
				}

				// calculate if there may be NO upper X value road blocks
				loop = 0;
				toX = 0;
				fromX = 0;
				// Same stepping as above along the lower curve, this time until it rises to or
				// above the target.
				while(lowerY < predictYValue && loop < 10)
				{
					fromX = predictedXValue[i] + (loop * xLowerYDelta);
					loop++;
					toX = predictedXValue[i] + (loop * xLowerYDelta);
					piCalculator.GetPredictionIntervals(new double[] {toX}, out piUpperYValues, out piPredictedYValues, out piLowerYValues);
					lowerY = piLowerYValues[0];
				}

				if(!double.IsNaN(lowerY) && lowerY >= predictYValue && loop < 10)
				{
					// find the upperX at when lowerY == predictYValue
					loop = 0;
					double minXVal = Math.Min(toX, fromX);
					double maxXVal = Math.Max(toX, fromX);
					double piDelta = precision + 1;
					double foundXValue = 0;

					// Bisection on the lower curve, steered by the slope sign of the lower curve.
					while(Math.Abs(piDelta) > precision && loop < 100)
					{
						loop++;
						foundXValue = minXVal + Math.Abs(maxXVal - minXVal) / 2;
						piCalculator.GetPredictionIntervals(new double[] {foundXValue}, out piUpperYValues, out piPredictedYValues, out piLowerYValues);
						piDelta = piLowerYValues[0] - predictYValue;

						if(dLowerByDx >= 0)
						{
							if(piDelta > 0)
								maxXVal = foundXValue;
							if(piDelta < 0)
								minXVal = foundXValue;
						}
						else
						{
							if(piDelta > 0)
								minXVal = foundXValue;
							if(piDelta < 0)
								maxXVal = foundXValue;
						}
					}

					// The lower-curve crossing gives the upper x bound on a rising predicted line
					// and the lower x bound on a falling one.
					if(loop < 100)
					{
						if(dPredictedByDx > 0)
							upperPredictedXValue[i] = foundXValue;
						else
							lowerPredictedXValue[i] = foundXValue;
					}
				}
			}

			return noOfPredictedXValues;
		}

		/// <summary>
		/// Position of the first slot holding value, or −1; slots still null, meaning not chosen
		/// yet, never match.
		/// </summary>
		private int IndexOf(int?[] data, int value)
		{
			for(int i = 0; i < data.Length; ++i)
				if(data[i] == value && data[i] != null)
					return i;
			return -1;
		}

		/// <summary>
		/// Forward stepwise selection. Variables whose own correlation falls below the required
		/// probability are dropped. At each step, the remaining variable that gives the best
		/// combined R² with those already chosen is added, as long as its extra R² passes an
		/// F-test. Results hold one entry per accepted variable, in the order they were chosen.
		/// </summary>
		private IPpcmMultivariateDataAnalysisResults AnalyzeMultivariateData(IPpcmMultivariateDataValues data, double requiredContributionProbability)
		{
			if(requiredContributionProbability <= 0 | requiredContributionProbability >= 1)
				throw new ArgumentOutOfRangeException("The probability must be between 0.0 and 1.0 (exclusive).");

			PpcmMultivariateDataAnalysisResults analysisResults = new PpcmMultivariateDataAnalysisResults();

			try
			{
				numberOfDataPoints = data.Count;
				PercentComplete = 0;

				double[] yValues;
				double[,] xValues;
				data.GetValues(0, numberOfDataPoints, out yValues, out xValues);
				PercentComplete = 5;

				// Each row of xValues holds one independent variable and each column one data
				// point.
				int noOfIndependentVariables = QArray.Rows(xValues);
				int noOfDataPoints = QArray.Columns(xValues);

				bool[] correlationOk = new bool[noOfIndependentVariables];
				double[][] independentVariables = QArray.RectangularArrayToJaggedArray(xValues);
				double[] minSignificance = new double[noOfIndependentVariables];
				for(int iv = 0; iv < noOfIndependentVariables; ++iv)
					minSignificance[iv] = requiredContributionProbability;

				PercentComplete = 10;
				for(int xIndex = 0; xIndex < correlationOk.Length; xIndex++)
				{
					double corrCoeff = PearsonCorrelation.GetCorrelationCoefficient(independentVariables[xIndex], yValues);
					TailDirection tailDirection = PpcmCommon.PpcmCorrelationConstraintToTailDirection(data.GetCorrelationConstraint(xIndex));
					double probability = PearsonCorrelation.ProbabilityOfCorrelation(yValues.Length, corrCoeff, tailDirection);
					// Filters each variable on its own correlation with y before any combined
					// regression is tried.
					correlationOk[xIndex] = (bool)(probability >= requiredContributionProbability);
				}

				PercentComplete = 15;

				// Records the variable index chosen at each step; null marks steps not yet
				// reached.
				int?[] xIndexesUsed = new int?[data.XDimensions];
				// Integer division: at 15% with four variables each accepted step adds 85/4=21.
				double percentComplete = (100 - PercentComplete) / data.XDimensions;

				for(int xIndexesUsedIndex = 0; xIndexesUsedIndex < data.XDimensions; ++xIndexesUsedIndex)
				{
					// get the values to analyse
					double[,] tempXValues = new double[xIndexesUsedIndex + 1, numberOfDataPoints];
					for(int xValuesIndex = 0; xValuesIndex < xIndexesUsedIndex; ++xValuesIndex)
						for(int i = 0; i < noOfDataPoints; ++i)
							tempXValues[xValuesIndex, i] = xValues[xIndexesUsed[xValuesIndex].Value, i];

					int? indexOfXWithBestRsqr = null;
					double?[] rsqr = new double?[data.XDimensions];
					for(int i = 0; i < rsqr.Length; ++i)
						rsqr[i] = null;

					// get the X value with the best contribution towards this data
					for(int xIndex = 0; xIndex < data.XDimensions; ++xIndex)
					{
						// Only variables that passed the correlation filter and are not yet chosen
						// are candidates.
						if(correlationOk[xIndex] && IndexOf(xIndexesUsed, xIndex) == -1)
						{
							// get the data and 'precalculated' values needed
							for(int i = 0; i < noOfDataPoints; ++i)
								tempXValues[xIndexesUsedIndex, i] = xValues[xIndex, i];

							// perform the multiple regression
							double Rsqr = PearsonCorrelation.GetCoefficientOfDetermination(tempXValues, yValues);
							rsqr[xIndex] = Rsqr;

							// determine if this RSQR is the best so far
							if(indexOfXWithBestRsqr == null)
								indexOfXWithBestRsqr = xIndex;
							else if(Math.Abs(rsqr[xIndex].Value) > rsqr[indexOfXWithBestRsqr.Value])
								indexOfXWithBestRsqr = xIndex;
						}
					}

					// No candidate is left, so selection ends.
					if(indexOfXWithBestRsqr == null)
						break;

					// add the result of the best contributing RSQR values
					double cumulativeRsquare = rsqr[indexOfXWithBestRsqr.Value].Value;
					xIndexesUsed[xIndexesUsedIndex] = indexOfXWithBestRsqr.Value;

					// determine if the RSQR is significant using F distribution (_result[i-2].ResultTotalRsqr compared is replaced with cumulativeRsquare)
					// i is assumed to be xIndexesUsedIndex+1
					bool rsqrIsSignificant = true;
					// The first chosen variable is accepted without an F-test; later ones must
					// show a significant gain over the previous step's R².
					if(analysisResults.ResultCount > 0)
					{
						int i = xIndexesUsedIndex + 1;
						int n = noOfDataPoints;
						// Partial F for one added variable. For example n=20 at the second step
						// (i=2): R² rising from 0.5 to 0.6 gives 0.1/(0.4/17)=4.25, compared
						// against F(1, 17).
						double fValue = (double)((cumulativeRsquare - analysisResults.GetResult(i-2).CumulativeRSquared) / ((1 - cumulativeRsquare) / (((double)(n - i - 1)))));
						int df1 = 1;
						int df2 = n - i - 1;
						double minFValue = FTest.GetCriticalValue(requiredContributionProbability, df1, df2);
						if(double.IsInfinity(minFValue) | double.IsNaN(minFValue))
							throw new ApplicationException(string.Format("Unable to calculate the critical F value used to determine whether an independent variable is significant within a multivariate analysis.\ndf1 = {0} and df2 = {1}.", df1.ToString(), df2.ToString()));
						rsqrIsSignificant = fValue >= minFValue;
					}

					// The first variable that is not significant ends selection; variables after
					// it are never tried.
					if(!rsqrIsSignificant)
						break;

					IPpcmMultivariateCorrelationResult result = new PpcmMultivariateCorrelationResult(xIndexesUsed[xIndexesUsedIndex].Value, cumulativeRsquare);
					analysisResults.AddResult(result);

					// update progress meter
					PercentComplete += (int)percentComplete;
				}
			}
			catch(Exception e)
			{
				numberOfDataPoints = 0;

				if(e is ThreadAbortException)
				{
					Thread.ResetAbort();
					analysisResults.AnalysisCancelled = true;
					return analysisResults;
				}

				throw PpcmExceptionHandler.CreateExceptionForInterfaceCaller(e);
			}

			return analysisResults;
		}

		/// <summary>
		/// Checks that both equations are present, both fitted the data, and the better one really
		/// has the higher goodness of fit, then runs the F-test on their two values.
		/// </summary>
		public bool IsEquationBetterFitSignificant(IPpcmEquation equationWithWorseFit, IPpcmEquation equationWithBetterFit, int numberOfDataPoints, double probability)
		{
			if(equationWithWorseFit == null)
				throw new ArgumentNullException("The equationWithWorseFit cannot be null.");
			if(equationWithBetterFit == null)
				throw new ArgumentNullException("The equationWithBetterFit cannot be null.");
			if(!equationWithWorseFit.CanModelData)
				throw new ArgumentException("The equationWithWorseFit equation does not fit the data it was modelled to.");
			if(!equationWithBetterFit.CanModelData)
				throw new ArgumentException("The equationWithBetterFit equation does not fit the data it was modelled to.");
			if(equationWithBetterFit.GoodnessOfFit <= equationWithWorseFit.GoodnessOfFit)
				throw new ArgumentException("The equationWithBetterFit equation is not a better fit than the equationWithWorseFit equation.");
			return IsEquationBetterFitSignificant(equationWithWorseFit.GoodnessOfFit, equationWithBetterFit.GoodnessOfFit, numberOfDataPoints, probability);
		}

		/// <summary>
		/// F-test on the difference between two R² values, one numerator degree of freedom and n−3
		/// denominator degrees. For example n=10, R² 0.8 and 0.9: F=0.1/(0.1/7)=7, compared with
		/// the critical F(1, 7).
		/// </summary>
		public bool IsEquationBetterFitSignificant(double goodnessOfFit1, double goodessOfFit2, int numberOfDataPoints, double probability)
		{
			double lowGoodnessOfFit = Math.Min(goodnessOfFit1, goodessOfFit2);
			double highGoodnessOfFit = Math.Max(goodnessOfFit1, goodessOfFit2);

			int denominatorDataPoints = numberOfDataPoints - 2 - 1;	// var 2 is the order of the equation (for N degree equation use N-1) / var 1 is the numerator degrees of freedom, which is always 1 for single variable regression.
			// With three or fewer points there are no denominator degrees of freedom, so the
			// result is false and the probability is not checked.
			if(denominatorDataPoints < 1)
				return false;
			if(probability <= 0 || probability >= 1)
				throw new ArgumentOutOfRangeException("The probability value must reside between 0.0 and 1.0 (exclusive)");

			// edge case check
			if(highGoodnessOfFit == 1 && lowGoodnessOfFit < 1)
				return true;

			double fValue = (highGoodnessOfFit - lowGoodnessOfFit) / ((1 - highGoodnessOfFit) / denominatorDataPoints);
			double minFValue = FTest.GetCriticalValue(probability, 1, denominatorDataPoints);
			return fValue >= minFValue;
		}
		#endregion

		//****************************************************************************************************************
		#region IPpcmDataAnalyzer Members
		public bool AnalyzeData(double confidence, double[] yValues, double[] xValues, PpcmCorrelationConstraint correlationConstraint, PpcmAnalyzeEquationTypes equationTypes, out IPpcmEquation bestFitEquation, out IPpcmDataAnalysisResults dataAnalysisResults, IPpcmProgressHandler progressHandler)
		{
			// Uses the linear equation's internal name as the preferred-equation list.
			return AnalyzeData(confidence, yValues, xValues, correlationConstraint, equationTypes, ppcm.EquationHelper.HelperEquationInternalName(PpcmAnalyzeEquationTypes.Linear), out bestFitEquation, out dataAnalysisResults, progressHandler);
		}

		public bool AnalyzeData(double confidence, double[] yValues, double[] xValues, PpcmCorrelationConstraint correlationConstraint, PpcmAnalyzeEquationTypes equationTypes, string preferredEquationList, out IPpcmEquation bestFitEquation, out IPpcmDataAnalysisResults dataAnalysisResults, IPpcmProgressHandler progressHandler)
		{
			// create the PPCM data values
			IPpcmDataValues data = CreateDataValues(yValues, xValues, correlationConstraint);

			// focus the progress handling on this object irrespective of whether this function is indirectly
			// being called by another PpcmDataAnalyzer object.
			ProgressHandler = progressHandler;

			// create the helper equations
			IPpcmEquation[] equations = ppcm.EquationHelper.CreateEquations(equationTypes);

			// fire the OnEquationsCreated event
			if(onEquationsCreated != null)
			{
				AnalyzeDataEquationsCreatedEventArgs eventArgs = new AnalyzeDataEquationsCreatedEventArgs();
				eventArgs.EquationArray = equations;
				onEquationsCreated(this, eventArgs);
			}
			
			// perform the analysis (this also updates the ProgressHandler property of this object with values between 0 and 100)
			if(equations.Length == 0)
				dataAnalysisResults = AnalyzeUnivariateData(confidence, data);
			else
				dataAnalysisResults = AnalyzeUnivariateData(data, equations, confidence);

			// get the best fit equation
			bestFitEquation = dataAnalysisResults.GetBestFitEquation(preferredEquationList, ppcm.EquationEquivalenceConfidence);
			// False when the run was cancelled, or when equations were requested but none was
			// chosen as the best fit; a correlation-only run with no equations returns true.
			if(dataAnalysisResults.AnalysisCancelled || (equations.Length > 0 && bestFitEquation == null))
				return false;

			return true;
		}

		/// <summary>
		/// Builds the multivariate data wrapper and returns the stepwise selection result as it is,
		/// including a cancelled result.
		/// </summary>
		IPpcmMultivariateDataAnalysisResults IPpcmDataAnalyzer.AnalyzeMultivariateData(double[] yValues, double[,] xValues, PpcmCorrelationConstraint[] correlationConstraints, double requiredContributionProbability)
		{
			// create the PPCM data values
			IPpcmMultivariateDataValues data = CreateMultivariateDataValues(yValues, xValues, correlationConstraints);
			
			// perform the analysis (this also updates the ProgressHandler property of this object with values between 0 and 100)
			IPpcmMultivariateDataAnalysisResults dataAnalysisResults = AnalyzeMultivariateData(data, requiredContributionProbability);

			return dataAnalysisResults;
		}
		
		/// <summary>
		/// Passes each variable's Values array to LinearRegression and copies its status,
		/// intercept, coefficients and their standard deviations into a result object.
		/// </summary>
		IPpcmLinearRegressionResult IPpcmDataAnalyzer.LinearRegression(double[] dependantVariableValues, IIndependantVariableValues[] independantVariableValues)
		{
			double[][] independantValues = new double[independantVariableValues.Length][];
			for(int i = 0; i < independantVariableValues.Length; ++i)
				independantValues[i] = independantVariableValues[i].Values;
			LinearRegression linReg = new LinearRegression(dependantVariableValues, independantValues);
			LinearRegression.LinearRegressionResults lrRes = linReg.GetResults();
			IPpcmLinearRegressionResultPrivate res = new PpcmLinearRegressionResult();
			res.AnalyzedOk = lrRes.ok;
			res.ErrorMessage = lrRes.errorMsg;
			res.Initialize(lrRes.intercept, lrRes.interceptSd, lrRes.coeff, lrRes.coeffSd);
			return res;
		}
		
		/// <summary>
		/// Every array must be non-null and all three must have the same length.
		/// </summary>
		IPpcmWeightedLinearRegressionResult IPpcmDataAnalyzer.WeightedLinearRegression(double[] yValues, double[] xValues, double[] weights)
		{
			if(yValues == null)
			{
				throw new ArgumentNullException("yValues");
			}
			if(xValues == null)
			{
				throw new ArgumentNullException("xValues");
			}
			if(weights == null)
			{
				throw new ArgumentNullException("weights");
			}
			if(yValues.Length != xValues.Length || yValues.Length != weights.Length)
			{
				throw new ArgumentException("The arrays passed to WeightedLinearRegression must all be the same length.");
			}

			// Design matrix: row 0 is all ones for the intercept term and row 1 holds the x
			// values.
			double[,] indipendantVariableValues = new double[2, xValues.Length];
			for(int i = 0; i < xValues.Length; ++i)
			{
				indipendantVariableValues[0, i] = 1;
				indipendantVariableValues[1, i] = xValues[i];
			}
			WeightedLinearRegression linReg = new WeightedLinearRegression();
			WeightedLinearRegressionResult lrRes = linReg.GetResults(yValues, indipendantVariableValues, weights);
			IPpcmWeightedLinearRegressionResultPrivate res = new PpcmWeightedLinearRegressionResult();
			res.AnalyzedOk = lrRes.Ok;
			res.ErrorMessage = lrRes.ErrorMsg;
			res.Intercept = lrRes.Intercept;
			// The gradient is read from Coefficients(0), separately from the Intercept property.
			res.Gradient = lrRes.Coefficients(0);
			return res;
		}
		
		/// <summary>
		/// Optional settings come as "name=value" pairs separated by ';' (for example "a=1;b=2").
		/// Each name is matched case-insensitively against the non-public instance properties of
		/// the detector, names with no match are skipped, and values are converted to the
		/// property's type.
		/// </summary>
		public IPpcmTrendChangePoint FindLastChangePoint(double[] y, double[] x, PpcmAnalyzeEquationTypes equationTypes, IPpcmChangePointDetectorEventHandler eventHandler, string changePointDetectorPropertyValues)
		{
			PpcmChangePointDetector ppcmChangePointDetector = new PpcmChangePointDetector(this);
			if(changePointDetectorPropertyValues != null && changePointDetectorPropertyValues != "")
			{
				try
				{
					string[] propertyValues = changePointDetectorPropertyValues.Split(new char[] {';'}, StringSplitOptions.RemoveEmptyEntries);
					for(int i = 0; i < propertyValues.Length; ++i)
					{
						string propertyName = QString.GetTextBeforeFirstToken(propertyValues[i], '=', "").Trim();
						string propertyValue = QString.GetTextAfterFirstToken(propertyValues[i], '=').Trim();

						PropertyInfo propInfo = typeof(PpcmChangePointDetector).GetProperty(propertyName, BindingFlags.Instance|BindingFlags.NonPublic|BindingFlags.IgnoreCase);
						if(propInfo != null)
						{
							object objValue = Convert.ChangeType(propertyValue, propInfo.PropertyType, null);
							propInfo.SetValue(ppcmChangePointDetector, objValue, null);
						}
					}
				}
				catch(Exception e)
				{
					throw new ApplicationException("Error while attempting to customise the properties of PpcmChangePointDetector during FindLastChangePoint().\r\nError is : " + e.Message + "\r\nchangePointDetectorPropertyValues string is : " + changePointDetectorPropertyValues, e);

				}
			}
			IPpcmTrendChangePoint trendChangePoint;
			trendChangePoint = ppcmChangePointDetector.Execute(y, x, equationTypes, eventHandler);
			return trendChangePoint;
		}
		
		public void GenerateSimplifictionOfCurve(double[] yValues, double[] xValues, double allowedError, out double[] simplifiedYValues, out double[] simplifiedXValues)
		{
			// Checks the input before simplifying and the output afterwards, so an empty or
			// mismatched result throws.
			CheckArrays(yValues, xValues);
			PpcmCurveSimplifier.GenerateSimplifictionOfCurve(yValues, xValues, allowedError, this, out simplifiedYValues, out simplifiedXValues);
			CheckArrays(simplifiedYValues, simplifiedXValues);
		}
		#endregion

		//****************************************************************************************************************
		#region Private Properties
		IPpcm IPpcmDataAnalyzerPrivate.Ppcm
		{
			// Explicit implementation, so the Ppcm instance is visible only through the private
			// interface.
			get {return ppcm;}
		}
		#endregion

		//****************************************************************************************************************
		#region Private Events
		event AnalyzeDataEquationsCreated IPpcmDataAnalyzerPrivate.OnEquationsCreated
		{
			// Explicit event accessors forward to the private delegates that the analysis methods
			// raise.
			add {onEquationsCreated += value;}
			remove {onEquationsCreated -= value;}
		}

		event AnalyzeDataCorrelationCalculated IPpcmDataAnalyzerPrivate.OnCorrelationCalculated
		{
			add {onCorrelationCalculated += value;}
			remove {onCorrelationCalculated -= value;}
		}

		event AnalyzeDataBeforeNlrExecute IPpcmDataAnalyzerPrivate.BeforeNlrExecute
		{
			add {beforeNlrExecute += value;}
			remove {beforeNlrExecute -= value;}
		}
		#endregion
	}
}
