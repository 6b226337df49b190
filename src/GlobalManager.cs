/*
 * Process-wide singleton that holds the shared configuration, the database access objects, the
 * main form, and a registry of manager objects keyed by name. SettingManager must run before the
 * other members are used. It fills the properties and then builds the FTP stream manager, whose
 * constructor reads DispConfig back through Instance, so the order of assignment matters.
 * SaveConfig and GetManager depend on that setup and on earlier InstantiateManager calls.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using Garretor.Dispenser.Extensions;
using Garretor.Dispenser.Managers.FTPManagers;
using Garretor.Logging;
using Garretor.Repositories;
using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.Logging;

namespace Garretor.Dispenser
{
    public sealed class GlobalManager : IGlobalManager
    {
        private readonly ILogger _logger;
        private IConfiguration _configuration;

        /// <summary>
        /// 管理类字典
        /// </summary>
        private readonly Dictionary<string, object> _managers;

        /// <summary>
        /// GlobalManager单例
        /// </summary>
        private static readonly IGlobalManager _instance = new GlobalManager();

        /// <summary>
        /// 单例模式返回实例对象
        /// </summary>
        public static IGlobalManager Instance => _instance;

        /// <summary>
        /// 构造函数，私有化
        /// </summary>
        private GlobalManager()
        {
            _managers = new Dictionary<string, object>();

            _logger = LoggerFactory.Instance.CreateLogger<GlobalManager>();
        }

        /// <summary>
        /// 数据访问接口仓储
        /// </summary>
        public IRepository Repository { get; private set; }

        /// <summary>
        /// 配置文件
        /// </summary>
        public DispConfig DispConfig { get; private set; }
        
        /// <summary>
        /// FreeSql实例
        /// </summary>
        public IFreeSql FreeSql { get; private set; }

        /// <summary>
        /// 主 Form
        /// </summary>
        public object MainForm { get; internal set; }

        /// <summary>
        /// 配置文件
        /// </summary>
        public IConfiguration Configuration => _configuration;

        /// <summary>
        /// FTP 文件流管理器
        /// </summary>
        public IFTPFileStreamManager FTPFileStreamManager { get; private set; }

        /// <summary>
        /// 系统设置管理实体对象
        /// </summary>
        /// <param name="dispConfig">系统参数</param>
        /// <param name="freeSql">DB操作实例</param>
        /// <param name="repository">Repository操作实例</param>
        /// <param name="mainForm">mainForm</param>
        public async Task SettingManager(IConfiguration configuration, DispConfig dispConfig, IFreeSql freeSql, IRepository repository, object mainForm)
        {
            _configuration = configuration;
            DispConfig = dispConfig;
            FreeSql = freeSql;
            Repository = repository;
            MainForm = mainForm;

            // Must come after DispConfig is assigned: the FTPFileStreamManager constructor reads
            // GlobalManager.Instance.DispConfig and builds the FTP client only if FTPEnable is
            // true.
            FTPFileStreamManager = new FTPFileStreamManager();

            await Task.CompletedTask;
        }

        /// <summary>
        /// 管理类实例注册
        /// </summary>
        /// <typeparam name="TManager">类型参数</typeparam>
        /// <param name="managerName">Manager名称</param>
        /// <param name="manager">Manager实体</param>
        public void InstantiateManager<TManager>(string managerName, TManager manager)
        {
            // Dictionary.Add throws ArgumentException when the name is already registered and
            // ArgumentNullException for a null name, so each manager name can be registered only
            // once.
            _managers.Add(managerName, manager);
        }

        /// <summary>
        /// 保存配置文件
        /// </summary>
        public void SaveConfig()
        {
            _configuration.Set("DispConfig", DispConfig, "appsettings.json");
        }

        /// <summary>
        /// 获取指定管理类实例
        /// </summary>
        /// <typeparam name="TManager">类型参数</typeparam>
        /// <param name="managerName">Manager名称</param>
        /// <returns></returns>
        public TManager GetManager<TManager>(string managerName)
        {
            // Throws KeyNotFoundException for an unregistered name and InvalidCastException if the
            // stored object is not a TManager.
            return (TManager)_managers[managerName];
        }
    }
}
