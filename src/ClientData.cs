/*
 * Serializable record of a player's client state: device and fb identifiers, a name, a sequence
 * number, gems, several level values and the chosen aircraft. The parameterless constructor leaves
 * every field at its default for serializers.
 */
using System;

[System.Serializable]
public class ClientData
{
    public string deviceId;
    public string fbId;
    public string name;
    public int sequence;
    public int gem;
    public int currentLevel;
    public int wingmanLevel;
    public int playerLevel;
    public int playerAircraft;

    public ClientData()
    { }

    /// <summary>
    /// Arguments are assigned to fields in declaration order, so swapping two of the int arguments
    /// still compiles.
    /// </summary>
    public ClientData(string deviceId, string fbId, string name, int sequence, int gem, int currentLevel, int wingmanLevel, int playerLevel, int playerAircraft)
    {
        this.deviceId = deviceId;
        this.fbId = fbId;
        this.name = name;
        this.sequence = sequence;
        this.gem = gem;
        this.currentLevel = currentLevel;
        this.wingmanLevel = wingmanLevel;
        this.playerLevel = playerLevel;
        this.playerAircraft = playerAircraft;
    }
}
