namespace Chronoblast
{
    /// <summary>
    /// The stages as Config.CurrentLevel numbers them, from 1.
    /// </summary>
    public enum eLevels
    {
        LEVEL_1 = 1,
        LEVEL_2,
        LEVEL_3,
        LEVEL_4,
        LEVEL_5
    }
}
