namespace Studio
{
    #region CLASS

    /// <summary>
    /// Logging class.
    /// 
    /// Messages passed to it are discarded.
    /// </summary>
    public static class DebugX
    {
        #region LOGS

        /// <summary>
        /// Accept a message; it is discarded.
        /// </summary>
        public static void Log(object p_message)
        {
        }

        /// <summary>
        /// Accept a warning message; it is discarded.
        /// </summary>
        public static void LogWarning(object p_message)
        {
        }

        /// <summary>
        /// Accept an error message; it is discarded.
        /// </summary>
        public static void LogError(object p_message)
        {
        }
        #endregion
    }
    #endregion
}
