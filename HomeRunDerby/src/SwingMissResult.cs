/*
 * None is 0, the default; Early and Late follow implicitly as 1 and 2.
 */
namespace HomeRunDerby
{
	public enum SwingMissResult
	{
		None			= 0,
		Early				,
		Late				,
	}
}
