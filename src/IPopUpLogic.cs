/// <summary>
/// Contract for pop-up logic that can be opened and closed.
/// </summary>
public interface IPopUpLogic
{
   void Open();
   void Close();
}
