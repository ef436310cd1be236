namespace Output
{
    /// <summary>
    /// Describes how informational and error data is to be saved and displayed.
    /// </summary>
    public enum eLogInfoType : int
    {
        /// <summary>
        /// Log or output the information as a text message.
        /// </summary>
        MESSAGE = 0,
        /// <summary>
        /// Log or output the information as a series of delimited Hex byte values.
        /// </summary>
        BYTES,
        /// <summary>
        /// Log or output the information as a text message preceeded by the identification
        /// that the message is an error message.
        /// </summary>
        ERROR
    };

    /// <summary>
    /// Describes where informational and error data should be output.
    /// </summary>
    public enum eLogInfoOutput : int
    {
        /// <summary>
        /// Do not perform any output of the information.
        /// </summary>
        NONE = 0,
        /// <summary>
        /// Save the information in the log file only.
        /// </summary>
        FILE_ONLY = 1,
        /// <summary>
        /// Output the information to the screen only.
        /// </summary>
        SCREEN_ONLY = 2,
        /// <summary>
        /// Save the information to the log file and output it to the screen.
        /// </summary>
        BOTH_FILE_AND_SCREEN = (FILE_ONLY | SCREEN_ONLY)
    };
}
