/// <summary>
/// A popup is a screen: the same members, under the name its implementers use.
/// </summary>
public interface IPopupScreen : IScreen
{
}
