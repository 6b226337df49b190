// Stand-in for the maker's Garretor.Entities library, which no registry serves: only what
// Garretor.Dispenser uses, mapped for the linq2db-backed Repository stand-in.
using LinqToDB.Mapping;

namespace Garretor.Entities
{
    /// <summary>
    /// Base of every stored entity: a long identity key that grows with insertion.
    /// </summary>
    public abstract class Entity
    {
        /// <summary>
        /// 主键，新增时由资料库产生
        /// </summary>
        [PrimaryKey, Identity]
        public long Id { get; set; }
    }
}
