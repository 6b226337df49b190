// Stand-in for the FreeSql ORM's IFreeSql handle, which no registry here serves: a database
// handle that opens linq2db connections for the Repository stand-in.
using LinqToDB.Data;

/// <summary>
/// A handle on one database.
/// </summary>
public interface IFreeSql
{
    /// <summary>
    /// Opens a new connection to the database; the caller disposes it.
    /// </summary>
    DataConnection CreateConnection();
}
