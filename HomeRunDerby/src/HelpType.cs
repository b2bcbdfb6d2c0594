/*
 * Names three help kinds, numbered implicitly 0 to 2 in declaration order.
 */
namespace HomeRunDerby
{
	public enum HelpType
	{
		HowToPlay,
		Credits,
		AvatarGolf
	}
}
