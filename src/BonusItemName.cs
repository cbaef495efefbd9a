/// <summary>
/// Four named bonus items, as plain enum constants numbered 0 to 3.
/// </summary>
public enum BonusItemName {EnergyDrink, EnergyBar, CustomShoes, CustomShoelaces}
