/*
 * Result objects for FTP operations. The base carries a settable status code, and the generic
 * subclass adds a read-only payload.
 */
namespace Garretor.Dispenser.Managers.FTPManager
{
    /// <summary>
    /// Ftp方法执行结果
    /// </summary>
    public class FtpExecuteResult
    {
        public FtpExecuteResult(FTPExecuteCode code)
        {
            Code = code;
        }
        /// <summary>
        /// 执行方法状态码
        /// </summary>
        public FTPExecuteCode Code { get; set; }
    }

    /// <summary>
    /// Ftp方法执行结果
    /// </summary>
    /// <typeparam name="TResult">返回数据类型</typeparam>
    public class FtpExecuteResult<TResult> : FtpExecuteResult
    {
        /// <summary>
        /// Copies only the code of inner and leaves Result at its default, which turns an untyped
        /// result into a typed one.
        /// </summary>
        public FtpExecuteResult(FtpExecuteResult inner)
            : base(inner.Code)
        { 
        }

        public FtpExecuteResult(FTPExecuteCode code, TResult result = default)
            : base(code)
        {
            Result = result;
        }
        /// <summary>
        /// 返回数据
        /// </summary>
        public TResult Result { get; }
    }
}
