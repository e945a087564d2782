/// <summary>
/// Difficulty of an AI unit; aircraft steer more sharply the harder the preset.
/// </summary>
public enum AritifitialInteligencePreset
{
    EASY,
    MEDIUM,
    HARD
}
