/// <summary>
/// The chat lines an ally can post; each has its own message prefab in ChatRoomManager.
/// </summary>
public enum ChatRoomMessageType
{
    HealMeFirst,
    UseYourSkills,
    Noob,
    SlowHand,
    HealTheWrongGuy,
    RecoverStun,
    AssBurning
}
