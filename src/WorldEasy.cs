public partial class WorldEasy : World
{
    /// <summary>
    /// Does no setup of its own beyond the implicit base constructor call.
    /// </summary>
    public WorldEasy()
    {
    }

    public override string HumanName ()
    {
        return "Easy";
    }

    public override string PrefsKey ()
    {
        // Returns the same fixed key string on every call.
        return "best_level_passed";
    }
}
