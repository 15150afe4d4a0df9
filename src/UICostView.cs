/*
 * Shows the amounts of the three currencies chosen by Display and rewrites them every frame from
 * the user's current costs, so gains and spends appear without any other call. Nothing is drawn
 * until Display runs.
 */
using PelbeLor.Library;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The top bar's three currency amounts, kept up to date while shown.
/// </summary>
public class UICostView : MonoBehaviour
{
    [SerializeField]
    private Text m_textCost1;
    [SerializeField]
    private Text m_textCost2;
    [SerializeField]
    private Text m_textCost3;

    private CostType[] m_types;

    public void Display(CostType first, CostType second, CostType third)
    {
        m_types = new[] { first, second, third };
        Update();
    }

    private void Update()
    {
        // Guards the frames before the first Display call.
        if (m_types == null)
            return;

        m_textCost1.text = costString(m_types[0]);
        m_textCost2.text = costString(m_types[1]);
        m_textCost3.text = costString(m_types[2]);
    }

    private static string costString(CostType type)
    {
        return CommonLogic.ConvertScalingNumber(TMonoSingleton<UserManager>.Instance.GetCurrentCost(type));
    }
}
