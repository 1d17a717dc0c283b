/// <summary>
/// Two sound pocket kinds, Additive (0) and Subtractive (1), stored as int.
/// </summary>
public enum SoundPocketType : int
{
    Additive,
    Subtractive,
}
