// Stand-in for the AppsFlyer tracker: it records the key and callback object it is started with; nothing is sent.
public static class AppsFlyer
{
    public static string DevKey { get; private set; }
    public static string CallbackObjectName { get; private set; }

    public static void init(string devKey, string callbackObjectName)
    {
        DevKey = devKey;
        CallbackObjectName = callbackObjectName;
    }
}
