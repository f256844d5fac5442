/// <summary>
/// A context that a context builder builds; no members.
/// </summary>
public interface IContext
{
}
