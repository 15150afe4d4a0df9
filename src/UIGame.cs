using UnityEngine;

/// <summary>
/// The game scene's main UI: the new-mail mark and the hero's active skill buttons.
/// </summary>
public class UIGame : MonoBehaviour
{
    [SerializeField]
    private GameObject m_objectNewPost;

    private Hero m_hero;

    public void EnableNewPostImage(bool enable)
    {
        m_objectNewPost.SetActive(enable);
    }

    public void SetHeroActiveSkillUIs(Hero hero)
    {
        m_hero = hero;
    }
}
