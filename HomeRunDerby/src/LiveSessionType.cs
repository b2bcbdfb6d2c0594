namespace HomeRunDerby
{
	/// <summary>
	/// Types of Live Sessions
	/// </summary>
	public enum LiveSessionType
	{
		HighScores
	}
}
