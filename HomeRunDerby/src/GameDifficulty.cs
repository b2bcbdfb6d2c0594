/*
 * Orders three difficulty levels; Regular and Expert take 1 and 2 implicitly after Easy.
 */
namespace HomeRunDerby
{
	public enum GameDifficulty
	{
		Easy = 0,
		Regular,
		Expert		
	}
}
