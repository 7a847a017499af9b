/// <summary>
/// One name for each fighter; HUDs, popups and damage calls find their fighter by it.
/// </summary>
public enum BattleCharacterName
{
    Healer,
    Warrior,
    Mage,
    Boss
}
