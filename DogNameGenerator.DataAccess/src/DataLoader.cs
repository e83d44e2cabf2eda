/*
 * Returns the full text of a JSON file embedded in this assembly.
 */
using System.Reflection;

namespace DogNameGenerator.DataAccess;

public class DataLoader
{
    public static string GetData(string filename)
    {
        try
        {
            var assembly = typeof(DataLoader).GetTypeInfo().Assembly;
            // For example, filename "male" loads resource
            // DogNameGenerator.DataAccess.Json.male.json, and a missing resource or read error
            // returns an empty string.
            using (var reader = new StreamReader(assembly.GetManifestResourceStream($"DogNameGenerator.DataAccess.Json.{filename}.json")))
            {
                return reader.ReadToEnd();
            }
        }
        catch { return string.Empty; }
    }
}
