using UnityEngine;

/// <summary>
/// The waiting indicator shown over the screen while the game waits on the server. Its object
/// is made on first use and kept across scenes.
/// </summary>
public static class UIIndicator
{
    private static GameObject ms_indicator;

    /// <summary>
    /// The second argument is taken as callers pass it; the indicator shows or hides at once
    /// either way.
    /// </summary>
    public static void Display(bool enable, bool immediately = false)
    {
        if (ms_indicator == null)
        {
            ms_indicator = new GameObject("UIIndicator");
            Object.DontDestroyOnLoad(ms_indicator);
        }
        ms_indicator.SetActive(enable);
    }

    public static bool IsEnable()
    {
        return ms_indicator != null && ms_indicator.activeSelf;
    }
}
