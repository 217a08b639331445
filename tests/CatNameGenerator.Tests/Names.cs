using CatNameGenerator.DataAccess;
using CatNameGenerator.Model;
using Newtonsoft.Json;

namespace CatNameGenerator.Tests;

public static class Names
{
    private static readonly DataModel English = JsonConvert.DeserializeObject<DataModel>(DataLoader.GetData("en"));

    public static List<string> Male => English.Male;

    public static List<string> Female => English.Female;
}
