namespace HomeRunDerby
{
	using Microsoft.Xna.Framework;

	/// <summary>
	/// Provides a way for GameComponents and GameScreens to give verbose
	/// error message output.
	/// </summary>
	interface IMessageDisplay : IDrawable, IUpdateable
	{
		void ShowMessage(string message,
			params object[] parameters);
	}
}
