/*
 * Names three leaderboard kinds, implicitly numbered 0 to 2 from Local to Global.
 */
namespace HomeRunDerby
{
	public enum LeaderBoardType
	{
		Local,
		Friend,
		Global
	}
}
