using Garretor.Entities;
using Garretor.Repositories;
using System.Collections.Generic;
using System.Linq.Expressions;
using System.Threading.Tasks;

namespace Garretor.Dispenser.Managers.SQLiteManagers
{
    /// <summary>
    /// Asynchronous data access for one entity type, which must have a parameterless constructor.
    /// </summary>
    public interface ISQLiteManager<TEntity>
        where TEntity : Entity, new()
    {
        /// <summary>
        /// ORM Repository
        /// </summary>
        IRepository Repository { get; }

        /// <summary>
        /// 添加
        /// </summary>
        /// <param name="entity"></param>
        /// <returns></returns>
        Task InsertAsync(TEntity entity);

        /// <summary>
        /// 添加
        /// </summary>
        /// <param name="entities"></param>
        /// <returns></returns>
        Task InsertManyAsync(List<TEntity> entities);

        /// <summary>
        /// 新增並刪除Config設定時間範圍外資料
        /// </summary>
        /// <param name="entity"></param>
        /// <param name="delPredicate"></param>
        /// <param name="svSum"></param>
        /// <returns></returns>
        Task InsertAndDeleteAsync(TEntity entity, Expression<System.Func<TEntity, bool>> delPredicate, int svSum);

        /// <summary>
        /// 修改
        /// </summary>
        /// <param name="entity"></param>
        /// <returns></returns>
        Task UpdateAsync(TEntity entity);

        /// <summary>
        /// 修改
        /// </summary>
        /// <param name="entities"></param>
        /// <returns></returns>
        Task UpdateManyAsync(List<TEntity> entities);

        /// <summary>
        /// 取得資料
        /// </summary>
        /// <param name="id"></param>
        /// <returns></returns>
        Task<TEntity> GetAsync(long id);

        /// <summary>
        /// 取得資料
        /// </summary>
        /// <param name="predicate"></param>
        /// <returns></returns>
        Task<TEntity> GetAsync(Expression<System.Func<TEntity, bool>> predicate);

        /// <summary>
        /// 取得資料數
        /// </summary>
        /// <param name="predicate"></param>
        /// <returns></returns>
        Task<long> GetCountAsync(Expression<System.Func<TEntity, bool>> predicate);

        /// <summary>
        /// 取得清單
        /// </summary>
        /// <param name="pageIndex"></param>
        /// <param name="pageSize"></param>
        /// <returns></returns>
        Task<List<TEntity>> GetListAsync(int pageIndex, int pageSize = 10);

        /// <summary>
        /// 取得清單和總數
        /// </summary>
        /// <param name="pageIndex"></param>
        /// <param name="pageSize"></param>
        /// <returns></returns>
        Task<(List<TEntity>, long)> GetListAndCountAsync(int pageIndex, int pageSize = 10);

        /// <summary>
        /// 取得清單和總數
        /// </summary>
        /// <param name="predicate"></param>
        /// <param name="orderBy"></param>
        /// <param name="pageIndex"></param>
        /// <param name="pageSize"></param>
        /// <returns></returns>
        Task<(List<TEntity>, long)> GetListAndCountAsync(
            Expression<System.Func<TEntity, bool>> predicate,
            System.Action<IOrderBy<TEntity>> orderBy,
            int pageIndex = 0,
            int pageSize = 50);

        /// <summary>
        /// 删除
        /// </summary>
        /// <param name="id"></param>
        /// <returns></returns>
        Task DeleteAsync(long id);

        /// <summary>
        /// 刪除
        /// </summary>
        /// <param name="ids"></param>
        /// <returns></returns>
        Task DeleteManyAsync(List<long> ids);

        /// <summary>
        /// 刪除
        /// </summary>
        /// <param name="delPredicate"></param>
        /// <returns></returns>
        Task DeleteAsync(Expression<System.Func<TEntity, bool>> delPredicate);

        /// <summary>
        /// 刪除Config設定時間範圍外資料
        /// </summary>
        /// <param name="delPredicate"></param>
        /// <param name="svSum"></param>
        /// <returns></returns>
        Task DeleteAsyncByConfig(Expression<System.Func<TEntity, bool>> delPredicate, int svSum);
    }
}
