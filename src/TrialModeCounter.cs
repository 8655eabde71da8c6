namespace Chronoblast
{
    /// <summary>
    /// Game1 holds one for the trial mode; nothing calls a member of it.
    /// </summary>
    class TrialModeCounter
    {
    }
}
