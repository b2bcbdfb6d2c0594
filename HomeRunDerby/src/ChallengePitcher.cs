/*
 * Lists eight challenge pitchers numbered from 1, so the default value 0 names none of them.
 */
namespace HomeRunDerby
{
	public enum ChallengePitcher
	{
		Regular=1,
		Jewels=2,
		Cowboy=3,
		Surfer=4,
		Norris=5,
		Bling = 6,
        GothGirl = 7,
		Skater = 8,
	}
}
