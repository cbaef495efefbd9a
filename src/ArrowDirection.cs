/// <summary>
/// Eight directions ordered clockwise from Right, with diagonals between neighbouring axes.
/// </summary>
public enum ArrowDirection {Right, DownRight, Down, DownLeft, Left, UpLeft, Up, UpRight};
