/*
 * Reads and writes FavoriteEntity rows through the inherited SQLite connection. Each write returns
 * true when at least one row changed.
 */
using DogNameGenerator.Model;
using SQLite;

namespace DogNameGenerator.DataAccess;

public interface IFavoriteRepository
{
    Task<FavoriteEntity> Get(string name, Gender gender);
    Task<List<FavoriteEntity>> GetAll();
    Task<bool> Add(FavoriteEntity favorite);
    Task<bool> Update(FavoriteEntity favorite);
    Task<bool> Delete(Guid id);
}

public class FavoriteRepository : BaseRepository, IFavoriteRepository
{
    #region Constructors

    public FavoriteRepository(SQLiteAsyncConnection connection) : base(connection) {}

    #endregion

    /// <summary>
    /// Returns default when no row matches both name and gender.
    /// </summary>
    public async Task<FavoriteEntity> Get(string name, Gender gender) => await Connection.Table<FavoriteEntity>().FirstOrDefaultAsync(x => x.Name == name && x.Gender == gender);

    public async Task<List<FavoriteEntity>> GetAll() => await Connection.Table<FavoriteEntity>().ToListAsync();

    /// <summary>
    /// InsertAsync returns the number of rows inserted, so zero becomes false.
    /// </summary>
    public async Task<bool> Add(FavoriteEntity favorite) => await Connection.InsertAsync(favorite) != 0;

    public async Task<bool> Update(FavoriteEntity favorite) => await Connection.UpdateAsync(favorite) != 0;

    /// <summary>
    /// Deletes by primary key value, so an id with no matching row returns false.
    /// </summary>
    public async Task<bool> Delete(Guid id) => await Connection.DeleteAsync<FavoriteEntity>(id) != 0;
}
