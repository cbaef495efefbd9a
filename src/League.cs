/// <summary>
/// Enums the standard leagues.
/// </summary>
public enum League : int
{
    /// <summary>
    /// Explicit values fix each round's number even if members are reordered.
    /// </summary>
    Qualifying = 0,
    QuarterFinal = 1,
    SemiFinal = 2,
    Final = 3
}
