/*
 * Three target colors numbered 0 to 2: Red, Green and Blue.
 */
namespace HomeRunDerby
{
	public enum TargetType
	{
		Red = 0,
		Green = 1,
		Blue = 2
	}
}
