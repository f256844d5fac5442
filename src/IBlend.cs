/// <summary>
/// Exposes a read-only test result string.
/// </summary>
public interface IBlend
{

    string TestResult { get; }

}
