using UnityEngine;

public class InputState : MonoBehaviour {

	public Directions direction = Directions.Right;

	/// <summary>
	/// True while the button's arrow key is held.
	/// </summary>
	public bool GetButtonValue (Buttons button) {
		switch (button) {
		case Buttons.Right:
			return Input.GetKey (KeyCode.RightArrow);
		case Buttons.Left:
			return Input.GetKey (KeyCode.LeftArrow);
		case Buttons.Up:
			return Input.GetKey (KeyCode.UpArrow);
		default:
			return Input.GetKey (KeyCode.DownArrow);
		}
	}
}
