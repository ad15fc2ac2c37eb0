namespace ZalvoVik
{
    /// <summary>
    /// Codes that a Request gives when it reads a request XML.
    /// </summary>
    internal enum ErrorManager
    {
        /// <summary>
        /// The request was read without error.
        /// </summary>
        OK = 0,
        /// <summary>
        /// A RequestData holds no data.
        /// </summary>
        EMPTY_REQUEST = 520
    }
}
