// Stand-in for the maker's Garretor.Repositories library, which no registry serves: real storage
// in the database of an IFreeSql handle, through linq2db, which turns predicates and orderings
// into SQL.
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using System.Threading.Tasks;
using Garretor.Entities;
using LinqToDB;
using LinqToDB.Async;
using LinqToDB.Data;

namespace Garretor.Repositories
{
    /// <summary>
    /// Stores each entity type in a table of its own, created when the type is first used.
    /// </summary>
    public class Repository : IRepository
    {
        private readonly IFreeSql _freeSql;

        /// <summary>
        /// Entity types whose table is known to exist
        /// </summary>
        private readonly ConcurrentDictionary<Type, bool> _tables = new ConcurrentDictionary<Type, bool>();

        /// <summary>
        /// 构造函数
        /// </summary>
        /// <param name="freeSql">the database to store in</param>
        public Repository(IFreeSql freeSql)
        {
            _freeSql = freeSql;
        }

        /// <summary>
        /// Opens a connection, creating the entity's table on its first use.
        /// </summary>
        private DataConnection Open<TEntity>() where TEntity : Entity
        {
            var db = _freeSql.CreateConnection();
            _tables.GetOrAdd(typeof(TEntity), _ => db.CreateTable<TEntity>(tableOptions: TableOptions.CreateIfNotExists) != null);
            return db;
        }

        /// <summary>
        /// 新增，并设定实体的 Id
        /// </summary>
        public async Task InsertAsync<TEntity>(TEntity entity) where TEntity : Entity
        {
            await InsertManyAsync(new List<TEntity> { entity });
        }

        /// <summary>
        /// 批量新增，并设定每个实体的 Id
        /// </summary>
        public async Task InsertManyAsync<TEntity>(List<TEntity> entities) where TEntity : Entity
        {
            using var db = Open<TEntity>();
            foreach (var entity in entities)
            {
                entity.Id = await db.InsertWithInt64IdentityAsync(entity);
            }
        }

        /// <summary>
        /// 修改
        /// </summary>
        public async Task UpdateAsync<TEntity>(TEntity entity) where TEntity : Entity
        {
            await UpdateManyAsync(new List<TEntity> { entity });
        }

        /// <summary>
        /// 批量修改
        /// </summary>
        public async Task UpdateManyAsync<TEntity>(List<TEntity> entities) where TEntity : Entity
        {
            using var db = Open<TEntity>();
            foreach (var entity in entities)
            {
                await db.UpdateAsync(entity);
            }
        }

        /// <summary>
        /// 依 Id 取得，不存在时为 null; linq2db tracks no changes, so noTracking changes nothing
        /// </summary>
        public async Task<TEntity> GetAsync<TEntity>(long id, bool noTracking) where TEntity : Entity
        {
            return await GetAsync<TEntity>(e => e.Id == id, noTracking);
        }

        /// <summary>
        /// 取得第一笔符合条件的资料，不存在时为 null
        /// </summary>
        public async Task<TEntity> GetAsync<TEntity>(Expression<Func<TEntity, bool>> predicate, bool noTracking) where TEntity : Entity
        {
            using var db = Open<TEntity>();
            return await AsyncExtensions.FirstOrDefaultAsync(db.GetTable<TEntity>().Where(predicate));
        }

        /// <summary>
        /// 符合条件的资料数
        /// </summary>
        public async Task<long> GetCountAsync<TEntity>(Expression<Func<TEntity, bool>> predicate) where TEntity : Entity
        {
            using var db = Open<TEntity>();
            return await AsyncExtensions.LongCountAsync(db.GetTable<TEntity>().Where(predicate));
        }

        /// <summary>
        /// 取得一页资料和符合条件的总数; pages count from 1, and a page of 0 or below reads as page 1
        /// </summary>
        public async Task<(List<TEntity>, long)> GetListAsync<TEntity>(Expression<Func<TEntity, bool>> predicate, Action<IOrderBy<TEntity>> orderBy, int pageIndex, int pageSize) where TEntity : Entity
        {
            using var db = Open<TEntity>();
            var query = db.GetTable<TEntity>().Where(predicate);
            var total = await AsyncExtensions.LongCountAsync(query);

            var ordered = new OrderedQuery<TEntity>(query);
            orderBy(ordered);
            var page = ordered.Query.Skip((Math.Max(pageIndex, 1) - 1) * pageSize).Take(pageSize);

            return (await AsyncExtensions.ToListAsync(page), total);
        }

        /// <summary>
        /// 依 Id 删除
        /// </summary>
        public async Task DeleteAsync<TEntity>(long id) where TEntity : Entity
        {
            await DeleteAsync<TEntity>(e => e.Id == id);
        }

        /// <summary>
        /// 依 Id 批量删除
        /// </summary>
        public async Task DeleteManyAsync<TEntity>(List<long> ids) where TEntity : Entity
        {
            await DeleteAsync<TEntity>(e => ids.Contains(e.Id));
        }

        /// <summary>
        /// 条件删除
        /// </summary>
        public async Task DeleteAsync<TEntity>(Expression<Func<TEntity, bool>> predicate) where TEntity : Entity
        {
            using var db = Open<TEntity>();
            await db.GetTable<TEntity>().DeleteAsync(predicate);
        }

        /// <summary>
        /// The query that a caller's IOrderBy calls order.
        /// </summary>
        private sealed class OrderedQuery<TEntity> : IOrderBy<TEntity>
        {
            public OrderedQuery(IQueryable<TEntity> query)
            {
                Query = query;
            }

            public IQueryable<TEntity> Query { get; private set; }

            public void OrderBy<TKey>(Expression<Func<TEntity, TKey>> keySelector)
            {
                Query = Query.OrderBy(keySelector);
            }

            public void OrderByDescending<TKey>(Expression<Func<TEntity, TKey>> keySelector)
            {
                Query = Query.OrderByDescending(keySelector);
            }
        }
    }
}
