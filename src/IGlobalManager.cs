using Garretor.Dispenser.Managers.FTPManagers;
using Garretor.Repositories;
using Microsoft.Extensions.Configuration;
using System.Threading.Tasks;

namespace Garretor.Dispenser
{
    /// <summary>
    /// A shared access point for configuration, the database, the main form and named manager
    /// instances.
    /// </summary>
    public interface IGlobalManager
    {
        /// <summary>
        /// 配置檔器
        /// </summary>
        IConfiguration Configuration { get; }

        /// <summary>
        /// ORM Repository
        /// </summary>
        IRepository Repository { get; }

        /// <summary>
        /// 應用程式設定
        /// </summary>
        DispConfig DispConfig { get; }

        /// <summary>
        /// 資料庫連線操作對象
        /// </summary>
        IFreeSql FreeSql { get; }

        /// <summary>
        /// 主視窗
        /// </summary>
        object MainForm { get; }

        /// <summary>
        /// FTP檔案流管理器
        /// </summary>
        IFTPFileStreamManager FTPFileStreamManager { get; }

        /// <summary>
        /// Initialize
        /// </summary>
        /// <param name="configuration"></param>
        /// <param name="dispConfig"></param>
        /// <param name="freeSql"></param>
        /// <param name="repository"></param>
        /// <param name="mainForm"></param>
        /// <returns></returns>
        Task SettingManager(
            IConfiguration configuration,
            DispConfig dispConfig,
            IFreeSql freeSql,
            IRepository repository,
            object mainForm);

        /// <summary>
        /// 儲存設定
        /// </summary>
        void SaveConfig();

        /// <summary>
        /// Instantiate Manager
        /// </summary>
        /// <typeparam name="TManager"></typeparam>
        /// <param name="managerName"></param>
        /// <param name="manager"></param>
        void InstantiateManager<TManager>(string managerName, TManager manager);

        /// <summary>
        /// Get Manager
        /// </summary>
        /// <typeparam name="TManager"></typeparam>
        /// <param name="managerName"></param>
        /// <returns></returns>
        TManager GetManager<TManager>(string managerName);
    }
}
