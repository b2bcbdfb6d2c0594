/*
 * Names two bat kinds, with Regular stored as 0 and Bonus as 1.
 */
namespace HomeRunDerby
{
	public enum BatType
	{
		Regular=0,
        Bonus=1
    }
}
