namespace HomeRunDerby
{
	using Microsoft.Xna.Framework.Input;
	using Microsoft.Xna.Framework;

	/// <summary>
	/// Wrapper for Game state
	/// </summary>
	public static class InputHelper
	{		
		/// <summary>
		/// Singleton instance
		/// </summary>
		private static GamePads gamePads = new GamePads();

		/// <summary>
		/// Read only access for the GamePad information
		/// </summary>
		public static GamePads GamePads
		{
			get { return gamePads; }
		}
		
		/// <summary>
		/// Update the state of the gamePad
		/// </summary>
		public static void Update(Microsoft.Xna.Framework.Game game, KeyboardState keyState, GameTime gameTime)
		{
			gamePads.Update(game, keyState, gameTime);
		}
	}
}
