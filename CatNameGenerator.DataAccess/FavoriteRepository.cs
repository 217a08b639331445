/*
 * Stores and looks up favorite entries in SQLite through the inherited async connection, behind an
 * interface that callers can depend on. Each write returns a boolean taken from the affected row
 * count.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using CatNameGenerator.Model;
using SQLite;

namespace CatNameGenerator.DataAccess;

public interface IFavoriteRepository
{
    Task<FavoriteEntity> Get(string name, Gender gender);
    Task<List<FavoriteEntity>> GetAll();
    Task<bool> Add(FavoriteEntity favorite);
    Task<bool> Update(FavoriteEntity favorite);
    Task<bool> Delete(Guid id);
}

public class FavoriteRepository(SQLiteAsyncConnection connection) : BaseRepository(connection), IFavoriteRepository 
{
    public async Task<FavoriteEntity> Get(string name, Gender gender)
    {
        // Gives null when no row matches both the name and the gender.
        return await Connection.Table<FavoriteEntity>().FirstOrDefaultAsync(x => x.Name == name && x.Gender == gender);
    }

    public async Task<List<FavoriteEntity>> GetAll()
    {
        return await Connection.Table<FavoriteEntity>().ToListAsync();
    }

    public async Task<bool> Add(FavoriteEntity favorite)
    {
        return await Connection.InsertAsync(favorite) != 0;
    }

    public async Task<bool> Update(FavoriteEntity favorite)
    {
        return await Connection.UpdateAsync(favorite) != 0;
    }

    public async Task<bool> Delete(Guid id)
    {
        // Deletes by primary key, so when no row has that id zero rows are affected and the result
        // is false.
        return await Connection.DeleteAsync<FavoriteEntity>(id) != 0;
    }
}
