/*
 * Orders three pitch speeds as 0, 1 and 2, from Slow to Fast.
 */
namespace HomeRunDerby
{
	public enum PitchSpeed
	{
		Slow = 0,
		Normal = 1,
		Fast = 2
	}
}
