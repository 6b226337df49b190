/*
 * Wraps a FluentFTP client for the dispenser's file transfers. Constructing the helper builds a
 * client from an FTPLinkConfig and stores it, together with the config, in static fields, so every
 * instance and static caller shares the last client created. Each static operation takes the
 * client as a parameter, connects it if it is not already connected, makes one FluentFTP call, and
 * lets any exception propagate to the caller.
 */
using FluentFTP;
using System;
using System.IO;
using System.Text;

namespace Garretor.Dispenser.Managers.FTPManager
{
    public class FluentFTPHelper
    {
        /// <summary>
        /// Static, so each new helper overwrites the config that GetFtpClient reads, for all
        /// callers.
        /// </summary>
        private static FTPLinkConfig _netLinkConfig;

        /// <summary>
        /// 联机FTP
        /// </summary>
        public static FtpClient ftpClient = null;

        public FluentFTPHelper(FTPLinkConfig netLinkConfig)
        {
            _netLinkConfig = netLinkConfig;

            // Only builds the client; no connection is opened until the first operation.
            ftpClient = GetFtpClient();
        }

        #region 公用方法

        /// <summary>
        /// 初始化FtpClient
        /// </summary>
        /// <returns></returns>
        private static FtpClient GetFtpClient()
        {
            // Encoding.GetEncoding throws ArgumentException for a name the runtime does not know,
            // which aborts the constructor before ftpClient is replaced.
            var encoding = Encoding.GetEncoding(_netLinkConfig.Encoding);

            return new FtpClient(_netLinkConfig.LinkHost,
                                 _netLinkConfig.LinkUser,
                                 _netLinkConfig.LinkPass,
                                 _netLinkConfig.LinkPort,
                                 new FtpConfig
                                 {
                                     RetryAttempts = _netLinkConfig.RetryAttempts
                                 })
            {
                Encoding = encoding
            };
        }

        #endregion 公用方法

        #region 主业务

        #region Ftp_Client

        #region  下载

        /// <summary>
        /// 下载, localPath为全路径
        /// </summary>
        /// <param name="ftpClient"></param>
        /// <param name="remotePath">远程文件全路径: 含文件本身 如: /Fstp/Images/Avatar/FileName.bmp</param>
        /// <param name="localPath"> 本地缓存文件全路径: 含文件本身 如: D:/FTP/Images/Avatar/FileName.bmp</param>
        /// <returns><=0 执行异常  0 失败 1 成功></returns>
        public static FtpExecuteResult DownloadFile(FtpClient ftpClient, string remotePath, string localPath)
        {
            // Starts as Failed and switches to Succeed only for FtpStatus.Success. A Skipped or
            // Failed status leaves it Failed, while exceptions bypass the result entirely and
            // reach the caller.
            var result = new FtpExecuteResult(FTPExecuteCode.Failed);

            try
            {
                if (!ftpClient.IsConnected)
                    ftpClient.Connect();
               
                // FluentFTP takes the local path first and the remote path second, the reverse of
                // this method's parameter order.
                var status = ftpClient.DownloadFile(localPath, remotePath);

                if (status == FtpStatus.Success)
                {
                    result.Code = FTPExecuteCode.Succeed;
                }
            }
            catch(Exception ex)
            {
                throw ex;
            }
            return result;
        }

        #endregion 下载

        #region 上传

        /// <summary>
        /// 上传文件, 覆盖已有文件并创建远程目录
        /// </summary>
        /// <param name="ftpClient"></param>
        /// <param name="remotePath">远程文件全路径: 含文件本身 如: /Fstp/Images/Avatar/FileName.bmp</param>
        /// <param name="localPath"> 本地缓存文件全路径: 含文件本身 如: D:/FTP/Images/Avatar/FileName.bmp</param>
        /// <returns><=0 执行异常  0 失败 1 成功></returns>
        public static FtpExecuteResult UploadFile(FtpClient ftpClient, string remotePath, string localPath)
        {
            var result = new FtpExecuteResult(FTPExecuteCode.Failed);

            try
            {
                if (!ftpClient.IsConnected)
                    ftpClient.Connect();

                // Overwrite replaces an existing remote file, and true asks FluentFTP to create
                // any missing remote directories before uploading.
                var status = ftpClient.UploadFile(localPath, remotePath, FtpRemoteExists.Overwrite, true);

                if (status == FtpStatus.Success)
                {
                    result.Code = FTPExecuteCode.Succeed;
                }
            }
            catch (Exception ex)
            {
                throw ex;
            }
            return result;
        }

        #endregion 上传

        #region 获取目录文件

        /// <summary>
        /// 获取指定目录下所有文件
        /// </summary>
        /// <param name="ftpClient"></param>
        /// <param name="remoteDic"></param>
        /// <returns></returns>
        public static string[] GetRemoteDirectoryAllFiles(FtpClient ftpClient, string remoteDic)
        {
            var result = new string[] { } ;
           
            try
            {
                if (!ftpClient.IsConnected) ftpClient.Connect();

                // Returns the server's name listing for remoteDic, replacing the empty starting
                // array.
                result = ftpClient.GetNameListing(remoteDic);
            }
            catch (Exception ex)
            {
                throw ex;
            }
            return result;
        }

        #endregion 获取目录文件

        #region 判断远程目录文件是否存在

        public static Boolean ExistsRemoteFile(FtpClient ftpClient ,string remotePath)
        {
            try
            {
                if (!ftpClient.IsConnected) ftpClient.Connect();

                return ftpClient.FileExists(remotePath);
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }
        #endregion 判断远程目录文件是否存在

        #region 文件夹相关

        /// <summary>
        /// 创建文件夹
        /// </summary>
        /// <param name="remoteDic"></param>
        public static void CreateRemoteDirectory(FtpClient ftpClient, string remoteDic)
        {
            try
            {
                if (!ftpClient.IsConnected) ftpClient.Connect();

                // Checks first, so an existing directory is left as it is and the call can be
                // repeated.
                if (!ftpClient.DirectoryExists(remoteDic))
                {
                    ftpClient.CreateDirectory(remoteDic);
                }
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        /// <summary>
        /// 刷新文件夹文件
        /// </summary>
        /// <param name="remoteDic"></param>
        public static void RefreshRemoteDirectoryAllFiles(FtpClient ftpClient, string remoteDic)
        {
            try
            {
                if (!ftpClient.IsConnected) ftpClient.Connect();

                // Deleting and then recreating empties the directory. FluentFTP's DeleteDirectory
                // removes it with its contents, so every file inside is lost; a missing directory
                // is simply created.
                if (ftpClient.DirectoryExists(remoteDic))
                {
                    ftpClient.DeleteDirectory(remoteDic);
                }
                ftpClient.CreateDirectory(remoteDic);
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        #endregion 文件夹相关

        #endregion Ftp_Client

        #endregion 主业务
    }
}
