// Stand-in for the XInput gamepad wrapper: the host sets the state of pads One to Four; any other
// index reads as a pad that is not connected, with nothing pressed.
namespace XInputDotNetPure {
	public enum PlayerIndex { One, Two, Three, Four }

	public enum ButtonState { Released, Pressed }

	public struct GamePadButtons {
		public ButtonState A, Y, Start, LeftShoulder, RightShoulder;
	}

	public struct GamePadTriggers {
		public float Right;
	}

	public struct GamePadThumbStick {
		public float X, Y;
	}

	public struct GamePadThumbSticks {
		public GamePadThumbStick Left, Right;
	}

	public struct GamePadState {
		public bool IsConnected;
		public GamePadButtons Buttons;
		public GamePadTriggers Triggers;
		public GamePadThumbSticks ThumbSticks;
	}

	public static class GamePad {
		public static GamePadState[] states = new GamePadState[4];

		public static GamePadState GetState(PlayerIndex playerIndex){
			int i = (int)playerIndex;
			return i >= 0 && i < states.Length ? states[i] : new GamePadState();
		}
	}
}
