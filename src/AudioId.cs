/// <summary>
/// Each id is also the clip's file name under Resources/AudioClips.
/// </summary>
public enum AudioId
{
    hit,
    hurt,
    heal,
    dead
}
