/*
 * Four target states, from Activate as 0 through Active and DeActivate to Off as 3.
 */
namespace HomeRunDerby
{
	public enum TargetMode
	{
		Activate = 0,
		Active = 1,
		DeActivate = 2,
		Off = 3
	}
}
