/*
 * Drives the expression evaluator the way the interpreter drives it. Variables are passed as
 * "name=value" lines; InfixToRP turns the expression into reverse Polish with those variables, and
 * EvaluateRP computes the result.
 */
using System;
using Borland.Vcl;
using Xunit;
using Script = SylphScript.Units.SylphScript;

namespace SylphNet.Tests
{
	/// <summary>The expression evaluator, driven as the interpreter drives it: InfixToRP with the variables, then EvaluateRP.</summary>
	public class ScriptTests
	{
		private static double Eval(string Expression, params string[] Variables)
		{
			TStringList Vars = new TStringList();
			foreach (string V in Variables) Vars.Add(V);
			return Script.EvaluateRP(Script.InfixToRP(Expression, Vars));
		}

		[Theory]
		[InlineData("1+2*3", 7)]
		[InlineData("(1+2)*3", 9)]
		[InlineData("10-4+3", 9)]
		[InlineData("8/2*2", 8)]
		[InlineData("2^3", 8)]
		[InlineData("7%3", 1)]
		[InlineData("-2*3", -6)]
		[InlineData("0.5+0.25", 0.75)]
		public void ArithmeticFollowsPrecedenceAndParentheses(string Expression, double Expected)
		{
			// Compared to six decimal places, which covers fractional results such as 0.75.
			Assert.Equal(Expected, Eval(Expression), 6);
		}

		[Fact]
		public void MinusAfterClosingBracketSubtracts()
		{
			Assert.Equal(2, Eval("(x)-1", "x=3"));
			Assert.Equal(-5, Eval("2*-x+1", "x=3"));  // a leading minus negates a name or a bracket
			Assert.Equal(-9, Eval("-(1+2)*3"));
		}

		[Theory]
		[InlineData("1 < 2", -1)]
		[InlineData("2 < 1", 0)]
		[InlineData("2 >= 2", -1)]
		[InlineData("2 =< 1", 0)]
		[InlineData("3 <> 3", 0)]
		[InlineData("3 != 4", -1)]
		[InlineData("(1 = 1) & 1", 1)]
		public void ComparisonsGiveMinusOneOrZero(string Expression, double Expected)
		{
			// True is -1 and false is 0; since (1 = 1) & 1 gives 1, & combines -1 and 1 bit by
			// bit.
			Assert.Equal(Expected, Eval(Expression));
		}

		[Theory]
		[InlineData("NOT 0", -1)]
		[InlineData("!0", -1)]
		[InlineData("1 + !0", 0)]
		[InlineData("1 < 2 AND 3 > 4", 0)]
		[InlineData("1 < 2 or 3 > 4", -1)]
		public void LogicalOperatorsAndUnaryNot(string Expression, double Expected)
		{
			// ! binds before +, so "1 + !0" is 1 + (-1), which is 0.
			Assert.Equal(Expected, Eval(Expression));
		}

		[Fact]
		public void VariablesAreLookedUpByNameAndMissingOnesAreZero()
		{
			// "Day" finds "day", so lookup ignores case. The missing name counts as 0, so the
			// result is 6 * 2 + 0 = 12.
			Assert.Equal(12, Eval("Day * 2 + missing", "day=6"));
			Assert.Equal(-1, Eval("__day1.txt_executed = 1", "__day1.txt_executed=1"));
			// ORDER begins with OR but is read as a name. It is unset, so it is 0 and the
			// comparison gives -1.
			Assert.Equal(-1, Eval("ORDER = 0"));
		}

		[Fact]
		public void UnparsableExpressionRaises()
		{
			// Only the message is checked, and it quotes the text that could not be parsed.
			Exception E = Assert.ThrowsAny<Exception>(() => Eval("1 + #"));
			Assert.Equal("Couldn't parse expression: #", E.Message);
		}
	}
}
