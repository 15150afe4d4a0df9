using IgaworksUnityAOS;
using PelbeLor.Library;

/// <summary>
/// Shows the live-ops popups, while they are enabled.
/// </summary>
public class SystemManager : TMonoSingleton<SystemManager>
{
    public bool EnableLiveOpsPopup { get; set; }

    public override void Initialize()
    {
    }

    public override void Destroy()
    {
    }

    public void ShowLiveOpsPopup(string spaceKey)
    {
        if (EnableLiveOpsPopup)
            IgaworksUnityPluginAOS.LiveOps.showPopUp(spaceKey);
    }
}
