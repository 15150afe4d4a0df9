/*
 * Fills a ranking reward popup with a title and one cell per reward tier from a ContentsRankData
 * list, and closes through its left or right button while showing a bottom banner.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class UIRankingRewardDetailPopup : UIPopupBase
{
    [SerializeField]
    private Text m_textTitle;
    [SerializeField]
    private Text m_textDescription;

    [SerializeField]
    private List<UIRankingRewardDetailCell> m_cellList;
    
    public override UIPopupType GetPopupType()
    {
        return UIPopupType.kRankingRewardDetail;
    }

    public void DrawPopup(string title, List<ContentsRankData> data)
    {
        m_textTitle.text = title;

        // Cells beyond data.Count are hidden and entries beyond the number of cells are not shown,
        // so an empty list hides every cell.
        for(int i = 0; i < m_cellList.Count; ++i)
        {
            if (i < data.Count)
            {
                m_cellList[i].SetRankingData(data[i].rank_type, data[i].rank_max, data[i].rank_reward);
                m_cellList[i].gameObject.SetActive(true);
            }
            else
            {
                m_cellList[i].gameObject.SetActive(false);
            }
        }

        // Cleared on each draw so that no text from an earlier use remains.
        m_textDescription.text = string.Empty;
    }

    public override void EnablePopup()
    {
        ADManager.Instance.ShowBottomBanner();
    }
    public override void DisablePopup()
    {
        ADManager.Instance.HideBottomBanner();
    }

    public void CancelButtonClicked()
    {
        SoundManager.Instance.PlaySFX(DSAudioClipBox.GetAudioClip(AudioClipType.bt_navigation));
        buttonClickEvent((int)SelectButton.kLeft, true);
    }

    public void OkayButtonClicked()
    {
        SoundManager.Instance.PlaySFX(DSAudioClipBox.GetAudioClip(AudioClipType.bt_activeSkill));
        buttonClickEvent((int)SelectButton.kRight, true);
    }
}
