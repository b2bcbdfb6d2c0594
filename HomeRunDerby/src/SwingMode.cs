/*
 * Orders five swing phases implicitly, from Stance as 0 to SwingCompleted as 4.
 */
namespace HomeRunDerby
{
	public enum SwingMode
	{		
		Stance				= 0,
		SwingLoad			,
		SwingWait			,
		Swing				,
		SwingCompleted		,
	}
}
