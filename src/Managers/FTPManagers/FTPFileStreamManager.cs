/*
 * Exposes boolean download and upload operations over the shared FTP client held in
 * FluentFTPHelper's static field. Each operation first checks that the source exists and returns
 * false if it does not, then prepares the destination directory and hands the transfer to the
 * helper. A return of true means these steps ran without an exception. Exceptions from the helper
 * or the file system reach the caller. Paths come either as full file paths or as a directory plus
 * a file name.
 */
using System;
using System.IO;
using System.Net;
using Garretor.Dispenser.Managers.FTPManager;
using FluentFTP;
using FTPLink = Garretor.Dispenser.Managers.FTPManager.FluentFTPHelper;


namespace Garretor.Dispenser.Managers.FTPManagers
{
    public class FTPFileStreamManager : IFTPFileStreamManager
    {
        public FTPFileStreamManager()
        {
            // Reads the config through the singleton, so GlobalManager.SettingManager must have
            // assigned DispConfig before this constructor runs.
            var dispConfig = GlobalManager.Instance.DispConfig;

            if (dispConfig.FTPEnable)
            {
                // The helper object is not kept; constructing it sets the static
                // FluentFTPHelper.ftpClient that every method below uses. When FTPEnable is false,
                // the client is not set here.
                new FTPLink(dispConfig.FTPLinkConfig);
            }
        }

        /// <summary>
        /// Return current ftp local endpoint
        /// </summary>
        public IPEndPoint LocalEndpoint
        {
            get
            {
                if (FTPLink.ftpClient != null)
                {
                    if (FTPLink.ftpClient.SocketLocalEndPoint != null)
                        return FTPLink.ftpClient.SocketLocalEndPoint;
                    else
                        return new IPEndPoint(0, 0);
                }
                else
                    return new IPEndPoint(0, 0);
            }
        }

        /// <summary>
        /// 下载文件
        /// </summary>
        /// <param name="LocalPath">本地文件目录路径 包含文件本身名称 D:/Cache/Images/FileName.bmp</param>
        /// <param name="RemotePath">远程文件目录路径 包含文件本身名称 /FTP/Images/SourceFileName.bmp</param>
        /// <returns></returns>
        public Boolean FileDownload(String LocalPath, String RemotePath)
        {
            try
            {
                //判断远程文件是否存在
                if (!FTPLink.ExistsRemoteFile(FTPLink.ftpClient, RemotePath))
                {
                    return false;
                }

                //判断本地目录是否存在
                var localdir = Path.GetDirectoryName(LocalPath);
                if (!Directory.Exists(localdir))
                {
                    Directory.CreateDirectory(localdir);
                }

                //下载文件
                FTPLink.DownloadFile(FTPLink.ftpClient, RemotePath, LocalPath);

                return true;
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        /// <summary>
        /// 下载文件
        /// </summary>
        /// <param name="LocalDirectory">本地缓存目录</param>
        /// <param name="RemoteDirectory">客户端文件目录</param>
        /// <param name="FileName">文件名</param>
        /// <returns>true成功 反之失败</returns>
        public Boolean FileDownload(String LocalDirectory, String RemoteDirectory, String FileName)
        {
            try
            {
                //判断远程文件是否存在
                if (!FTPLink.ExistsRemoteFile(FTPLink.ftpClient, Path.Combine(RemoteDirectory, FileName)))
                {
                    return false;
                }

                //判断本地目录是否存在
                if (!Directory.Exists(LocalDirectory))
                {
                    Directory.CreateDirectory(LocalDirectory);
                }

                //下载文件
                FTPLink.DownloadFile(FTPLink.ftpClient, Path.Combine(RemoteDirectory, FileName), Path.Combine(LocalDirectory, FileName));

                return true;
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        /// <summary>
        /// 上传文件
        /// </summary>
        /// <param name="LocalPath">本地文件目录路径 包含文件本身名称 D:/Cache/Images/FileName.bmp</param>
        /// <param name="RemotePath">远程文件目录路径 包含文件本身名称 /FTP/Images/FileName.bmp</param>
        /// <returns></returns>
        public Boolean FileUpload(String LocalPath, String RemotePath)
        {
            try
            {
                //判断本地目录是否存在
                if (!File.Exists(LocalPath))
                {
                    return false;
                }

                //判断远程目录是否存在
                var remoteParentDir = Path.GetDirectoryName(RemotePath);

                FTPLink.CreateRemoteDirectory(FTPLink.ftpClient, remoteParentDir);

                //上传文件
                FTPLink.UploadFile(FTPLink.ftpClient, RemotePath, LocalPath);

                return true;
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        /// <summary>
        /// 上传文件
        /// </summary>
        /// <param name="LocalCacheDirectory">本地文件目录</param>
        /// <param name="RemoteDirectory">服务端文件目录</param>
        /// <param name="FileName">文件名</param>
        /// <returns>true成功 反之失败</returns>
        public Boolean FileUpload(String LocalCacheDirectory, String RemoteDirectory, String FileName)
        {
            try
            {
                //判断本地目录是否存在
                if (!File.Exists(Path.Combine(LocalCacheDirectory, FileName)))
                {
                    return false;
                }

                //判断远程目录是否存在 不存在则创建
                FTPLink.CreateRemoteDirectory(FTPLink.ftpClient, RemoteDirectory);

                //上传文件
                FTPLink.UploadFile(FTPLink.ftpClient, Path.Combine(RemoteDirectory, FileName),
                    Path.Combine(LocalCacheDirectory, FileName));

                return true;
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }
    }
}
