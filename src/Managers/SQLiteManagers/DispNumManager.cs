using Garretor.Dispenser.Entities;
using Garretor.Repositories;

namespace Garretor.Dispenser.Managers.SQLiteManagers
{
    /// <summary>
    /// DispNumEntity 数据存储管理
    /// </summary>
    public class DispNumManager : SQLiteManager<DispNumEntity>
    {
        /// <summary>
        /// 构造函数
        /// </summary>
        /// <param name="repository"></param>
        public DispNumManager(IRepository repository)
            : base(repository)
        {
        }
    }
}
