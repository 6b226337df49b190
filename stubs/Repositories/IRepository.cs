// Stand-in for the maker's Garretor.Repositories library, which no registry serves: the members
// that Garretor.Dispenser calls.
using System;
using System.Collections.Generic;
using System.Linq.Expressions;
using System.Threading.Tasks;
using Garretor.Entities;

namespace Garretor.Repositories
{
    /// <summary>
    /// Asynchronous storage of entities, each type in its own table.
    /// </summary>
    public interface IRepository
    {
        /// <summary>
        /// 新增，并设定实体的 Id
        /// </summary>
        Task InsertAsync<TEntity>(TEntity entity) where TEntity : Entity;

        /// <summary>
        /// 批量新增，并设定每个实体的 Id
        /// </summary>
        Task InsertManyAsync<TEntity>(List<TEntity> entities) where TEntity : Entity;

        /// <summary>
        /// 修改
        /// </summary>
        Task UpdateAsync<TEntity>(TEntity entity) where TEntity : Entity;

        /// <summary>
        /// 批量修改
        /// </summary>
        Task UpdateManyAsync<TEntity>(List<TEntity> entities) where TEntity : Entity;

        /// <summary>
        /// 依 Id 取得，不存在时为 null
        /// </summary>
        Task<TEntity> GetAsync<TEntity>(long id, bool noTracking) where TEntity : Entity;

        /// <summary>
        /// 取得第一笔符合条件的资料，不存在时为 null
        /// </summary>
        Task<TEntity> GetAsync<TEntity>(Expression<Func<TEntity, bool>> predicate, bool noTracking) where TEntity : Entity;

        /// <summary>
        /// 符合条件的资料数
        /// </summary>
        Task<long> GetCountAsync<TEntity>(Expression<Func<TEntity, bool>> predicate) where TEntity : Entity;

        /// <summary>
        /// 取得一页资料 (页码从 1 起) 和符合条件的总数
        /// </summary>
        Task<(List<TEntity>, long)> GetListAsync<TEntity>(Expression<Func<TEntity, bool>> predicate, Action<IOrderBy<TEntity>> orderBy, int pageIndex, int pageSize) where TEntity : Entity;

        /// <summary>
        /// 依 Id 删除
        /// </summary>
        Task DeleteAsync<TEntity>(long id) where TEntity : Entity;

        /// <summary>
        /// 依 Id 批量删除
        /// </summary>
        Task DeleteManyAsync<TEntity>(List<long> ids) where TEntity : Entity;

        /// <summary>
        /// 条件删除
        /// </summary>
        Task DeleteAsync<TEntity>(Expression<Func<TEntity, bool>> predicate) where TEntity : Entity;
    }
}
