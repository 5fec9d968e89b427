using System;
using System.IO;
using Newtonsoft.Json;
using UnityEngine;

/// <summary>
/// Keeps the properties as JSON in one file. Collections are replaced on load rather than added
/// to, so defaults never double the saved entries.
/// </summary>
public class JsonPropertiesKeeper : IPropertiesKeeper
{
    private static readonly JsonSerializerSettings settings = new JsonSerializerSettings
    {
        ObjectCreationHandling = ObjectCreationHandling.Replace,
        Formatting = Formatting.Indented
    };

    private readonly string path;
    private readonly bool save;

    public JsonPropertiesKeeper(string path, bool save)
    {
        this.path = path;
        this.save = save;
    }

    public Properties Load()
    {
        if (!File.Exists(path))
        {
            return null;
        }

        try
        {
            return JsonConvert.DeserializeObject<Properties>(File.ReadAllText(path), settings);
        }
        catch (Exception e)
        {
            Debug.LogError("Can't read " + path + ": " + e.Message);
            return null;
        }
    }

    public void Save(Properties properties)
    {
        if (save)
        {
            File.WriteAllText(path, JsonConvert.SerializeObject(properties, settings));
        }
    }
}
