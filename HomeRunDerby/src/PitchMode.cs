/*
 * Two pitch states: HeldByPitcher is 0, the default, and Pitch is 1.
 */
namespace HomeRunDerby
{
	public enum PitchMode
	{
		HeldByPitcher = 0,
        Pitch = 1
    }
}
