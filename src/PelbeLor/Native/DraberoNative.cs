using System;
using System.Collections;
using System.Globalization;
using UnityEngine;

namespace PelbeLor.Native
{
    /// <summary>
    /// The C# side of the phone plugin for country codes and the root check. There is no plugin
    /// here: a desktop has no network operator or SIM, the device country comes from the current
    /// culture's region, and the device is not rooted. Each answer comes through its event a
    /// frame after the request, as the plugin's callbacks do.
    /// </summary>
    public class DraberoNative : MonoBehaviour
    {
        public static DraberoNative Instance { get; private set; }

        public event Action<string> OnNetworkContryIsoEvent;
        public event Action<string> OnSimCountryIsoEvent;
        public event Action<string> OnDeviceCountryIsoEvent;
        public event Action<bool> OnCheckRootEvent;

        public static void Init()
        {
            if (Instance == null)
            {
                var go = new GameObject("DraberoNative");
                DontDestroyOnLoad(go);
                Instance = go.AddComponent<DraberoNative>();
            }
        }

        public void GetNetworkContryIso()
        {
            StartCoroutine(answer(() => OnNetworkContryIsoEvent, string.Empty));
        }

        public void GetSimCountryIso()
        {
            StartCoroutine(answer(() => OnSimCountryIsoEvent, string.Empty));
        }

        public void GetDeviceCountryIso()
        {
            string code = CultureInfo.CurrentCulture.IsNeutralCulture || CultureInfo.CurrentCulture.Name == string.Empty
                ? string.Empty : new RegionInfo(CultureInfo.CurrentCulture.Name).TwoLetterISORegionName;
            StartCoroutine(answer(() => OnDeviceCountryIsoEvent, code));
        }

        public void CheckRoot()
        {
            StartCoroutine(answer(() => OnCheckRootEvent, false));
        }

        private IEnumerator answer<T>(Func<Action<T>> handler, T value)
        {
            yield return null;
            var action = handler();
            if (action != null)
                action(value);
        }
    }
}
