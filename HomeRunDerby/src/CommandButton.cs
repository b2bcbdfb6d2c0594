/*
 * Maps eight controller inputs to values 0 through 7: face buttons first, then sticks, then
 * triggers.
 */
namespace HomeRunDerby
{
	public enum CommandButton
	{
		A = 0,
		B = 1,
		X = 2,
		Y = 3,
		LeftStick = 4,
		RightStick = 5,
		LeftTrigger = 6,
		RightTrigger = 7
	}
}
