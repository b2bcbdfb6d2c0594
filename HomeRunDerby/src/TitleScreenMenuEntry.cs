/*
 * Five title menu entries; Play is 0 and the rest count up to ExitGame as 4.
 */
namespace HomeRunDerby
{
	public enum TitleScreenMenuEntry
	{
		Play = 0,
		HighScore,
		Options,
		Purchase,
		ExitGame
	}
}
