// Stands in for SQLite4Unity3d's [PrimaryKey] (the Unity plug-in's copy of sqlite-net). sqlite-net-pcl
// only recognises its own SQLite.PrimaryKeyAttribute, so SQLiteConnection here finds the key by this one.
using System;

namespace SQLite4Unity3d
{
    [AttributeUsage(AttributeTargets.Property)]
    public class PrimaryKeyAttribute : Attribute
    {
    }
}
