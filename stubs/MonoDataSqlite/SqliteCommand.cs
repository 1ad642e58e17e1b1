// Stands in for Mono.Data.Sqlite.SqliteCommand, handing on to Microsoft.Data.Sqlite (CommandText,
// Parameters.AddWithValue and Cancel are inherited).
namespace Mono.Data.Sqlite
{
    public class SqliteCommand : Microsoft.Data.Sqlite.SqliteCommand
    {
        public new SqliteDataReader ExecuteReader()
        {
            return new SqliteDataReader(base.ExecuteReader());
        }
    }
}
