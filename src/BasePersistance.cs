/// <summary>
/// Abstract base that holds a key, set once at construction, for derived classes to read.
/// </summary>
public abstract class BasePersistance
{
    #region variables

    protected string Key
    {
        get;
        // Private setter: subclasses can read Key but never reassign it.
        private set;
    }
    #endregion

    #region methods

    public BasePersistance( string key )
    {
        // Stored as given, with no null or empty check.
        Key = key;
    }

    #endregion
}
