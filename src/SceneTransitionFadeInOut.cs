/*
 * Fades a full-screen image and logo in, shows a progress bar with a percentage and a description
 * while the scene loads, then hides the texts and fades out before reporting completion. The logo
 * sprite and its position depend on the current language.
 */
using UnityEngine;
using System;
using System.Collections;
using UnityEngine.UI;
using PelbeLor.Library;

public class SceneTransitionFadeInOut : SceneTransition
{
	[SerializeField]
	private Text m_textDescription;

	[SerializeField]
	private Text m_textProgress;

	[SerializeField]
	private Text m_textLoadingTip;

	[SerializeField]
	private Image m_fadeInOutImage;

	[SerializeField]
	private Slider m_sliderProgressBar;

    [SerializeField]
    private Image m_imageLogo;

    [SerializeField]
    private Sprite m_spriteLiteLogo;

    [SerializeField]
    private Sprite m_spritePlusLogo;
    
    [SerializeField]
    private Sprite m_spriteLiteGlobalLogo;

    [SerializeField]
    private Sprite m_spritePlusGlobalLogo;

    [SerializeField]
	private Text m_textVersion;

	[SerializeField]
	private Text m_text;
	
	/// <summary>
	/// Seconds for a full fade between alpha 0 and 1; each frame changes alpha by deltaTime divided
	/// by this value.
	/// </summary>
	[SerializeField]
	private float m_duration = 0.3f;
	
	void Start()
	{
		if(null != m_imageLogo)
        {
            setLogoImage();
        }
		m_textVersion.text = string.Format("Ver. {0}(Plus)", ApplicationMain.ClientVersion);
		m_textVersion.enabled = true;
	}

    void setLogoImage()
    {
        // Korean gets one logo placed at y 414 and every other language another placed at y 375;
        // SetNativeSize then matches the image to the sprite.
        if(TMonoSingleton<LogicDataManager>.Instance.StringBagStorage.CurrentSupportedLanguage == SupportLanguage.kKorean)
        {
            m_imageLogo.sprite = m_spritePlusLogo;
            m_imageLogo.rectTransform.anchoredPosition = new Vector2(0.0f, 414.0f);
        }
        else
        {
            m_imageLogo.sprite = m_spritePlusGlobalLogo;
            m_imageLogo.rectTransform.anchoredPosition = new Vector2(0.0f, 375.0f);
        }

        m_imageLogo.SetNativeSize();
    }

	public override void PlayAnimation ()
	{
		TMonoSingleton<SoundManager>.Instance.StopBGM();

		StartCoroutine("FadeIn");
	}

	public override void EndAnimation (System.Action AnimationDone)
	{

// ----------------------------------------------------
// hide texts
// ----------------------------------------------------
		m_textProgress.enabled = false;
		m_textLoadingTip.enabled = false;
		m_sliderProgressBar.gameObject.SetActive(false);
		m_textVersion.enabled = false;
		
		if( null != m_text )
			m_text.enabled = false;
	
		// The texts and bar are hidden before the fade starts, and FadeOut invokes AnimationDone
		// only after the image has cleared and a short wait has passed.
		StartCoroutine("FadeOut", AnimationDone);
    }

    IEnumerator FadeIn()
    {
        yield return null;

        isAnimating = true;

		// Starts from the image's current alpha and copies its whole color onto the logo. At 60
		// frames per second and 0.3 seconds, alpha rises about 0.056 per frame and reaches 1 in
		// about 18 frames; the value is not clamped and can end slightly above 1.
		Color targetColor = m_fadeInOutImage.color;

		while ( m_fadeInOutImage.color.a < 1.0f )
		{
			targetColor.a += Time.deltaTime / m_duration;

			m_fadeInOutImage.color = targetColor;

            if(null != m_imageLogo)
            {
                m_imageLogo.color = targetColor;
            }
            yield return null;
		}
        yield return null;

		// The bar appears only after the screen is fully covered.
		m_sliderProgressBar.gameObject.SetActive(true);

        isAnimating = false;
    }

	IEnumerator FadeOut(Action AnimationDone)
	{
        isAnimating = true;

        Color targetColor = m_fadeInOutImage.color;

		while ( m_fadeInOutImage.color.a > 0.0f )
        {
			targetColor.a -= Time.deltaTime / m_duration;

			m_fadeInOutImage.color = targetColor;

            if (null != m_imageLogo)
            {
                m_imageLogo.color = targetColor;
            }
            yield return null;
        }

        isAnimating = false;

        // Stops the sound effect registered under this class's name once the fade out ends.
        TMonoSingleton<SoundManager>.Instance.StopSFX("SceneTransitionFadeInOut");

		yield return new UnityEngine.WaitForSeconds(0.1f);

        AnimationDone();
	}

    public override void SetProgressValue (float progress, string description)
    {
        m_sliderProgressBar.value = progress;
        // P0 formats a fraction as a whole percentage in the current culture, so 0.6875 shows as
        // 69 percent.
        m_textProgress.text = string.Format("{0:P0}", progress);
        m_textDescription.text = description;
    }
}
