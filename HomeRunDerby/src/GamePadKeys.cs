/*
 * Numbers twenty-four gamepad inputs from 0 to 23: menu buttons, face buttons, directions and
 * triggers, then thumbstick axis limits, shoulders and stick clicks.
 */
namespace HomeRunDerby
{
	public enum GamePadKeys 
	{
		Start = 0,
		Back = 1,
		A = 2,
		B = 3,
		X = 4,
		Y = 5,
		Up = 6,
		Down = 7,
		Left = 8,
		Right = 9,
		LeftTrigger = 10,
		RightTrigger = 11,
		/// <summary>
		/// Each thumbstick axis gets two entries, one for its Min end and one for its Max end.
		/// </summary>
		ThumbstickLeftXMin = 12,
		ThumbstickLeftXMax = 13,
		ThumbstickLeftYMin = 14,
		ThumbstickLeftYMax = 15,
		ThumbstickRightXMin = 16,
		ThumbstickRightXMax = 17,
		ThumbstickRightYMin = 18,
		ThumbstickRightYMax = 19,
		LeftShoulder = 20,
		RightShoulder = 21,
		RightThumbstick = 22,
		LeftThumbstick = 23
	}
}
