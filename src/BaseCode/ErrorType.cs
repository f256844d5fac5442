namespace BaseCode
{
    /// <summary>
    /// Kinds of StatusDataObject.ErrType. Plain values chosen here: None 0 (a good status), Error 1, Retry 2.
    /// </summary>
    public static class ErrorType
    {
        public const int None = 0;
        public const int Error = 1;
        public const int Retry = 2;
    }
}
