/// <summary>
/// Fetch states, with Fetching as zero followed by Success and Failure.
/// </summary>
public enum StoreFetchingState
{
    Fetching = 0,
    Success = 1,
    Failure = 2,
}
