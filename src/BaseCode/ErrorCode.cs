namespace BaseCode
{
    /// <summary>
    /// Codes of StatusDataObject.ErrCode the client acts on. Plain value chosen here: InsufficientBalance 1.
    /// </summary>
    public static class ErrorCode
    {
        public const int InsufficientBalance = 1;
    }
}
