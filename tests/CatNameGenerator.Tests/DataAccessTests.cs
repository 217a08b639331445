using CatNameGenerator.DataAccess;
using CatNameGenerator.Model;
using Newtonsoft.Json;
using SQLite;
using Xunit;

namespace CatNameGenerator.Tests;

public class DataAccessTests
{
    [Theory]
    [InlineData("en", "Oliver")]
    [InlineData("pl", "Mruczek")]
    public void DataLoaderReturnsTheNamesOfTheLanguage(string code, string maleName)
    {
        var model = JsonConvert.DeserializeObject<DataModel>(DataLoader.GetData(code));

        Assert.Contains(maleName, model.Male);
        Assert.True(model.Male.Count > 30 && model.Female.Count > 30);
        Assert.Equal(string.Empty, DataLoader.GetData("xx"));
    }

    [Fact]
    public async Task FavoriteRepositoryAddsFindsUpdatesAndDeletes()
    {
        var connection = new SQLiteAsyncConnection(Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".sqlite"), storeDateTimeAsTicks: true);
        await connection.CreateTableAsync<FavoriteEntity>();
        var repository = new FavoriteRepository(connection);
        var entity = new FavoriteEntity(new NameModel("Luna", Gender.Female));

        Assert.True(await repository.Add(entity));
        Assert.NotEqual(Guid.Empty, entity.Id);
        Assert.Null(await repository.Get("Luna", Gender.Male));

        entity.Name = "Lola";
        Assert.True(await repository.Update(entity));
        Assert.Equal(entity.Id, (await repository.Get("Lola", Gender.Female)).Id);

        Assert.True(await repository.Delete(entity.Id));
        Assert.Empty(await repository.GetAll());
        Assert.False(await repository.Delete(entity.Id));
    }
}
