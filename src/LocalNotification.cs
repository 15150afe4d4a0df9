using System.Collections.Generic;

/// <summary>
/// The notifications scheduled on the device, by id. They are cleared while the game is open.
/// </summary>
public static class LocalNotification
{
    public static readonly Dictionary<int, string> Scheduled = new Dictionary<int, string>();

    public static void CancelAllNotifications()
    {
        Scheduled.Clear();
    }
}
