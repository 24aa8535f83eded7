/*
 * Logical search operators; NAND and NOR follow the alias AndNot (3), so they take 4 and 5.
 */
namespace GALSATO.MarketServer.Core
{
	public enum enumLogicalSearchOperator
	{
		and = 0,
		or,
		not,
		andNot,
		And = and, AND = and, Or = or, OR = or, Not = not, NOT = not, AndNot = andNot,
		NAND, NOR
	}
}
