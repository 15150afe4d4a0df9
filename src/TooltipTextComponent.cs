using System.Collections;
using PelbeLor.Library;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// A short message over the game UI that hides itself after a while; the one in the current scene
/// answers the static calls.
/// </summary>
public class TooltipTextComponent : MonoBehaviour
{
    private const float kDisplayTime = 2f;

    private static TooltipTextComponent ms_current;

    [SerializeField]
    private Text m_text;

    private void Awake()
    {
        ms_current = this;
        m_text.gameObject.SetActive(false);
    }

    private void OnDestroy()
    {
        if (ms_current == this)
            ms_current = null;
    }

    /// <summary>
    /// "Not enough" with the currency's name, e.g. "Not enough Gold."
    /// </summary>
    public static void PlayCostNotEnoughMessage(CostType type)
    {
        if (ms_current == null)
            return;

        var strings = TMonoSingleton<LogicDataManager>.Instance.StringBagStorage;
        ms_current.play(strings.GetString("ui_desc_notenoughcost", strings.GetString("currency_" + type.ToString().Substring(1).ToLower())));
    }

    private void play(string message)
    {
        m_text.text = message;
        StopCoroutine("hide");
        StartCoroutine("hide");
    }

    private IEnumerator hide()
    {
        m_text.gameObject.SetActive(true);
        yield return new WaitForSeconds(kDisplayTime);
        m_text.gameObject.SetActive(false);
    }
}
