/// <summary>
/// The values are +1 and -1, usable as the sign of an x direction.
/// </summary>
public enum Directions {
	Right = 1,
	Left = -1
}
