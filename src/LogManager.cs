/// <summary>
/// Static helpers that build OSNet log messages for level results and resource flows. Each message
/// is sent immediately with Send(false), and the arguments are passed through unchanged.
/// </summary>
public class LogManager
{
    public static void LogLevel(int level, string difficulty, int duration, string status)
    {
        new OSNet.CSLevelLog(level, difficulty, duration, status).Send(false);
    }

    public static void LogInApp(string productId, string transactionId, string purchaseToken, string currencyCode, string price, int priceUSD, string packageName, string where)
    {
    }

    public static void LogResource(string flowType, string itemType, string itemId, string currency, int amount)
    {
        new OSNet.CSResourceLog(flowType, itemType, itemId, currency, amount).Send(false);
    }
}
