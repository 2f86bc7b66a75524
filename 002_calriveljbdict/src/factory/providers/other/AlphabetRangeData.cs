/*
 * Holds one alphabet rule node: an operator, an integer to compare against, and a list of child
 * nodes, so rules can nest as a tree. BoolOp starts at 1, so an unset operator is 0, which matches
 * no named value.
 */
using System.Collections.Generic;

namespace calrivel.jbdict.factory.providers.other
{
	public enum BoolOp { LT = 1, LE, EQ, GT, GE, AND, OR, YES }
	
	public class AlphabetRangeData
	{
		BoolOp boolOp;
		int intCompareTo;
		List<AlphabetRangeData> boolExpr;

		public BoolOp BoolOp
		{
			get { return boolOp; }
			set { boolOp = value; }
		}
		public int IntCompareTo
		{
			get { return intCompareTo; }
			set { intCompareTo = value; }
		}
		public List<AlphabetRangeData> BoolExpr
		{
			get { return boolExpr; }
			set { boolExpr = value; }
		}
	}
}
