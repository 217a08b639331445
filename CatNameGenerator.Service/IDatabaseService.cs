/*
 * Exposes one shared asynchronous SQLite connection to the app.
 */
using SQLite;

namespace CatNameGenerator.Service
{
    public interface IDatabaseService
    {
        SQLiteAsyncConnection Connection { get; }
    }
}
