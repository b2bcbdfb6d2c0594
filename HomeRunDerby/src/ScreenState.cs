namespace HomeRunDerby
{
	/// <summary>
	/// Different states a Screen can be in
	/// </summary>
	public enum ScreenState
	{
		TransitionOn,
		Active,
		TransitionOff,
		Hidden,
	}
}
