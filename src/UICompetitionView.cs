using PelbeLor.Library;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The pet war entrance: the tickets the user holds out of the most.
/// </summary>
public class UICompetitionView : MonoBehaviour
{
    [SerializeField]
    private Text m_textPetWarTicket;

    public void RefreshView()
    {
        var ticketInfo = TMonoSingleton<UserManager>.Instance.GetDungeonTicketInfo(DungeonType.kPet);
        m_textPetWarTicket.text = string.Format("{0}/{1}", ticketInfo.current, TMonoSingleton<UserManager>.Instance.GetTicketMaxCount(DungeonType.kPet));
    }
}
