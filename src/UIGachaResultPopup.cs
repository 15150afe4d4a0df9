/*
 * Lists a summon's pet names and keeps its summon id and callback so the player can repeat it.
 * Both buttons close the popup through buttonClickEvent before anything else.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using PelbeLor.Library;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The pets a summon gave, one name a line, and a button to summon the same again.
/// </summary>
public class UIGachaResultPopup : UIPopupBase
{
    [SerializeField]
    private Text m_textResult;

    private int m_summonId;
    private Action<int> m_summonAgain;

    public override UIPopupType GetPopupType()
    {
        return UIPopupType.kGachaResult;
    }

    public void DrawPopup(List<Pet> results, int summonId, Action<int> summonAgain)
    {
        m_summonId = summonId;
        m_summonAgain = summonAgain;
        // Each name is a string key resolved through the string bag; an empty results list leaves
        // the text empty.
        m_textResult.text = string.Join("\n", results.Select(x => TMonoSingleton<LogicDataManager>.Instance.StringBagStorage.GetString(x.data.name)));
    }

    public void OkayButtonClicked()
    {
        buttonClickEvent((int)SelectButton.kRight, true);
    }

    public void SummonAgainButtonClicked()
    {
        buttonClickEvent((int)SelectButton.kLeft, true);
        // Runs after the close, with the id that DrawPopup stored.
        m_summonAgain(m_summonId);
    }
}
