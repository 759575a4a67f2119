// Stand-in for the SaveGamePro plug-in: each value is a JSON file under persistentDataPath.
using System.IO;
using System.Text.Json;
using UnityEngine;

namespace BayatGames.SaveGamePro
{
    public static class SaveGame
    {
        static readonly JsonSerializerOptions options = new JsonSerializerOptions { IncludeFields = true };
        static string PathOf(string identifier) => Path.Combine(Application.persistentDataPath, "SaveGamePro", identifier + ".json");

        public static void Save<T>(string identifier, T value)
        {
            Directory.CreateDirectory(Path.GetDirectoryName(PathOf(identifier)));
            File.WriteAllText(PathOf(identifier), JsonSerializer.Serialize(value, options));
        }

        public static T Load<T>(string identifier) =>
            Exists(identifier) ? JsonSerializer.Deserialize<T>(File.ReadAllText(PathOf(identifier)), options) : default;

        public static bool Exists(string identifier) => File.Exists(PathOf(identifier));

        public static void Delete(string identifier) => File.Delete(PathOf(identifier));
    }
}
