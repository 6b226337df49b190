// Stand-in for a FreeSql database handle, which no registry here serves: a SQLite database
// reached through linq2db over Microsoft.Data.Sqlite.
using LinqToDB;
using LinqToDB.Data;
using LinqToDB.DataProvider.SQLite;

/// <summary>
/// The database handle for one SQLite connection string.
/// </summary>
public sealed class SQLiteFreeSql : IFreeSql
{
    private readonly DataOptions _options;

    /// <summary>
    /// 构造函数
    /// </summary>
    /// <param name="connectionString">SQLite connection string, e.g. "Data Source=disp.db"</param>
    public SQLiteFreeSql(string connectionString)
    {
        _options = new DataOptions().UseSQLite(connectionString, SQLiteProvider.Microsoft);
    }

    /// <summary>
    /// Opens a new connection to the database; the caller disposes it.
    /// </summary>
    public DataConnection CreateConnection()
    {
        return new DataConnection(_options);
    }
}
