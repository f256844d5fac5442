/// <summary>
/// Body of the end request, which closes the ticket identified by Id.
/// </summary>
public class ClientEndGameRequest : ClientBaseRequest
{
    #region Properties
    /// <summary>
    /// Id of the ticket
    /// </summary>
    public long Id { get; set; }
    #endregion
}
