/*
 * Provides the app's SQLite connection, opened on first use at a fixed path in the app's files
 * folder and then reused.
 */
using SQLite;
using DogNameGenerator.Service;

namespace DogNameGenerator.Droid.Services
{
    public class DatabaseService : IDatabaseService
    {
        private SQLiteAsyncConnection _connection;

        public SQLiteAsyncConnection Connection
        {
            get
            {
                // Later calls return the same connection.
                if (_connection != null) return _connection;
                var newPath = @"/data/user/0/com.quateria.dognamegenerator/files/dognames_e97d98ce4f28.sqlite";
                _connection = new SQLiteAsyncConnection(newPath);
                return _connection;
            }
        }
    }
}
