/// <summary>
/// Three load states, with Loading as zero followed by Failed and Success.
/// </summary>
public enum IABStatus
{
    Loading = 0,
    Failed = 1,
    Success = 2,
}
