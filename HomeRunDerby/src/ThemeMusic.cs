namespace HomeRunDerby
{
	/// <summary>
	/// Music that could be played over the course of the game
	/// </summary>
	public enum ThemeMusic
	{
		Regular = 0,
	}
}
