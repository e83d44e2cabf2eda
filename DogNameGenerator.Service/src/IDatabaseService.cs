/*
 * Declares access to one shared asynchronous SQLite connection.
 */
using SQLite;

namespace DogNameGenerator.Service
{
    public interface IDatabaseService
    {
        SQLiteAsyncConnection Connection { get; }
    }
}
