/*
 * Generic base class for entity stores that forwards each create, read, update and delete call to
 * an IRepository, with paging helpers ordered by descending Id. Its only logic of its own is a
 * retention rule. InsertAndDeleteAsync inserts a record, and then DeleteAsyncByConfig trims the
 * rows matching a predicate down to a given count, removing those with the lowest Ids first. All
 * members are virtual so that subclasses can replace individual operations.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using System.Threading.Tasks;
using Garretor.Entities;
using Garretor.Repositories;

namespace Garretor.Dispenser.Managers.SQLiteManagers
{
    /// <summary>
    /// SQLite数据存储管理
    /// </summary>
    /// <typeparam name="TEntity"></typeparam>
    public abstract class SQLiteManager<TEntity> : ISQLiteManager<TEntity>
        where TEntity : Entity, new()
    {
        /// <summary>
        /// Repository访问
        /// </summary>
        public IRepository Repository { get; }

        /// <summary>
        /// 构造函数
        /// </summary>
        /// <param name="repository"></param>
        public SQLiteManager(IRepository repository)
        {
            Repository = repository;
        }

        /// <summary>
        /// 添加记录
        /// </summary>
        /// <param name="entity"></param>
        public virtual async Task InsertAsync(TEntity entity)
        {
            await Repository.InsertAsync(entity);
        }

        /// <summary>
        /// 批量添加记录
        /// </summary>
        /// <param name="entities"></param>
        public virtual async Task InsertManyAsync(List<TEntity> entities)
        {
            await Repository.InsertManyAsync(entities);
        }

        /// <summary>
        /// 添加记录
        /// </summary>
        /// <param name="entity"></param>
        /// <param name="delPredicate">删除条件</param>
        /// <param name="svSum">保存条数</param>
        public virtual async Task InsertAndDeleteAsync(TEntity entity, Expression<Func<TEntity, bool>> delPredicate, int svSum)
        {
            // The insert happens before the trim, so the new row counts toward svSum if it matches
            // delPredicate. For example, with svSum 100 and 100 matching rows already stored, the
            // insert makes 101 and the trim removes one, the row with the lowest Id.
            await Repository.InsertAsync(entity);

            await DeleteAsyncByConfig(delPredicate, svSum);
        }

        /// <summary>
        /// 更新记录
        /// </summary>
        /// <param name="entity"></param>
        public virtual async Task UpdateAsync(TEntity entity)
        {
            await Repository.UpdateAsync(entity);
        }

        /// <summary>
        /// 批量更新记录
        /// </summary>
        /// <param name="entities"></param>
        public virtual async Task UpdateManyAsync(List<TEntity> entities)
        {
            await Repository.UpdateManyAsync(entities);
        }

        /// <summary>
        /// 获取单条记录
        /// </summary>
        /// <param name="id"></param>
        /// <returns></returns>
        public virtual async Task<TEntity> GetAsync(long id)
        {
            return await Repository.GetAsync<TEntity>(id, true);
        }

        /// <summary>
        /// 获取单条记录
        /// </summary>
        /// <param name="predicate"></param>
        /// <returns></returns>
        public virtual async Task<TEntity> GetAsync(Expression<Func<TEntity, bool>> predicate)
        {
            return await Repository.GetAsync(predicate, true);
        }

        /// <summary>
        /// 获取总记录数
        /// </summary>
        /// <param name="predicate"></param>
        /// <returns></returns>
        public virtual async Task<long> GetCountAsync(Expression<Func<TEntity, bool>> predicate)
        {
            return await Repository.GetCountAsync(predicate);
        }

        /// <summary>
        /// 获取记录集合
        /// </summary>
        /// <param name="pageIndex">页码</param>
        /// <param name="pageSize">页数</param>
        /// <returns></returns>
        public virtual async Task<List<TEntity>> GetListAsync(int pageIndex, int pageSize = 10)
        {
            // Matches every row, highest Id first, and discards the total count the repository
            // returns alongside the page.
            var (list, _) = await Repository.GetListAsync<TEntity>(pv => true, orderBy => orderBy.OrderByDescending(r => r.Id), pageIndex, pageSize);

            return list;
        }

        /// <summary>
        /// 获取记录集合、总记录数
        /// </summary>
        /// <param name="pageIndex">页码</param>
        /// <param name="pageSize">页数</param>
        /// <returns></returns>
        public virtual async Task<(List<TEntity>, long)> GetListAndCountAsync(int pageIndex, int pageSize = 10)
        {
            return await Repository.GetListAsync<TEntity>(pv => true, orderBy => orderBy.OrderByDescending(r => r.Id), pageIndex, pageSize);
        }

        /// <summary>
        /// 获取记录集合、总记录数
        /// </summary>
        /// <param name="predicate"></param>
        /// <param name="orderBy"></param>
        /// <param name="pageIndex">页码</param>
        /// <param name="pageSize">页数</param>
        /// <returns></returns>
        public virtual async Task<(List<TEntity>, long)> GetListAndCountAsync(Expression<Func<TEntity, bool>> predicate,
                                                                               Action<IOrderBy<TEntity>> orderBy,
                                                                               int pageIndex = 0, int pageSize = 50)
        {
            return await Repository.GetListAsync<TEntity>(predicate, orderBy, pageIndex, pageSize);
        }

        /// <summary>
        /// 删除单条记录
        /// </summary>
        /// <param name="id"></param>
        public virtual async Task DeleteAsync(long id)
        {
            await Repository.DeleteAsync<TEntity>(id);
        }

        /// <summary>
        /// 删除多条记录
        /// </summary>
        /// <param name="ids"></param>
        public virtual async Task DeleteManyAsync(List<long> ids)
        {
            await Repository.DeleteManyAsync<TEntity>(ids);
        }

        /// <summary>
        /// 条件删除
        /// </summary>
        /// <param name="delPredicate"></param>
        /// <returns></returns>
        public virtual async Task DeleteAsync(Expression<Func<TEntity, bool>> delPredicate)
        {
            await Repository.DeleteAsync(delPredicate);
        }

        /// <summary>
        /// 按配置删除
        /// </summary>
        /// <param name="delPredicate"></param>
        /// <param name="svSum"></param>
        /// <returns></returns>
        public virtual async Task DeleteAsyncByConfig(Expression<Func<TEntity, bool>> delPredicate, int svSum)
        {
            // Counts the rows matching delPredicate; nothing is deleted when that count is at most
            // svSum.
            var rdCount = await Repository.GetCountAsync(delPredicate);

            if (rdCount > svSum)
            {
                // The excess to delete: for example, 105 matching rows with svSum 100 gives 5.
                // Convert.ToInt32 throws OverflowException if the excess exceeds int.MaxValue, and
                // a negative svSum makes the excess larger than the row count.
                var dlCount = Convert.ToInt32(rdCount - svSum);

                // Fetches one page sized to the excess and ordered by ascending Id, so the
                // matching rows with the lowest Ids are the ones selected. Page index 1 is passed
                // to the repository as it is.
                var (list, _) = await Repository.GetListAsync<TEntity>(delPredicate, orderBy => orderBy.OrderBy(r => r.Id), 1, dlCount);

                var ids = list.Select(s => s.Id).ToList();

                // Skips the delete call when the page came back empty.
                if (ids.Count > 0)
                {
                    // Deletes by the Ids just read, so only the rows in this page are removed,
                    // even if more matching rows appeared after the count.
                    await Repository.DeleteManyAsync<TEntity>(ids);
                }
            }
        }
    }
}
