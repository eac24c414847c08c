/// <summary>
/// The values follow the order: Right 0, Left 1, Up 2, Down 3.
/// </summary>
public enum Buttons {
	Right,
	Left,
	Up,
	Down
}
