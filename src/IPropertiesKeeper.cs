/// <summary>
/// Loads and saves the game's properties. Load gives null when there is nothing usable to load.
/// </summary>
public interface IPropertiesKeeper
{
    Properties Load();

    void Save(Properties properties);
}
