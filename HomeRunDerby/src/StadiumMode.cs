/*
 * Two stadium modes, with Night as the default value 0 and Day as 1.
 */
namespace HomeRunDerby
{
	public enum StadiumMode
	{
		Night = 0,
		Day = 1
	}
}
