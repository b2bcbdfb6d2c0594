/*
 * Two swing outcomes, Homerun as 0 and Out as 1, so the default is Homerun.
 */
namespace HomeRunDerby
{
	public enum SwingResult
	{
		Homerun = 0,
		Out = 1,
	}
}
