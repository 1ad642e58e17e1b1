using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using SQLite4Unity3d;
using UnityEngine;

namespace Assets.Scripts.Repository
{
    /// <summary>
    /// One table of the local database over SQLite4Unity3d: the table is named after the class and its
    /// rows are found for Update and Delete by the [PrimaryKey] property.
    /// </summary>
    public class DbRepository<T> where T : new()
    {
        private SQLiteConnection connection;

        /// <summary>
        /// Opens the database at path. On first use the file is not there yet, so the database that
        /// ships under StreamingAssets is copied to it.
        /// </summary>
        public void CreateDb(string path)
        {
            if (!File.Exists(path))
            {
                Directory.CreateDirectory(Path.GetDirectoryName(path));
                File.Copy(Application.streamingAssetsPath + "/db/fensaro-ydjp.db", path);
            }
            connection = new SQLiteConnection(path);
        }

        /// <summary>
        /// The matching rows as a list, so callers may delete while they iterate.
        /// </summary>
        public IEnumerable<TRow> Select<TRow>(Func<TRow, bool> predicate) where TRow : new()
        {
            return connection.Table<TRow>().Where(predicate).ToList();
        }

        /// <summary>
        /// The first matching row, null when none.
        /// </summary>
        public TRow SelectOne<TRow>(Func<TRow, bool> predicate) where TRow : new()
        {
            return connection.Table<TRow>().FirstOrDefault(predicate);
        }

        public int Insert(T row)
        {
            return connection.Insert(row);
        }

        public int Update(T row)
        {
            return connection.Update(row);
        }

        public int Delete(T row)
        {
            return connection.Delete(row);
        }

        public void CreateTable()
        {
            connection.CreateTable<T>();
        }

        public void Close()
        {
            connection.Close();
        }
    }
}
