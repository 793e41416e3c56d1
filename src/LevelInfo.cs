/// <summary>
/// Base for map entries: a fixed world number plus a completion flag.
/// </summary>
public abstract class LevelInfo
{
    public LevelInfo(int world)
    {
        World = world;
    }

    public int World { get; }

    public abstract bool IsDone { get; }
}
