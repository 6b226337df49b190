// Stand-in for the maker's Garretor.Repositories library, which no registry serves: the
// ordering that a caller applies to a repository query.
using System;
using System.Linq.Expressions;

namespace Garretor.Repositories
{
    /// <summary>
    /// Orders a repository query by one key.
    /// </summary>
    public interface IOrderBy<TEntity>
    {
        /// <summary>
        /// 升序
        /// </summary>
        void OrderBy<TKey>(Expression<Func<TEntity, TKey>> keySelector);

        /// <summary>
        /// 降序
        /// </summary>
        void OrderByDescending<TKey>(Expression<Func<TEntity, TKey>> keySelector);
    }
}
