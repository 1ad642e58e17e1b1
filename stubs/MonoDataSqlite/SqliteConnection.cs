// Stands in for Mono.Data.Sqlite.SqliteConnection (Mono's SQLite ADO.NET provider that Unity ships),
// handing on to Microsoft.Data.Sqlite.
namespace Mono.Data.Sqlite
{
    public class SqliteConnection : Microsoft.Data.Sqlite.SqliteConnection
    {
        public SqliteConnection(string connectionString) : base(connectionString)
        {
        }

        public new SqliteCommand CreateCommand()
        {
            return new SqliteCommand { Connection = this };
        }
    }
}
