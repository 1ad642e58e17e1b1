// Stands in for SQLite4Unity3d's SQLiteConnection, handing on to sqlite-net-pcl (namespace SQLite):
// tables are named after the class, columns after its properties. Update and Delete find the row by
// the property marked [SQLite4Unity3d.PrimaryKey], which sqlite-net itself does not see.
using System.Linq;
using System.Reflection;

namespace SQLite4Unity3d
{
    public class SQLiteConnection : SQLite.SQLiteConnection
    {
        public SQLiteConnection(string databasePath) : base(databasePath)
        {
        }

        public new int Update(object obj)
        {
            SQLite.TableMapping map = GetMapping(obj.GetType());
            PropertyInfo key = KeyOf(obj);
            SQLite.TableMapping.Column[] cols = map.Columns.Where(c => c.PropertyName != key.Name).ToArray();
            string sql = "update \"" + map.TableName + "\" set " + string.Join(", ", cols.Select(c => "\"" + c.Name + "\" = ?"))
                + " where \"" + key.Name + "\" = ?";
            return Execute(sql, cols.Select(c => c.GetValue(obj)).Concat(new[] { key.GetValue(obj) }).ToArray());
        }

        public new int Delete(object obj)
        {
            PropertyInfo key = KeyOf(obj);
            return Execute("delete from \"" + GetMapping(obj.GetType()).TableName + "\" where \"" + key.Name + "\" = ?", key.GetValue(obj));
        }

        private static PropertyInfo KeyOf(object obj)
        {
            return obj.GetType().GetProperties().First(p => p.IsDefined(typeof(PrimaryKeyAttribute), true));
        }
    }
}
