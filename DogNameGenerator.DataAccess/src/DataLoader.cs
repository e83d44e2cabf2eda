using System.Reflection;

namespace DogNameGenerator.DataAccess;

public class DataLoader
{
    public static string GetData(string filename)
    {
        try
        {
            var jsonData = string.Empty;
            var assembly = typeof(DataLoader).GetTypeInfo().Assembly;
            using (var stream = new StreamReader(assembly.GetManifestResourceStream($"DogNameGenerator.DataAccess.Json.{filename}.json")))
            {
                jsonData = stream.ReadToEnd();
            }
            return jsonData;
        }
        catch { return string.Empty; }
    }
}
