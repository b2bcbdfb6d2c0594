namespace HomeRunDerby
{
	/// <summary>
	/// Titles that the player could earn
	/// </summary>
	public enum Title
	{
		PlayerRookie,
		Default,
	}
}
