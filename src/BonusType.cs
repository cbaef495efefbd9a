/// <summary>
/// Two bonus categories, Timing and Angle, numbered 0 and 1.
/// </summary>
public enum BonusType {Timing, Angle}
