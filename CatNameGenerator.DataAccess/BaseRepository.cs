/*
 * Holds one shared SQLite async connection that derived repositories use for their queries.
 */
using SQLite;

namespace CatNameGenerator.DataAccess;

public class BaseRepository
{
    protected SQLiteAsyncConnection Connection { get; set; }

    public BaseRepository(SQLiteAsyncConnection connection)
    {
        Connection = connection;
    }
}
