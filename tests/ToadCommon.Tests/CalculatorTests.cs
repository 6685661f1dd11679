using System;
using System.Collections;
using System.Linq;
using System.Reflection;
using Xunit;

namespace Quest.Toad.Common.Tests
{
	/// <summary>
	/// The expression calculator the data cleansing rules are evaluated with, from the plug-in as
	/// loaded: rules in the form the cleansing engine writes them, aggregates feeding the
	/// accumulators, and the errors the engine turns into its troubleshooting message.
	/// </summary>
	[Collection("Plug-in")] // one main window and plug-in layout: not in parallel
	public class CalculatorTests
	{
		private static Assembly Plugin()
		{
			return ToadCommonPluginTests.Action("DataReport.DataReport").Invoker.ActionType.Assembly;
		}

		private static object Evaluate(string expression)
		{
			try
			{
				object calculator = Activator.CreateInstance(Plugin().GetType("Evaluant.Calculator.Expression"), expression);
				return calculator.GetType().GetMethod("Evaluate").Invoke(calculator, null);
			}
			catch (TargetInvocationException e)
			{
				throw e.InnerException;
			}
		}

		[Fact]
		public void RulesAsTheEngineWritesThemEvaluate()
		{
			Assert.Equal(7m, Evaluate("1 + 2 * 3"));
			Assert.Equal(true, Evaluate("BeginsWith('North','no') && IN('Tea','Coffee,Tea,') && BETWEEN(5,1,7)"));
			Assert.Equal(false, Evaluate("Contains('South','ou','Not') || EndsWith('Tea','x')"));
			Assert.Equal("Tea", Evaluate("NVL('','Tea')"));
			Assert.Equal("it's", Evaluate("Rtrim(Lower('IT\\'S  '), ' ')"));
			Assert.Equal(true, Evaluate("#01/31/2011# < AddMonths(#01/31/2011#, 1)"));
		}

		[Fact]
		public void AggregatesFeedTheAccumulatorOfTheirColumnAndKey()
		{
			Type accumulators = Plugin().GetType("Quest.Toad.DataCleansing.Accumulators");
			accumulators.GetMethod("Clear").Invoke(null, null);
			accumulators.GetProperty("CurrentColumn").SetValue(null, "total");
			Evaluate("Sum(5,'k1')");
			Evaluate("Sum(7.5,'k1')");
			Evaluate("Sum(11,'k2')");
			object acc = ((IDictionary)accumulators.GetProperty("AccumulatorDictionary").GetValue(null))["total*k1"];
			Assert.Equal(12.5, (double)acc.GetType().GetField("Total").GetValue(acc));
			Assert.Equal(2L, (long)acc.GetType().GetField("Count").GetValue(acc));
			Assert.Equal("Sum", acc.GetType().GetField("Function").GetValue(acc));
		}

		[Fact]
		public void BadExpressionsThrowEvaluationErrors()
		{
			Assert.Equal("EvaluationException", Assert.ThrowsAny<Exception>(() => Evaluate("1 +")).GetType().Name);
			Assert.Equal("EvaluationException", Assert.ThrowsAny<Exception>(() => Evaluate("'open")).GetType().Name);
			Assert.Equal("EvaluationException", Assert.ThrowsAny<Exception>(() => Evaluate("NoSuch(1)")).GetType().Name);
			Assert.ThrowsAny<ArgumentException>(() => Evaluate(""));
		}
	}
}
