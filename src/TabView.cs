using System;
using UnityEngine;

/// <summary>
/// A row of tabs: selecting one tells TabChanged its index and whether it asks for a refresh.
/// </summary>
public class TabView : MonoBehaviour
{
    public event Action<int, bool> TabChanged;

    public int CurrentActiveTabIndex { get; private set; }

    public void Initialize()
    {
        CurrentActiveTabIndex = 0;
    }

    public void Tab(int index, bool refresh = true)
    {
        CurrentActiveTabIndex = index;
        if (TabChanged != null)
            TabChanged(index, refresh);
    }
}
