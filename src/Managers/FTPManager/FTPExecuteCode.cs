namespace Garretor.Dispenser.Managers.FTPManager
{
    /// <summary>
    /// FTP Execute Code
    /// </summary>
    public enum FTPExecuteCode
    {
        /// <summary>
        /// Succeed
        /// </summary>
        Succeed = 0,

        /// <summary>
        /// Failed
        /// </summary>
        Failed = 1
    }
}
