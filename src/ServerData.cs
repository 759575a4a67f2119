/// <summary>
/// Serializable pair of a numeric response code and a token string.
/// </summary>
[System.Serializable]
public class ServerData
{
    public int code;
    public string token;

    public ServerData()
    { }

    public ServerData(int code, string token)
    {
        this.code = code;
        this.token = token;
    }
}
