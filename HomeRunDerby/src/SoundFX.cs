namespace HomeRunDerby
{
	   /// <summary>
	   /// Sounds that the game plays at different times and plays over itself
	   /// </summary>
	public enum SoundFX
	{
		
		HitWeak = 0,
		HitMedium = 1,
		HitStrong = 2,
		Whoosh0 = 3,
		Explos1 = 4,
		Explos2 = 5,
		Explos3 = 6,
		Explos4 = 7,
		ScoreboardSmash1 = 8,
		ScoreboardSmash2 = 9,
		PitchFast = 10,
		PitchRegular = 11,
		PitchSlow = 12,
		CrowdOH = 13,
		Boo = 14,
		CheerLoud = 15,
		CheerClap = 16
	}
}
