using System.Net;

namespace Garretor.Dispenser.Managers.FTPManagers
{
    /// <summary>
    /// Transfers files over FTP. Every call reports success or failure as a bool.
    /// </summary>
    public interface IFTPFileStreamManager
    {
        /// <summary>
        /// 本地端
        /// </summary>
        IPEndPoint LocalEndpoint { get; }

        /// <summary>
        /// 下載檔
        /// </summary>
        /// <param name="LocalPath">本地檔路徑</param>
        /// <param name="RemotePath">遠端檔路徑</param>
        /// <returns></returns>
        bool FileDownload(string LocalPath, string RemotePath);

        /// <summary>
        /// 下載檔
        /// </summary>
        /// <param name="LocalCacheDirectory">本地端快取目錄位址</param>
        /// <param name="RemoteDirectory">遠端目錄位址</param>
        /// <param name="FileName">檔案名稱</param>
        /// <returns></returns>
        bool FileDownload(string LocalCacheDirectory, string RemoteDirectory, string FileName);

        /// <summary>
        /// 上傳檔
        /// </summary>
        /// <param name="LocalPath">本地檔路徑</param>
        /// <param name="RemotePath">遠端檔路徑</param>
        /// <returns></returns>
        bool FileUpload(string LocalPath, string RemotePath);

        /// <summary>
        /// 上傳檔
        /// </summary>
        /// <param name="LocalCacheDirectory">本地端快取目錄位址</param>
        /// <param name="RemoteDirectory">遠端目錄位址</param>
        /// <param name="FileName">檔案名稱</param>
        /// <returns></returns>
        bool FileUpload(string LocalCacheDirectory, string RemoteDirectory, string FileName);
    }
}
