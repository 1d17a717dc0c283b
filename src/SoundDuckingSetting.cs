/// <summary>
/// Picks which sound groups get ducked; zero, DoNotDuck, is the default.
/// </summary>
public enum SoundDuckingSetting
{
    DoNotDuck = 0,
    OnlyDuckSFX,
    OnlyDuckMusic,
    DuckAll
}
