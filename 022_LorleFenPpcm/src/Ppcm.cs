/*
 * Top-level entry object. It reports the file version, hands out data analyzers that receive its
 * singular-matrix setting, and lazily creates one statistics object and one equation helper,
 * reusing each afterwards. The equivalence-confidence setting is static, so every instance reads
 * and writes the same value.
 */
using System;
using System.Reflection;
using System.Diagnostics;
using LorleFen.Ppcm.Trace;

namespace LorleFen.Ppcm
{
	internal class Ppcm : IPpcm
	{
		#region Public Constructors

		public Ppcm ()
		{
		}

		#endregion

		#region IPpcm Interface Implementation

		string IPpcm.GetVersion ( )
		{
			// The version is read from the file the executing assembly was loaded from, so it is
			// the file version resource rather than the assembly version.
			string assemblyLocation = Assembly.GetExecutingAssembly().Location;
			FileVersionInfo fileVersionInfo = FileVersionInfo.GetVersionInfo (assemblyLocation);
			return fileVersionInfo.FileVersion;
		}

		IPpcmDataAnalyzer IPpcm.GetDataAnalyzer()
		{
			// Each call builds a new analyzer and passes it the current
			// GenerateSingularMatrixErrors flag at creation.
			IPpcmDataAnalyzer dataAnalyzer = new PpcmDataAnalyzer(this);
			dataAnalyzer.GenerateSingularMatrixErrors = this.generateSingularMatrixErrors;
			return dataAnalyzer;
		}

		IPpcmTrace IPpcm.Trace
		{
			get
			{
				return this.trace;
			}
			set
			{
				this.trace = value;

				// Assigning null turns tracing off without writing anything.
				if (this.trace != null)
				{
					this.trace.WriteLine ("Tracing is enabled in Ppcm.", PpcmTraceMessageType.Info);
				}
			}
		}

		IPpcmStatistics IPpcm.PpcmStatistics
		{
			get
			{
				if ( this.ppcmStatistics == null )
				{
					this.ppcmStatistics = new PpcmStatistics ( );
				}
				return this.ppcmStatistics;
			}
		}

		IPpcmEquationHelper IPpcm.EquationHelper
		{
			get
			{
				if ( this.ppcmEquationHelper == null )
				{
					this.ppcmEquationHelper = new PpcmEquationHelper ( );
				}

				return this.ppcmEquationHelper;
			}
		}

		public double EquationEquivalenceConfidence
		{
			get { return Ppcm.equationEquivalenceConfidence; }
			set { Ppcm.equationEquivalenceConfidence = value; }
		}

		/// <summary>
		/// Static, with a default of 0.99, and shared by all instances.
		/// </summary>
		private static double equationEquivalenceConfidence = 0.99d;

		bool IPpcm.GenerateSingularMatrixErrors
		{
			get { return this.generateSingularMatrixErrors; }
			set { this.generateSingularMatrixErrors = value; }
		}

		public void ThrowNestedException ( )
		{
			// Always ends by throwing an ApplicationException whose InnerException is a
			// NotSupportedException.
			try
			{
				throw new NotSupportedException ( "This is the inner exception" );
			}
			catch ( Exception ex )
			{
				throw new ApplicationException ( "This is the outer exception" , ex );
			}
		}

		#endregion

		#region Private Member Properties

		private IPpcmTrace trace = null;
		private IPpcmStatistics ppcmStatistics = null;
		private IPpcmEquationHelper ppcmEquationHelper = null;
		private bool generateSingularMatrixErrors = false;

		#endregion
	}
}
