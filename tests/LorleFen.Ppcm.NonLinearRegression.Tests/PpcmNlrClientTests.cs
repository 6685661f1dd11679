/*
 * Fits equations through PpcmNlrClient, which calls an IPpcmNlrEquationEvaluator for Y and for the
 * derivatives by each coefficient at every X. It starts from the given coefficients, with
 * IterationLimit set to 10. One evaluator fits exactly, one has a coefficient with no effect, and
 * one throws, so the tests cover a good fit and each way a fit fails.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using LorleFen.Ppcm.NonLinearRegression;
using Xunit;

namespace LorleFen.Ppcm.NonLinearRegression.Tests
{
    public class PpcmNlrClientTests
    {
        // Y = A + B * e^(C * X), with its derivatives by A, B and C.
        class Exponential : IPpcmNlrEquationEvaluator
        {
            public void CalculatePoint(double x, double[] c, out double y, ref double[] dyda)
            {
                // e^(C·X) is computed once and shared by Y and the derivatives by B and C.
                double e = Math.Exp(c[2] * x);
                y = c[0] + c[1] * e;
                dyda[0] = 1;
                dyda[1] = e;
                dyda[2] = c[1] * x * e;
            }
        }

        // Its second coefficient has no effect on Y.
        class Degenerate : IPpcmNlrEquationEvaluator
        {
            public void CalculatePoint(double x, double[] c, out double y, ref double[] dyda)
            {
                y = c[0] * x;
                dyda[0] = x;
                // A zero derivative for the second coefficient gives the fit nothing to solve it
                // from, and the test expects SingularMatrixException for it.
                dyda[1] = 0;
            }
        }

        class Failing : IPpcmNlrEquationEvaluator
        {
            public void CalculatePoint(double x, double[] c, out double y, ref double[] dyda)
            {
                throw new InvalidOperationException("evaluator failed");
            }
        }

        static readonly double[] X = Enumerable.Range(0, 10).Select(i => (double)i).ToArray();
        /// <summary>
        /// Exact samples of 1 + 2e^(0.3x) at x 0..9, so the fit should recover A 1, B 2 and C 0.3
        /// with a coefficient of determination of 1.
        /// </summary>
        static readonly double[] Y = X.Select(x => 1 + 2 * Math.Exp(0.3 * x)).ToArray();

        static PpcmNlrClient Client(IPpcmNlrEquationEvaluator evaluator, int coefficients)
        {
            return new PpcmNlrClient(evaluator) { CoefficientCount = coefficients, IterationLimit = 10 };
        }

        [Fact]
        public void ExecuteFitsTheCoefficientsOfTheEquation()
        {
            PpcmNlrClient client = Client(new Exponential(), 3);
            // The starting coefficients 0.5, 1.5 and 0.25 are deliberately away from the true
            // ones.
            client.Execute(Y, X, null, new[] { 0.5, 1.5, 0.25 });

            double[] c = client.GetCoefficients();
            Assert.Equal(1, c[0], 3);
            Assert.Equal(2, c[1], 3);
            Assert.Equal(0.3, c[2], 4);
            Assert.Equal(1, client.GetCoefficientOfDetermination(), 6);
        }

        [Fact]
        public void BadInputAndFailedFitsRaiseTheirExceptions()
        {
            // Seven coefficients are refused when set; ten Y against five X give the data problem
            // message.
            Assert.Throws<ArgumentOutOfRangeException>(() => new PpcmNlrClient(new Exponential()).CoefficientCount = 7);
            Assert.Equal("Data problem.", Assert.Throws<ApplicationException>(
                () => Client(new Exponential(), 3).Execute(Y, X.Take(5).ToArray(), null, new[] { 1.0, 1, 1 })).Message);

            Assert.Throws<SingularMatrixException>(() => Client(new Degenerate(), 2).Execute(Y, X, null, new[] { 1.0, 1 }));

            ENlrException e = Assert.Throws<ENlrException>(() => Client(new Failing(), 1).Execute(Y, X, null, new[] { 1.0 }));
            // The evaluator's exception is wrapped twice inside ENlrException, so its message sits
            // two InnerExceptions down.
            Assert.Equal("evaluator failed", e.InnerException.InnerException.Message);

            // A missing measurement (NaN) makes chi-square NaN: the fit fails instead of iterating
            // for ever.
            double[] gap = (double[])Y.Clone();
            gap[4] = double.NaN;
            // Run on a worker task so that a fit that never returns fails the test after 30
            // seconds instead of hanging the run.
            Task<Exception> fit = Task.Run(() => Record.Exception(() => Client(new Exponential(), 3).Execute(gap, X, null, new[] { 0.5, 1.5, 0.25 })));
            Assert.True(fit.Wait(30000), "Execute did not return");
            Assert.IsType<ENlrException>(fit.Result);
        }
    }
}
