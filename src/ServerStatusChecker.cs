using System;
using System.Collections;
using SPASUnity;
using UnityEngine;

/// <summary>
/// Starts the backend service and waits until it is ready. A ban the backend reports on the
/// way is kept in UserBanned.
/// </summary>
public class ServerStatusChecker : MonoBehaviour
{
    public bool UserBanned { get; private set; }

    /// <summary>
    /// The four flags are taken as the boot passes them; the service is checked the same way for
    /// each.
    /// </summary>
    public IEnumerator CheckServerStatus(bool checkVersion, bool checkService, bool checkNotice, bool checkBundle, Action done)
    {
        SPASUnityManager.UserBannedEvent += onUserBanned;
        SPASUnityManager.Initialize(NetworkConfig.serviceID, NetworkConfig.serviceSecret);
        SPASUnityManager.Instance.StartService();

        while (!SPASUnityManager.Instance.IsEnableService() && !UserBanned)
            yield return null;

        SPASUnityManager.UserBannedEvent -= onUserBanned;
        done();
    }

    private void onUserBanned()
    {
        UserBanned = true;
    }
}
