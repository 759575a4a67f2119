/// <summary>
/// The saved config record that ConfigManager loads and stores.
/// </summary>
[System.Serializable]
public class ConfigData
{
}
