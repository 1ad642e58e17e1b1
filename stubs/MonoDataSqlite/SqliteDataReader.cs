// Stands in for Mono.Data.Sqlite.SqliteDataReader: the rows of a query, read through
// Microsoft.Data.Sqlite's reader.
namespace Mono.Data.Sqlite
{
    /// <summary>
    /// Unlike Mono's reader (a DbDataReader, IDisposable), this has no base type or Dispose.
    /// </summary>
    public class SqliteDataReader
    {
        private readonly Microsoft.Data.Sqlite.SqliteDataReader reader;

        public SqliteDataReader(Microsoft.Data.Sqlite.SqliteDataReader reader)
        {
            this.reader = reader;
        }

        public int FieldCount
        {
            get { return reader.FieldCount; }
        }

        public object this[string name]
        {
            get { return reader[name]; }
        }

        public bool Read()
        {
            return reader.Read();
        }

        public object GetValue(int i)
        {
            return reader.GetValue(i);
        }

        public string GetName(int i)
        {
            return reader.GetName(i);
        }

        public void Close()
        {
            reader.Close();
        }
    }
}
