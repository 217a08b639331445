using System.IO;
using System.Reflection;

namespace CatNameGenerator.DataAccess;

public class DataLoader
{
    public static string GetData(string filename)
    {
        try
        {
            var text = string.Empty;

            var assembly = typeof(DataLoader).GetTypeInfo().Assembly;
            var path = $"CatNameGenerator.DataAccess.Json.{filename}.json";

            using (var stream = new StreamReader(assembly.GetManifestResourceStream(path)))
            {
                text = stream.ReadToEnd();
            }

            return text;
        }
        catch
        {
            return string.Empty;
        }
    }
}
