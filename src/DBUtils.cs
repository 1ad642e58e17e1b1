/*
 * Keeps one SQLite connection to a .db file under StreamingAssets and builds SQL text to create,
 * drop, select, insert into, update and delete from tables. Table and column names are joined into
 * the statement text, while row values go through numbered @p0, @p1… parameters that the
 * two-argument ExecuteQuery binds. Every operation ends in ExecuteQuery, which reopens the
 * connection when it is null and hands the live reader back to the caller. CreateTable<T> and
 * Insert<T> both take the table name and column order from T's public fields, so they line up for
 * the same T.
 */
using Mono.Data.Sqlite;
using System;
using System.Collections.Generic;
using System.Data;
using System.Reflection;
using UnityEngine;

/// <summary>
/// Opens the SQLite file on Awake and releases the command, reader and connection on destroy or quit. Every
/// query method overwrites the shared command and reader fields, so only the last reader returned
/// is closed here.
/// </summary>
public class DBUtils : MonoBehaviour
{

    /// <summary>
    /// Singleton slot, filled lazily by _DBInstance; Awake does not set it, so a DBUtils added some
    /// other way is not stored here.
    /// </summary>
    public static DBUtils _dbInstance;
    /// <summary>
    /// Relative name without extension; OpenConnect puts the StreamingAssets folder in front and
    /// ".db" after it.
    /// </summary>
    private string dbName = "db/fensaro-ydjp";
    private SqliteConnection connection;
    private SqliteCommand command;
    private SqliteDataReader reader;
    public static DBUtils _DBInstance()
    {
        // When no instance is stored, a new GameObject named "DBUtils" gets this component;
        // AddComponent runs Awake at once, so the connection is already opened when the instance
        // is returned.
        if (_dbInstance == null)
        {
           _dbInstance = new GameObject("DBUtils").AddComponent<DBUtils>();
        }
        return _dbInstance;
    }
    private void Awake()
    {
        Debug.LogError("连接数据库  dbName==" + dbName);
        OpenConnect();
    }

    private void OnDestroy()
    {
        CloseDB();
    }
    // Use this for initialization
    void Start()
    {


    }
    //str:删除表的名称
    public SqliteDataReader DeleteTable(string tableName)
    {
        string sqlQuery = "DROP TABLE " + tableName;
        return ExecuteQuery(sqlQuery);
    }
    //str:要查询的表的名称
    public SqliteDataReader SelectFullTableData(string tableName)
    {
        string sqlQuery = "select * from " + tableName;
        return ExecuteQuery(sqlQuery);
    }
    /// <summary>
    /// Runs SELECT * on the table and flattens every row into one list, row by row and then column
    /// by column, each value passed through ToString; two rows of three columns give six strings,
    /// and the second row starts at index 3.
    /// </summary>
    public List<string> GetDataBySqlQuery(string tableName, string[] fields)
    {
        List<string> lstStrResult = new List<string>();
        string sqlQuery = "SELECT * FROM " + tableName;
        reader = ExecuteQuery(sqlQuery);
        while (reader.Read())
        {
            for (int i = 0; i < reader.FieldCount; i++)
            {
                lstStrResult.Add(reader.GetValue(i).ToString());
            }
        }
        return lstStrResult;
    }
    //tableName:表名  values:要查询的列名  fields:查询的条件名  condition:条件值
    public SqliteDataReader SelectData(string tableName, string[] values, string[] fields)
    {
        // fields alternates column name and value; for example, values {"a","b"} and fields
        // {"id","3","name","x"} give "select a , b from T where( id = @p0 and name = @p1 );" with
        // @p0 = "3" and @p1 = "x".
        List<string> parameters = new List<string>();
        string sqlQuery = "select " + values[0];
        for (int i = 1; i < values.Length; i++)
        {
            sqlQuery = sqlQuery + " , " + values[i];
        }
        sqlQuery = sqlQuery + " from " + tableName + " where( ";
        // The bound Length - 1 reads entries two at a time, so an odd trailing entry is left out.
        for (int i = 0; i < fields.Length - 1; i += 2)
        {
            //and后保留一个空格
            sqlQuery = sqlQuery + fields[i] + " = @p" + parameters.Count + " and ";
            parameters.Add(fields[i + 1]);
        }
        // Cuts off the last four characters, the trailing "and ", which leaves one space before
        // the closing ");".
        sqlQuery = sqlQuery.Substring(0, sqlQuery.Length - 4) + ");";
        return ExecuteQuery(sqlQuery, parameters);
    }
    /// <summary>
    /// Sends any statement through ExecuteReader, DDL and writes included, and stores the returned
    /// reader in the shared field as well as returning it.
    /// </summary>
    public SqliteDataReader ExecuteQuery(string queryString)
    {
        if (connection == null)
        {
            OpenConnect();
        }
        command = connection.CreateCommand();
        command.CommandText = queryString;
        reader = command.ExecuteReader();
        return reader;
    }
    public SqliteDataReader ExecuteQuery(string queryString, List<string> parameters)
    {
        if (connection == null)
        {
            OpenConnect();
        }
        command = connection.CreateCommand();
        command.CommandText = queryString;
        for (int i = 0; i < parameters.Count; i++)
        {
            // Parameter names come from list position, so index i becomes @p{i}, matching the
            // names the builders produce from parameters.Count; a null entry is bound as an empty
            // string.
            command.Parameters.AddWithValue("@p" + i, parameters[i] ?? string.Empty);
        }
        reader = command.ExecuteReader();
        return reader;
    }
    public void CreateTable<T>()
    {
        // For class P { public int id; public string n; } the text becomes "create Table P(  [id]
        // Int, [n] Text)": one bracketed column per public field in GetFields order, then the
        // final comma is trimmed; properties are not included.
        Type _type = typeof(T);
        string sqlQuery = "create Table " + _type.Name + "( ";
        FieldInfo[] fieldInfos = _type.GetFields();
        for (int i = 0; i < fieldInfos.Length; i++)
        {
            sqlQuery += " [" + fieldInfos[i].Name + "] " + CS2DB(fieldInfos[i].FieldType) + ",";
        }
        sqlQuery = sqlQuery.TrimEnd(',') + ")";
        ExecuteQuery(sqlQuery);
    }

    string CS2DB(Type type)
    {
        // int, string, float and bool get their own SQLite type names; any other type falls back
        // to Text.
        string result = "Text";
        if (type == typeof(int))
        {
            result = "Int";
        }
        else if (type == typeof(string))
        {
            result = "Text";
        }
        else if (type == typeof(float))
        {
            result = "FLOAT";
        }
        else if (type == typeof(bool))
        {
            result = "Bool";
        }
        return result;
    }

    public SqliteDataReader CreateTable(string tableName, string[] colNames, string[] colTypes)
    {
        // Names and types are paired by index, so colTypes must be at least as long as colNames,
        // and both need a first element.
        string sqlQuery = "create table " + tableName + "(" + colNames[0] + " " + colTypes[0];

        for (int i = 1; i < colNames.Length; i++)
        {
            sqlQuery = sqlQuery + ", " + colNames[i] + " " + colTypes[i];
        }
        sqlQuery += " )";
        Debug.Log("添加成功");
        return ExecuteQuery(sqlQuery);
    }
    //tableName：添加数据的库表的名字 values：具体数值
    public SqliteDataReader InsertValues(string tableName, string[] values)
    {
        // No column list is given, so the values must match the table's column count and order;
        // each one is bound as a string parameter.
        List<string> parameters = new List<string>();
        string sqlQuery = "INSERT INTO " + tableName + " values (";
        foreach (string value in values)
        {
            sqlQuery += "@p" + parameters.Count + ",";
            parameters.Add(value);
        }
        sqlQuery = sqlQuery.TrimEnd(',') + ")";
        Debug.Log("插入成功");
        return ExecuteQuery(sqlQuery, parameters);
    }
    public SqliteDataReader Insert<T>(T t)
    {
        // Reads t's public fields in GetFields order, converts each with Convert.ToString and
        // binds it as a parameter, giving the column order CreateTable<T> produced for the same T.
        List<string> parameters = new List<string>();
        Type _type = typeof(T);
        FieldInfo[] fieldInfos = _type.GetFields();
        string sqlQuery = "INSERT INTO " + _type.Name + " values (";
        foreach (var fieldInfo in fieldInfos)
        {
            sqlQuery += "@p" + parameters.Count + ",";
            parameters.Add(Convert.ToString(_type.GetField(fieldInfo.Name).GetValue(t)));
        }
        sqlQuery = sqlQuery.TrimEnd(',') + ");";
        Debug.Log("插入成功");
        return ExecuteQuery(sqlQuery, parameters);
    }

    //tableName：数据的表名字 values：要更新的表的列名和更新值 conditions：更新条件（条件之间为and连接）
    public SqliteDataReader UpdataData(string tableName, string[] values, string[] conditions)
    {
        // Parameter numbers carry on from the SET pairs to the WHERE pairs; for example, values
        // {"hp","5"} with conditions {"id","2"} become "update T set hp=@p0 where (id=@p1 );".
        List<string> parameters = new List<string>();
        string sqlQuery = "update " + tableName + " set ";
        //更新的列名和数值
        for (int i = 0; i < values.Length - 1; i += 2)
        {
            sqlQuery = sqlQuery + values[i] + "=@p" + parameters.Count + ",";
            parameters.Add(values[i + 1]);
        }
        sqlQuery = sqlQuery.TrimEnd(',') + " where (";
        for (int i = 0; i < conditions.Length - 1; i += 2)
        {
            sqlQuery = sqlQuery + conditions[i] + "=@p" + parameters.Count + " and ";
            parameters.Add(conditions[i + 1]);
        }
        sqlQuery = sqlQuery.Substring(0, sqlQuery.Length - 4) + ");";
        Debug.Log("更新成功");
        return ExecuteQuery(sqlQuery, parameters);
    }

    public SqliteDataReader DeleteValues(string tableName, string[] conditions)
    {
        // Condition name/value pairs are joined with and and trimmed the same way as in
        // SelectData.
        List<string> parameters = new List<string>();
        string sqlQuery = "delete from " + tableName + " where (";
        //删除的条件
        for (int i = 0; i < conditions.Length - 1; i += 2)
        {
            sqlQuery = sqlQuery + conditions[i] + "=@p" + parameters.Count + " and ";
            parameters.Add(conditions[i + 1]);
        }
        sqlQuery = sqlQuery.Substring(0, sqlQuery.Length - 4) + ");";

        return ExecuteQuery(sqlQuery, parameters);
    }

    //链接数据库的代码
    public void OpenConnect()
    {
        try
        {
            // Errors are only logged; if Open throws, connection is still set, so ExecuteQuery's
            // null check will not open it again.
            string sqlPath = Application.streamingAssetsPath + "/" + dbName + ".db";
            connection = new SqliteConnection("Data Source = " + sqlPath);
            connection.Open();
            Debug.Log("打开数据库:" + sqlPath);
        }
        catch (Exception e)
        {
            Debug.Log(e.ToString());
        }

    }
    //关闭数据库连接，释放资源
    public void CloseDB()
    {
        // Each field is set to null after it is closed, so a second call (OnApplicationQuit and
        // then OnDestroy) only writes the log again, and the next ExecuteQuery opens a new
        // connection.
        if (command != null)
        {
            command.Cancel();
        }
        command = null;
        if (reader != null)
        {
            reader.Close();
        }
        reader = null;
        if (connection != null)
        {
            connection.Close();
        }
        connection = null;
        Debug.Log("关闭数据库");
    }
    private void OnApplicationQuit()
    {
        CloseDB();
    }

}
