/// <summary>
/// A graphic's fill; no members.
/// </summary>
public interface IFill
{
}
