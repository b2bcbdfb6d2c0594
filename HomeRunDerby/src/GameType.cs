/*
 * Names four game types numbered 0 to 3, starting with Challenge.
 */
namespace HomeRunDerby
{
	public enum GameType
	{
		Challenge = 0,
		Local = 1,
		XboxLive = 2,
		SystemLink = 3
	}
}
