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

    [SerializeField]
    private GameObject m_damageEffect;
    [SerializeField]
    private GameObject m_criticalDamageEffect;
    [SerializeField]
    private UnityEngine.UI.Text m_textDiedCreatures;

    private System.Collections.Generic.List<UnityEngine.UI.Text> m_damageTexts = new System.Collections.Generic.List<UnityEngine.UI.Text>();

    /// <summary>
    /// A number over the target for a second; with randomOffset it lands a little to one side, so
    /// numbers in a row do not cover each other.
    /// </summary>
    public void DrawDamageText(GameObject target, string text, bool randomOffset = true)
    {
        drawText(target, text, randomOffset, Color.white);
    }

    public void DrawOpponentDamageText(GameObject target, string text, bool randomOffset = true)
    {
        drawText(target, text, randomOffset, Color.red);
    }

    public void DrawCriticalDamageText(GameObject target, string text)
    {
        drawText(target, text, true, Color.yellow);
    }

    public void DisplayDamageEffect(Transform target)
    {
        showFor(m_damageEffect, target.position, 0.3f);
    }

    public void DisplayCriticalDamageEffect(Transform target)
    {
        showFor(m_criticalDamageEffect, target.position, 0.3f);
    }

    /// <summary>
    /// How many of the current party lie dead.
    /// </summary>
    public void DrawCurrentPartyMemeberDiedCreature()
    {
        var creatures = UserManager.Instance.userPlayer.GetCreatureGroup().GetCreatures();
        m_textDiedCreatures.text = creatures.FindAll(x => x.IsDie()).Count.ToString();
    }

    private void drawText(GameObject target, string value, bool randomOffset, Color color)
    {
        var text = m_damageTexts.Find(x => !x.gameObject.activeSelf);
        if (text == null)
        {
            text = new GameObject("DamageText").AddComponent<UnityEngine.UI.Text>();
            text.transform.SetParent(transform, false);
            m_damageTexts.Add(text);
        }

        text.text = value;
        text.color = color;
        showFor(text.gameObject, target.transform.position + (randomOffset ? Vector3.right * Random.Range(-0.2f, 0.2f) : Vector3.zero), 1f);
    }

    private void showFor(GameObject go, Vector3 position, float time)
    {
        go.transform.position = position;
        go.SetActive(true);
        StartCoroutine(hideAfter(go, time));
    }

    private System.Collections.IEnumerator hideAfter(GameObject go, float time)
    {
        yield return new WaitForSeconds(time);
        go.SetActive(false);
    }
}
