/*
 * Lists four collision kinds numbered 0 to 3, with None given the last value, 3.
 */
namespace HomeRunDerby
{
	public enum CollisionType
	{
		Ground = 0,
		Target = 1,
		ScoreBoard = 2,
		None = 3
	}
}
