namespace HomeRunDerby
{
	/// <summary>
	/// HighscoresChanged delegate
	/// </summary>
	public delegate void HighscoresChanged(HighscoreComponent sender, 
		Highscore highestScore);
}
