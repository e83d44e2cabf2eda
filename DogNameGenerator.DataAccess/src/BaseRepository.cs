/*
 * Holds the async SQLite connection that derived repositories use for their queries.
 */
using SQLite;

namespace DogNameGenerator.DataAccess;

public class BaseRepository
{
    protected SQLiteAsyncConnection Connection { get; set; }

    public BaseRepository(SQLiteAsyncConnection connection)
    {
        Connection = connection;
    }
}
