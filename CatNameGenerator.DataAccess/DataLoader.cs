/*
 * Reads a JSON file embedded in this assembly as a manifest resource and returns its whole text.
 */
using System.IO;
using System.Reflection;

namespace CatNameGenerator.DataAccess;

public class DataLoader
{
    public static string GetData(string filename)
    {
        try
        {
            var assembly = typeof(DataLoader).GetTypeInfo().Assembly;
            var path = $"CatNameGenerator.DataAccess.Json.{filename}.json";

            using (var stream = new StreamReader(assembly.GetManifestResourceStream(path)))
            {
                return stream.ReadToEnd();
            }
        }
        catch
        {
            // Any failure, such as a missing resource, gives an empty string instead of an
            // exception.
            return string.Empty;
        }
    }
}
