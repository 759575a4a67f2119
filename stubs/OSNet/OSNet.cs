// Stand-in for the game's server: the log messages and the account update reach GameServer,
// which prints and keeps them. No network.
using System.Collections.Generic;
using System.Text.Json;
using UnityEngine;

namespace OSNet
{
    public static class GameServer
    {
        public static readonly List<object> Received = new List<object>();
        public static object Last => Received.Count == 0 ? null : Received[Received.Count - 1];

        public static void Receive(object message)
        {
            Received.Add(message);
            Debug.Log($"[server] {message.GetType().Name} {JsonSerializer.Serialize(message, message.GetType(), new JsonSerializerOptions { IncludeFields = true })}");
        }
    }

    public abstract class CSMessage
    {
        public void Send(bool waitResponse) => GameServer.Receive(this);
    }

    public class CSLevelLog : CSMessage
    {
        public int level;
        public string difficulty;
        public int duration;
        public string status;
        public CSLevelLog(int level, string difficulty, int duration, string status)
        {
            this.level = level; this.difficulty = difficulty; this.duration = duration; this.status = status;
        }
    }

    public class CSResourceLog : CSMessage
    {
        public string flowType, itemType, itemId, currency;
        public int amount;
        public CSResourceLog(string flowType, string itemType, string itemId, string currency, int amount)
        {
            this.flowType = flowType; this.itemType = itemType; this.itemId = itemId; this.currency = currency; this.amount = amount;
        }
    }
}
