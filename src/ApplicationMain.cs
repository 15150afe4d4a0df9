/*
 * Runs the title screen from launch to the game scene. Start creates the manager singletons,
 * applies the language, checks save data, signs in to Google Play and sets defaults, then plays
 * the logo fade, starts the music and shows either the terms popup or the live-ops popup before
 * revealing the start button. Pressing start runs GameStartRoutine, which asks for country codes,
 * waits for the version read from Version.txt, checks the server, creates the user managers,
 * registers store products, plays the prologue once and runs a native root check before loading
 * the next scene. Native bridge events, subscribed in Awake, fill the country code and root result
 * into fields that the coroutines read or poll.
 */
using GooglePlayGames;
using GooglePlayGames.BasicApi;
using SPASProtocol;
using PelbeLor.Library;
using PelbeLor.Native;
using System;
using System.Collections;
using System.IO;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class ApplicationMain : MonoBehaviour
{
    /// <summary>
    /// Member order matters because the handlers compare with &gt;=: Network beats Sim, Sim beats
    /// Device, and Nothing means no code has arrived yet.
    /// </summary>
    enum CountryCodeType
    {
        Network,
        Sim,
        Device,
        Nothing,
    }

    /// <summary>
    /// Keeps "0" when Version.txt cannot be read.
    /// </summary>
    public static string ClientVersion = "0";
    /// <summary>
    /// Upper-cased code from the best source reported so far; it stays null until a native event
    /// delivers a non-empty code.
    /// </summary>
    public static string CountryCode;

    public const int TargetFrameRate = 45;

    /// <summary>
    /// Seconds per fade. Alpha moves by deltaTime / 0.5 each frame, so at 60 fps a step is about
    /// 0.033 and one fade takes about 30 frames.
    /// </summary>
    float m_fadeInOutTime = 0.5f;

    /// <summary>
    /// Set by ReadClientVersionRoutine after the version text is filled; GameStartRoutine polls it
    /// so the version is known before the server check.
    /// </summary>
    bool m_clientVersionReaded = false;
    /// <summary>
    /// Cleared when save data conversion fails, which keeps the start button hidden.
    /// </summary>
    bool m_canPlay = true;
    public static MarketType MarketType;
    public static DevicePlatformType DevicePlatformType;
    CountryCodeType m_countryCodeType = CountryCodeType.Nothing;

    /// <summary>
    /// m_isRooted holds the native root answer and m_rootChecked says it has arrived; both are set
    /// only by onCheckRootEvent.
    /// </summary>
    bool m_isRooted = false;
    bool m_rootChecked = false;

    [SerializeField]
    UserGameDefaultSetting m_userGameDefaultSetting;

    [SerializeField]
    Text m_textConnecting;

    [SerializeField]
    Prologue m_prologue;

    [SerializeField]
    ServerStatusChecker m_serverStatusChecker;

    [SerializeField]
    Image m_imageLogo;

    [SerializeField]
    Sprite m_spriteLiteLogo;

    [SerializeField]
    Sprite m_spritePlusLogo;

    [SerializeField]
    Sprite m_spriteLiteGlobalLogo;

    [SerializeField]
    Sprite m_spritePlusGlobalLogo;

    [SerializeField]
    Text m_textVersion;

    [SerializeField]
    GameObject m_objectLogoCanvas;

    [SerializeField]
    CanvasGroup m_canvasGroupLogo;

    [SerializeField]
    Image m_imageCanvasLogo;

    [SerializeField]
    GameObject m_objectStartButton;

    IEnumerator Start()
    {
        // Started by name and not awaited, so the file read runs alongside the rest of Start.
        StartCoroutine("ReadClientVersionRoutine");
        // The managers must exist before the next lines use LogicDataManager and UIManager.
        createSingleTonManagers();
        TMonoSingleton<LogicDataManager>.Instance.StringBagStorage.ChangeLanguage(TMonoSingleton<LogicDataManager>.Instance.StringBagStorage.CurrentSupportedLanguage);
        setLogoImage();
        // Popups need a canvas, so this scene must contain a UI Root object with a PopupCanvas
        // child.
        TMonoSingleton<UIManager>.Instance.SetCurrentScenePopupCanvasToPopupController(GameObject.Find("UI Root").transform.Find("PopupCanvas"));

        // Runs before anything reads save data; a failure blocks play through m_canPlay.
        checkSaveDataVersion();

        LocalNotification.CancelAllNotifications();

        m_textConnecting.gameObject.SetActive(false);

        setDefaultApplicationSettings();

        loginGoogle();

        // Logo fade in, a one-second hold and fade out, then the whole logo canvas fades out:
        // about 0.5 + 1 + 0.5 + 0.5 seconds before the music starts.
        yield return StartCoroutine(logoAnimation());

        while (m_canvasGroupLogo.alpha > 0f)
        {
            m_canvasGroupLogo.alpha -= Time.deltaTime / m_fadeInOutTime;
            yield return null;
        }

        m_objectLogoCanvas.gameObject.SetActive(false);

        var bgm = Resources.Load<AudioClip>("Sounds/bgm_sceneB");
        TMonoSingleton<SoundManager>.Instance.PlayBGM(bgm, 1f, 0.7f, true);

        // Until the terms are accepted, the start button stays hidden; on acceptance the live-ops
        // popup is disabled instead of shown.
        if (!ClientSaveData.CheckUserAgreeTerms())
        {
            var callBack = new PopupViewDelegate();
            callBack.ButtonClicked += (idx) =>
            {
                ClientSaveData.SaveUserAgreeTermsFlag();
                TMonoSingleton<SystemManager>.Instance.EnableLiveOpsPopup = false;
                m_objectStartButton.SetActive(m_canPlay);
            };
            TMonoSingleton<UIManager>.Instance.PopupController.DisplayTermsPopup(callBack);
        }
        else
        {
            TMonoSingleton<SystemManager>.Instance.EnableLiveOpsPopup = true;
            // Korean uses the "logo" popup key, and any other language uses "logo_en".
            if (TMonoSingleton<LogicDataManager>.Instance.StringBagStorage.CurrentSupportedLanguage == SupportLanguage.kKorean)
            {
                TMonoSingleton<SystemManager>.Instance.ShowLiveOpsPopup("logo");
            }
            else
            {
                TMonoSingleton<SystemManager>.Instance.ShowLiveOpsPopup("logo_en");
            }
            // After a failed save conversion m_canPlay is false, so the button stays hidden.
            m_objectStartButton.SetActive(m_canPlay);
        }

    }

    /// <summary>
    /// Always one of the two Plus sprites. Korean gets y 414 and other languages y 375, and then
    /// the image takes the sprite's size.
    /// </summary>
    void setLogoImage()
    {
        if (TMonoSingleton<LogicDataManager>.Instance.StringBagStorage.CurrentSupportedLanguage == SupportLanguage.kKorean)
        {
            m_imageLogo.sprite = m_spritePlusLogo;
            m_imageLogo.rectTransform.anchoredPosition = new Vector2(0, 414);
        }
        else
        {
            m_imageLogo.sprite = m_spritePlusGlobalLogo;
            m_imageLogo.rectTransform.anchoredPosition = new Vector2(0, 375);
        }
        m_imageLogo.SetNativeSize();
    }

    IEnumerator logoAnimation()
    {
        var tempColor = m_imageCanvasLogo.color;
        tempColor.a = 0f;

        // Alpha can overshoot 1 on the last frame, so it is set to exactly 1 after the loop, and
        // to 0 after the fade-out.
        while (tempColor.a < 1f)
        {
            tempColor.a += Time.deltaTime / m_fadeInOutTime;
            m_imageCanvasLogo.color = tempColor;
            yield return null;
        }

        tempColor.a = 1f;
        m_imageCanvasLogo.color = tempColor;

        yield return new WaitForSeconds(1f);

        while (tempColor.a > 0f)
        {
            tempColor.a -= Time.deltaTime / m_fadeInOutTime;
            m_imageCanvasLogo.color = tempColor;
            yield return null;
        }

        tempColor.a = 0f;
        m_imageCanvasLogo.color = tempColor;
    }

    IEnumerator ReadClientVersionRoutine()
    {
        yield return StartCoroutine("readClientVersion");
        setClientVersionText();
        m_clientVersionReaded = true;
    }

    //-----------------------------------------------------------------
    // 세이브 데이터 영역
    //=================================================================
    void checkSaveDataVersion()
    {
        var currentClientSaveDataVersion = ClientSaveData.DataVersion;
        // Save data with a different version is converted to the current version before anything
        // reads it.
        var targetSaveDataVersion = ClientSaveDataVersionManager.CurrentVersion;
        if (currentClientSaveDataVersion != targetSaveDataVersion)
        {
            // DataVersion is written only after a successful conversion, so a failure leaves the
            // old version and the conversion runs again on the next launch.
            try
            {
                ClientSaveDataVersionManager.ConvertDataVersion(currentClientSaveDataVersion, targetSaveDataVersion);
                ClientSaveData.DataVersion = targetSaveDataVersion;
            }
            catch (Exception)
            {
                // Play stays blocked because the start button is never shown; the popup's button
                // only opens the contact mail.
                m_canPlay = false;
                var callBack = new PopupViewDelegate();
                callBack.ButtonClicked += (buttonIndex) =>
                {
                    CommonLogic.ShowContectUsMail();
                };
                TMonoSingleton<UIManager>.Instance.PopupController.DisplayAlertPopup("데이터 변환 실패", "무한던전돌파 시즌1 데이터\n변환에 실패하였습니다.", "문의하기", string.Empty, callBack);
                return;
            }
        }
    }

    //---------------------------------------------------------------
    // Game Start 영역
    //===============================================================
    public void PlayGame()
    {
        // The button is hidden first so that a second press cannot start the routine twice.
        m_objectStartButton.SetActive(false);
        StartCoroutine("GameStartRoutine");
    }

    IEnumerator GameStartRoutine()
    {
        yield return 0;
        
        m_textConnecting.gameObject.SetActive(true);

        // This only asks the native side for codes and waits one frame; the events may arrive
        // later and change CountryCode at any time.
        yield return StartCoroutine(SetCountryCode());

        // The version read started in Start may still be running.
        while (m_clientVersionReaded == false)
        {
            yield return 0;
        }

        // All four checks are enabled. The completion callback is empty, and this routine
        // continues when the checker's coroutine ends.
        yield return StartCoroutine(m_serverStatusChecker.CheckServerStatus(true, true, true, true, () =>
        {
        }));

        TMonoSingleton<LogicDataManager>.Instance.StringBagStorage.ChangeLanguage(TMonoSingleton<LogicDataManager>.Instance.StringBagStorage.CurrentSupportedLanguage, true);
        // Creates UserManager, DailyMissionManager and TutorialManager only after the server
        // check.
        yield return StartCoroutine(readData());

        // A banned user gets the popup and the routine ends here, so the connecting text stays on.
        if (m_serverStatusChecker.UserBanned == true)
        {
            TMonoSingleton<UIManager>.Instance.PopupController.DisplayUserBannedPopup();
        }
        else
        {
            // Store products are registered only for users who are not banned.
            initializeIAP();

            m_textConnecting.gameObject.SetActive(false);

            #region Prologue
            // The prologue's finish callback stores this PlayerPrefs key, so it plays only until
            // the key exists.
            if (PlayerPrefs.HasKey("prologuedisplayed") == false)
            {
                bool prologueIsDone = false;
                m_prologue.Play(() =>
                {
                    PlayerPrefs.SetInt("prologuedisplayed", 1);
                    prologueIsDone = true;
                    m_prologue.Close();
                });

                // At least one frame passes before the flag is polled.
                yield return null;

                while (prologueIsDone == false)
                {
                    yield return null;
                }
            }
            #endregion

            // The result comes back through onCheckRootEvent, and the loop below waits for it with
            // no time limit.
            DraberoNative.Instance.CheckRoot();

            while (m_rootChecked == false)
            {
                yield return null;
            }

            // Rooted devices get the cheating popup and never reach the game scene.
            if (m_isRooted == true)
            {
                TMonoSingleton<UIManager>.Instance.PopupController.DisplayCheatingDetectorPopup();
            }
            else
            {
                m_userGameDefaultSetting.LoadingGameScene(() =>
                {
                    // A stored data-saving flag sends the player to the data change scene with a
                    // black fade; otherwise the game scene loads with the plain fade.
                    if (PlayerPrefsSerializer.HasKey("datasavingflagkey") == true)
                    {
                        TMonoSingleton<SceneManager>.Instance.ChangeScene(SceneType.kChangeData, null, null, false, SceneTransitionAnimationType.kFadeInOutBlack);
                    }
                    else
                    {
                        TMonoSingleton<SceneManager>.Instance.ChangeScene(SceneType.kGame, null, null, false, SceneTransitionAnimationType.kFadeInOut);
                    }
                });
            }
        }
    }
    //-----------------------------------------------------------------------
    // Cheat Check
    //=======================================================================
    void Awake()
    {
        // Subscribing in Awake, which runs before Start, means the handlers exist before
        // GameStartRoutine asks for country codes and the root check.
        DraberoNative.Init();
        DraberoNative.Instance.OnNetworkContryIsoEvent += setNetworkCountryIso;
        DraberoNative.Instance.OnSimCountryIsoEvent += setSimCountryIsoEvent;
        DraberoNative.Instance.OnDeviceCountryIsoEvent += setDeviceCountryIsoEvent;
        DraberoNative.Instance.OnCheckRootEvent += onCheckRootEvent;
    }

    void onCheckRootEvent(bool isRooted)
    {
        m_isRooted = isRooted;
        m_rootChecked = true;
    }

    void OnDestroy()
    {
        // Removes the same handlers so that the native singleton keeps no reference to this
        // destroyed object.
        DraberoNative.Instance.OnNetworkContryIsoEvent -= setNetworkCountryIso;
        DraberoNative.Instance.OnSimCountryIsoEvent -= setSimCountryIsoEvent;
        DraberoNative.Instance.OnDeviceCountryIsoEvent -= setDeviceCountryIsoEvent;
        DraberoNative.Instance.OnCheckRootEvent -= onCheckRootEvent;
    }




    IEnumerator SetCountryCode()
    {
        DraberoNative.Instance.GetNetworkContryIso();
        DraberoNative.Instance.GetSimCountryIso();
        DraberoNative.Instance.GetDeviceCountryIso();
        yield return null;
    }

    /// <summary>
    /// A network code always wins, even over a Sim or Device code already set.
    /// </summary>
    void setNetworkCountryIso(string code)
    {
        if (string.IsNullOrEmpty(code) == true)
            return;

        CountryCode = code.ToUpper();
        m_countryCodeType = CountryCodeType.Network;
    }

    void setSimCountryIsoEvent(string code)
    {
        if (string.IsNullOrEmpty(code) == true)
            return;

        // A Sim code replaces a Device code or no code, but not a Network code. For example,
        // Device "ab" then Sim "cd" gives "CD", while Network "ef" then Sim "cd" keeps "EF".
        if (m_countryCodeType >= CountryCodeType.Sim)
        {
            CountryCode = code.ToUpper();
            m_countryCodeType = CountryCodeType.Sim;
        }
    }

    void setDeviceCountryIsoEvent(string code)
    {
        if (string.IsNullOrEmpty(code) == true)
            return;

        // Nothing is the last member, so this holds only while no code has been set: the device
        // code is the fallback.
        if (m_countryCodeType >= CountryCodeType.Nothing)
        {
            CountryCode = code.ToUpper();
            m_countryCodeType = CountryCodeType.Device;
        }
    }
    //-----------------------------------------------------------------------
    // Util Instance
    //=======================================================================
    IEnumerator readClientVersion()
    {
        string filePath;

        // On Android the streaming assets sit inside the APK, so the path uses the jar:file URL
        // form with the !/assets/ entry. Other platforms read a plain file URL.
        if (Application.platform == RuntimePlatform.Android)
        {
            filePath = "jar:file://" + Application.dataPath + "!/assets/" + "Version.txt";
        }
        else
        {
            filePath = "file://" + Path.Combine(Application.streamingAssetsPath, "Version.txt");
        }

        WWW localFile = new WWW(filePath);
        yield return localFile;

        // On an error ClientVersion keeps its earlier value, "0" at first, and the version text
        // shows that value.
        if (string.IsNullOrEmpty(localFile.error) == true)
        {
            ClientVersion = localFile.text;
        }

        localFile.Dispose();
    }

    void setClientVersionText()
    {
        // Example: file text 1.2 shows as "Ver. 1.2(Plus)".
        m_textVersion.text = string.Format("Ver. {0}(Plus)", ClientVersion);
    }

    IEnumerator readData()
    {
        TMonoSingleton<UserManager>.Create();
        TMonoSingleton<DailyMissionManager>.Create();
        TMonoSingleton<TutorialManager>.Create();
        yield return null;
    }


    void initializeIAP()
    {
        var productList = new System.Collections.Generic.List<IAPManager.PurchasingData>();
        foreach (var product in TMonoSingleton<LogicDataManager>.Instance.StoreIAPDataStorage.StoreIAPDataDict.Values)
        {
            IAPManager.PurchasingData purchasingData = new IAPManager.PurchasingData();
            bool isLiteVersion = false;
            // isLiteVersion is fixed to false, so each product uses its google_plus id.
            purchasingData.productId = isLiteVersion == true ? product.google : product.google_plus;
            // Every product is registered as consumable.
            purchasingData.type = UnityEngine.Purchasing.ProductType.Consumable;

            productList.Add(purchasingData);
        }
        TMonoSingleton<IAPManager>.Instance.SetProducts(productList);
    }

    void setDefaultApplicationSettings()
    {
        Environment.SetEnvironmentVariable("MONO_REFLECTION_SERIALIZER", "yes");

        Application.targetFrameRate = TargetFrameRate;

        // With multi-touch off, only one touch is reported at a time.
        Input.multiTouchEnabled = false;
    }

    void createSingleTonManagers()
    {
        TMonoSingleton<IAPManager>.Create();
        TMonoSingleton<SoundManager>.Create();
        TMonoSingleton<SystemManager>.Create();
        TMonoSingleton<ResourceManager>.Create();
        TMonoSingleton<UpdateManager>.Create();
        TMonoSingleton<SceneManager>.Create();
        TMonoSingleton<SpriteSortingManager>.Create();
        TMonoSingleton<LayerSortingManager>.Create();
        TMonoSingleton<UIManager>.Create();
        TMonoSingleton<DungeonManager>.Create();
        TMonoSingleton<MonsterGroupManager>.Create();
        TMonoSingleton<ADManager>.Create();
        TMonoSingleton<EffectManager>.Create();
        TMonoSingleton<AssetBundleDownLoader>.Create();
        // LogicDataManager is created last, and Start reads it right after this method returns.
        TMonoSingleton<LogicDataManager>.Create();
    }

    void loginGoogle()
    {
        // Create client configuration
        PlayGamesClientConfiguration config = new
            PlayGamesClientConfiguration.Builder()
            .Build();

        // Default Play Games configuration with debug logging on; Activate makes Play Games the
        // Social platform.
        PlayGamesPlatform.InitializeInstance(config);

        // recommended for debugging:
        PlayGamesPlatform.DebugLogEnabled = true;
        // Activate the Google Play Games platform
        PlayGamesPlatform.Activate();

        if (Social.localUser.authenticated == false)
        {
            // Sign-in is tried only when not already signed in, and its result is ignored; game
            // start does not wait for it.
            Social.localUser.Authenticate(success =>
            {
            });
        }
    }
}
