/*
 * Lists seven navigation sounds with explicit values 0 through 6.
 */
namespace HomeRunDerby
{
	public enum NavSound
	{
		Click = 0,
		Error = 1,
		Progress = 2,
		Rollover = 3,
		Awesome = 4,
		Awesome2 = 5,
		Unlock = 6
	}
}
