/*
 * Checks the favourites repository against a fresh SQLite file and the per-language name text that
 * DataLoader returns. The repository test runs one add, get, update and delete sequence on a temp
 * database whose file name holds a new Guid, so runs share no rows. The assembly attribute turns
 * off parallel runs for all test collections in this assembly, so these tests never overlap the
 * app-driven ones.
 */
using DogNameGenerator.DataAccess;
using DogNameGenerator.Model;
using Newtonsoft.Json;
using SQLite;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace DogNameGenerator.Tests;

public class DataAccessTests
{
    [Fact]
    public async Task FavoriteRepositoryAddsFindsUpdatesAndDeletes()
    {
        var path = Path.Combine(Path.GetTempPath(), $"favorites-{Guid.NewGuid()}.sqlite");
        var connection = new SQLiteAsyncConnection(path);
        await connection.CreateTableAsync<FavoriteEntity>();
        var repository = new FavoriteRepository(connection);
        var rex = new FavoriteEntity(new NameModel("Rex", Gender.Male));

        Assert.True(await repository.Add(rex));
        // Rex as Female is added beside Rex as Male, so name and gender together pick a row, and
        // Get("Rex", Male) must still give the first one's Id.
        Assert.True(await repository.Add(new FavoriteEntity(new NameModel("Rex", Gender.Female))));
        Assert.Equal(rex.Id, (await repository.Get("Rex", Gender.Male)).Id);
        Assert.Null(await repository.Get("Max", Gender.Male));

        rex.Name = "Max";
        Assert.True(await repository.Update(rex));
        Assert.Equal(rex.Id, (await repository.Get("Max", Gender.Male)).Id);

        Assert.True(await repository.Delete(rex.Id));
        // A second delete of the same Id finds no row and must give false.
        Assert.False(await repository.Delete(rex.Id));
        // Rex renamed to Max was deleted, so only the female Rex is left.
        Assert.Equal(["Rex"], (await repository.GetAll()).Select(x => x.Name));
        await connection.CloseAsync();
    }

    [Theory]
    [InlineData("en")]
    [InlineData("pl")]
    public void NameFilesHoldBothGenders(string language)
    {
        var data = JsonConvert.DeserializeObject<DataModel>(DataLoader.GetData(language));

        Assert.True(data.Male.Count >= 40 && data.Female.Count >= 40);
        // name[..1] takes the first character as a string, so an empty name would throw here
        // rather than fail the assertion.
        Assert.All(data.Male.Concat(data.Female), name => Assert.Contains(name[..1], Core.Helper.Alphabet));
    }

    [Fact]
    public void LanguageWithoutNameFileGivesEmptyText() => Assert.Equal(string.Empty, DataLoader.GetData("de"));
}
