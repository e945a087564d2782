using System.IO;
using Microsoft.Data.Sqlite;
using UnityEngine;

namespace DraviBex.SaveSystem.SQLiteStorage
{
    /// <summary>
    /// IStorage in an SQLite database file under Application.persistentDataPath: one table of keys and values.
    /// </summary>
    public class Storage : IStorage
    {
        private readonly SqliteConnection _connection;

        private Storage(string path)
        {
            // Without pooling, Dispose closes the file itself rather than handing the connection back to a pool.
            var builder = new SqliteConnectionStringBuilder { DataSource = path, Pooling = false };
            _connection = new SqliteConnection(builder.ToString());
            _connection.Open();
            using (var command = _connection.CreateCommand())
            {
                command.CommandText = "CREATE TABLE IF NOT EXISTS storage (key TEXT PRIMARY KEY, value BLOB)";
                command.ExecuteNonQuery();
            }
        }

        /// <summary>
        /// Opens (or creates) the storage file; a different salt gives a different file, so that storages stay apart.
        /// </summary>
        public static IStorage MakeDefaultStorage(string salt = "")
        {
            return new Storage(Path.Combine(Application.persistentDataPath, "storage" + salt + ".db"));
        }

        public byte[] Read(string key)
        {
            using (var command = _connection.CreateCommand())
            {
                command.CommandText = "SELECT value FROM storage WHERE key = $key";
                command.Parameters.AddWithValue("$key", key);
                return command.ExecuteScalar() as byte[];
            }
        }

        public void Write(string key, byte[] value)
        {
            using (var command = _connection.CreateCommand())
            {
                command.CommandText = "INSERT OR REPLACE INTO storage (key, value) VALUES ($key, $value)";
                command.Parameters.AddWithValue("$key", key);
                command.Parameters.AddWithValue("$value", value);
                command.ExecuteNonQuery();
            }
        }

        public void Dispose()
        {
            _connection.Dispose();
        }
    }
}
