/*
 * Runs the splash scene: it applies frame, sleep and audio settings and starts in-app purchase
 * setup. It then moves to LobbyScene, either directly when no connection is reported or after
 * waiting for the GameSparks service. With a connection, Update polls GS.Available once a minimum
 * delay has passed. A ready service triggers a guest device authentication, and its success leads
 * to fetching the "Settings" property and copying its values into ObscuredPrefs. Every path,
 * including failures and the polling timeout, ends in LoadLobbyScene, which holds the splash until
 * SplashTime has elapsed since Awake.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using GameSparks.Api.Requests;
using GameSparks.Api.Responses;
using GameSparks.Core;
using CodeStage.AntiCheat.ObscuredTypes;
using UnityEngine.Purchasing;

public class FirstSceneControllerScript : MonoBehaviour
{
    public float MinTimeoutDelayGameSpark = 2.0f;                  // Минимальное время задержке перед проверкой GameSpark
    public float TimeoutDelayGameSpark = 20.0f;                    // Максимальное время задержке перед проверкой GameSpark
    public float SplashTime = 3.0f;                                // Задержка показа сплэш скрина

    private float MinCurrentTimeoutDelayGameSpark;                 // Текущая задержка показа
    private float CurrentTimeoutDelayGameSpark;                    // Текущая задержка проверки GameSpark
    private bool RunTimeoutDelayGameSpark;                         // флаг Начать проверку
    private float StartTime;                                       // Старт вермени

    void Awake()
    {
        // Recorded in Awake so the splash time counts from the earliest point of the scene, before
        // Start's setup and the connection work; LoadLobbyScene subtracts it from Time.time.
        StartTime = Time.time;
    }
    void Start()
    {
        // Polling stays off until StartLoading confirms a connection, so Update does nothing
        // before then.
        RunTimeoutDelayGameSpark = false;

        QualitySettings.vSyncCount = 1;
        Application.targetFrameRate = 40;
        Screen.sleepTimeout = SleepTimeout.NeverSleep;
        // Set before the later ObscuredPrefs writes in SetServerProperties so they use this key.
        ObscuredPrefs.CryptoKey = SingletonController.AntiCheatCryptoKey;
        // A stored 1, or a missing key (default 1), gives full volume; any other stored value
        // mutes all audio.
        AudioListener.volume = PlayerPrefs.GetInt("sound_on", 1) == 1 ? 1 : 0;
        // Requires a scene object named BackgroundMusic with an AudioSource; the music switch is
        // kept separately from the master sound switch above.
        AudioSource BackgroundMusic = GameObject.Find("BackgroundMusic").GetComponent<AudioSource>();
        BackgroundMusic.volume = PlayerPrefs.GetInt("music_on", 1) == 1 ? 1 : 0;


        StartLoading();        
    }

    /// <summary>
    /// Called once from Start. Purchase setup starts whether or not there is a connection; only the
    /// GameSparks wait depends on the InternetExists flag read after CheckInternetConnection
    /// returns.
    /// </summary>
    private void StartLoading()
    {
        //проверяем инет
        SingletonController.Instance.CheckInternetConnection();

        // Инициализируем IAP сервис в мастере
        InitPurchase();

        if (SingletonController.Instance.InternetExists == true)
        {
            // разрешаем проверку по тайм-ауту
            RunTimeoutDelayGameSpark = true;            
        }
        else
        {
            // Если инет отсутствует то сразу начинаем загрузку игры
            Init(false);
        }
    }

    void Update()
    {
        // пока не закончится тайм-аут ждем ответа от GameSpark
        if (RunTimeoutDelayGameSpark == true)
        {
            // Counts time since polling was armed; GS.Available is not consulted until this
            // reaches MinTimeoutDelayGameSpark (2 s by default).
            MinCurrentTimeoutDelayGameSpark = MinCurrentTimeoutDelayGameSpark + Time.deltaTime;
            if (MinCurrentTimeoutDelayGameSpark >= MinTimeoutDelayGameSpark)
            {
                // если тайм-аут не прошел и надо проверить состояние GameSprak
                if (GS.Available)
                {
                    // Cleared before connecting so later frames cannot send a second
                    // authentication request while the first is pending.
                    RunTimeoutDelayGameSpark = false;

                    // GameSpark сервис готов подключаемся.
                    StartConnect();
                }
                else
                {
                    // This counter only grows on frames after the minimum delay while the service
                    // is unavailable, so with defaults the offline fallback starts after about 2 +
                    // 20 = 22 seconds.
                    CurrentTimeoutDelayGameSpark = CurrentTimeoutDelayGameSpark + Time.deltaTime;
                    if (CurrentTimeoutDelayGameSpark > TimeoutDelayGameSpark)
                    {
                        // Cleared so the fallback load runs only once.
                        RunTimeoutDelayGameSpark = false;

                        Debug.Log("start by timeout " + TimeoutDelayGameSpark);

                        Init(false);
                    }
                }
            }
        }
    }
    /// <summary>
    /// Sends a guest device authentication; its asynchronous response, not this method, decides
    /// which Init branch runs.
    /// </summary>
    void StartConnect()
    {
        // We are calling the web service and creeating a new GameSpark device player
        new DeviceAuthenticationRequest().SetDisplayName("Guest").Send((response) =>
        {
            // An authentication error still starts the game, only without the server settings
            // fetch.
            if (response.HasErrors)
            {
                Init(false);
                //start game
                return;
            }
            else
            {
                Init(true);
                //start game
            }
        });
    }

    /// <summary>
    /// True means the player is authenticated and server settings are fetched before the lobby
    /// loads; false goes straight to the lobby.
    /// </summary>
    public void Init(bool _IsInternetAvaible)
    {
        if (_IsInternetAvaible == true)
        {            
            // The callback's success flag is ignored: the lobby loads whether or not the settings
            // arrived.
            SetServerProperties((IsGameSparkParseOK) =>
            {
                LoadLobbyScene();
            });
        }
        else
        {
            LoadLobbyScene();
        }
    }

    private void LoadLobbyScene()
    {
        // Remaining splash time: with SplashTime 3 and 1.2 s passed since Awake, ShowTime is 1.8
        // and the load waits that long; after 5 s it is -2 and the load starts at once.
        float ShowTime = SplashTime - (Time.time - StartTime);
        Debug.Log("showSplashTime=" + ShowTime);

        if (ShowTime > 0)
        {
            StartCoroutine(SingletonController.Instance.DelayAction(ShowTime, () =>
            {               
                StartCoroutine(LoadlevelByName("LobbyScene"));
            }));
        }
        else
        {
            StartCoroutine(LoadlevelByName("LobbyScene"));
        }
    }

    IEnumerator LoadlevelByName(string levelName)
    {
        // Replaces the current scene with the named one; the coroutine yields until loading
        // finishes.
        AsyncOperation async = SceneManager.LoadSceneAsync(levelName);
        yield return async;
    }

    /// <summary>
    /// Every path calls _Callback once: false when the service is unavailable or the request fails,
    /// true after the values are stored and saved.
    /// </summary>
    public void SetServerProperties(System.Action<bool> _Callback)
    {
        if (!GS.Available)
        {
            _Callback(false);
            return;
        }

        new GetPropertyRequest()
            .SetPropertyShortCode("Settings")
            .Send((GetPropertyResponse PropertyResponse) =>
            {
                if (PropertyResponse.HasErrors)
                {
                    _Callback(false);
                    return;
                }

                // Each top-level key is optional; an absent key leaves the previously stored
                // ObscuredPrefs value untouched.
                GSData BigData = PropertyResponse.Property;

                if (BigData.ContainsKey("VideoRewardCredits"))
                    ObscuredPrefs.SetInt("VideoRewardCredits", BigData.GetInt("VideoRewardCredits").Value);

                if (BigData.ContainsKey("VideoRewardGems"))
                    ObscuredPrefs.SetInt("VideoRewardGems", BigData.GetInt("VideoRewardGems").Value);

                if (BigData.ContainsKey("SellGems"))
                    ObscuredPrefs.SetInt("SellGems", BigData.GetInt("SellGems").Value);

                if (BigData.ContainsKey("BuyCredits"))
                    ObscuredPrefs.SetInt("BuyCredits", BigData.GetInt("BuyCredits").Value);

                // The only float setting here; the others are stored as ints.
                if (BigData.ContainsKey("DiamondUp_StepProgressByOneSpin"))
                    ObscuredPrefs.SetFloat("DiamondUp_StepProgressByOneSpin", BigData.GetFloat("DiamondUp_StepProgressByOneSpin").Value);

                if (BigData.ContainsKey("DiamondUp_QtyAddDiamondsByFullProgress"))
                    ObscuredPrefs.SetInt("DiamondUp_QtyAddDiamondsByFullProgress", BigData.GetInt("DiamondUp_QtyAddDiamondsByFullProgress").Value);

                // Nested sections go to their own parsers in this order: boosts, then IAP, then
                // mini-games.
                if (BigData.ContainsKey("Boosts"))
                    GameSpark_ParseBoost(BigData.GetGSData("Boosts"));

                if (BigData.ContainsKey("IAP"))
                    GameSpark_ParseIAP(BigData.GetGSData("IAP"));

                if (BigData.ContainsKey("MiniGames"))
                    GameSpark_ParseMiniGames(BigData.GetGSData("MiniGames"));

                // Persisted only on the success path; the error branch above returns before
                // anything is written.
                ObscuredPrefs.Save();
                _Callback(true);
            });
    }

    /// <summary>
    /// Each child object of Boosts is stored with its own key as a prefix; for example, a child
    /// "B1" yields B1_Name, B1_Cost and so on. Fields missing from a child are written as empty
    /// strings, 0 or false rather than skipped.
    /// </summary>
    void GameSpark_ParseBoost(GSData Property)
    {
        bool IsGameSparkParseOK = false;

        foreach (var item in Property.BaseData)
        {
            
            // The exact type check skips children that are plain values rather than nested
            // objects.
            if (item.Value.GetType() == typeof(GSData))
            {
                GSData Boost = item.Value as GSData;
                string idName = string.Empty;
                string idDesc = string.Empty;
                int idCost = 0;
                int idQty = 0;
                int idBonusQty = 0;
                int idDefaultQty = 0;
                bool idIsPopular = false;

                if (Boost.ContainsKey("Name"))
                    idName = Boost.GetString("Name");

                if (Boost.ContainsKey("Desc"))
                    idDesc = Boost.GetString("Desc");

                // Numbers are read as floats and truncated toward zero, so a Cost of 12.7 is
                // stored as 12.
                if (Boost.ContainsKey("Cost"))
                    idCost = (int)(Boost.GetFloat("Cost").Value);

                if (Boost.ContainsKey("Qty"))
                    idQty = (int)(Boost.GetFloat("Qty").Value);

                if (Boost.ContainsKey("BonusQty"))
                    idBonusQty = (int)(Boost.GetFloat("BonusQty").Value);

                if (Boost.ContainsKey("DefaultQty"))
                    idDefaultQty = (int)(Boost.GetFloat("DefaultQty").Value);

                if (Boost.ContainsKey("IsPopular"))
                    idIsPopular = Boost.GetBoolean("IsPopular").Value;

                ObscuredPrefs.SetString(item.Key + "_Name", idName);
                ObscuredPrefs.SetString(item.Key + "_Desc", idDesc);
                ObscuredPrefs.SetInt(item.Key + "_Cost", idCost);
                ObscuredPrefs.SetInt(item.Key + "_Qty", idQty);
                ObscuredPrefs.SetInt(item.Key + "_BonusQty", idBonusQty);
                ObscuredPrefs.SetInt(item.Key + "_DefaultQty", idDefaultQty);
                ObscuredPrefs.SetBool(item.Key + "_IsPopular", idIsPopular);
                IsGameSparkParseOK = true;
            }
        }
        // The loaded flag is set only when at least one child object was written; an empty or
        // value-only section leaves it unchanged.
        if (IsGameSparkParseOK == true)
            ObscuredPrefs.SetBool("BoostsSettingsLoaded", true);
    }


    /// <summary>
    /// Same layout as the boost parser but with four fields. It runs after boost parsing, so an IAP
    /// child whose key matches a boost key overwrites that boost's _Name, _Desc, _Qty and
    /// _IsPopular entries.
    /// </summary>
    void GameSpark_ParseIAP(GSData Property)
    {
        bool IsGameSparkParseOK = false;

        foreach (var item in Property.BaseData)
        {

            if (item.Value.GetType() == typeof(GSData))
            {
                GSData Boost = item.Value as GSData;
                string idName = string.Empty;
                string idDesc = string.Empty;
                int idQty = 0;
                bool idIsPopular = false;

                if (Boost.ContainsKey("Name"))
                    idName = Boost.GetString("Name");

                if (Boost.ContainsKey("Desc"))
                    idDesc = Boost.GetString("Desc");

                if (Boost.ContainsKey("Qty"))
                    idQty = (int)(Boost.GetFloat("Qty").Value);

                if (Boost.ContainsKey("IsPopular"))
                    idIsPopular = Boost.GetBoolean("IsPopular").Value;

                ObscuredPrefs.SetString(item.Key + "_Name", idName);
                ObscuredPrefs.SetString(item.Key + "_Desc", idDesc);
                ObscuredPrefs.SetInt(item.Key + "_Qty", idQty);
                ObscuredPrefs.SetBool(item.Key + "_IsPopular", idIsPopular);
                IsGameSparkParseOK = true;
            }
        }
        // Sets the same BoostsSettingsLoaded flag as the boost parser, again only when at least
        // one child was written.
        if (IsGameSparkParseOK == true)
            ObscuredPrefs.SetBool("BoostsSettingsLoaded", true);
    }

    /// <summary>
    /// Only the DailyBonus and FiveFortuneReels sections are read; other mini-game keys are
    /// ignored.
    /// </summary>
    void GameSpark_ParseMiniGames(GSData Property)
    {
        if (Property.ContainsKey("DailyBonus"))
            GameSpark_ParseMiniGames_DailyBonus(Property.GetGSData("DailyBonus"), "DailyBonus");
        if (Property.ContainsKey("FiveFortuneReels"))
            GameSpark_ParseMiniGames_FiveFortuneReels(Property.GetGSData("FiveFortuneReels"));
    }

    /// <summary>
    /// Besides the period, each child object holding both Caption and Value is stored as
    /// GameName_key_cap and GameName_key_val; for example, child Day1 gives DailyBonus_Day1_cap.
    /// Children missing either field are skipped, and DailyBonusLoaded is set only if one was
    /// stored.
    /// </summary>
    void GameSpark_ParseMiniGames_DailyBonus(GSData Property, string GameName)
    {
        bool IsGameSparkParseOK = false;
        if (Property.ContainsKey("DailyBonusPeriod"))
            ObscuredPrefs.SetInt("DailyBonusPeriod", Property.GetInt("DailyBonusPeriod").Value);

        foreach (var item in Property.BaseData)
        {

            if (item.Value.GetType() == typeof(GSData))
            {
                GSData DailyBonus = item.Value as GSData;

                if (DailyBonus.ContainsKey("Caption") && DailyBonus.ContainsKey("Value"))
                {
                    string idParam = GameName + "_" + item.Key;
                    ObscuredPrefs.SetString(idParam + "_cap", DailyBonus.GetString("Caption"));
                    ObscuredPrefs.SetInt(idParam + "_val", DailyBonus.GetInt("Value").Value);
                    IsGameSparkParseOK = true;
                }
            }
        }
        if (IsGameSparkParseOK == true)
            ObscuredPrefs.SetBool("DailyBonusLoaded", true);
    }

    /// <summary>
    /// Copies up to five ints under a FiveFortuneReels_ prefix; missing keys keep their stored
    /// values, and no loaded flag is set.
    /// </summary>
    void GameSpark_ParseMiniGames_FiveFortuneReels(GSData Property)
    {
        if (Property.ContainsKey("RoundQty"))
            ObscuredPrefs.SetInt("FiveFortuneReels_RoundQty", Property.GetInt("RoundQty").Value);
        if (Property.ContainsKey("CoefWin2"))
            ObscuredPrefs.SetInt("FiveFortuneReels_CoefWin2", Property.GetInt("CoefWin2").Value);
        if (Property.ContainsKey("CoefWin3"))
            ObscuredPrefs.SetInt("FiveFortuneReels_CoefWin3", Property.GetInt("CoefWin3").Value);
        if (Property.ContainsKey("CoefWin4"))
            ObscuredPrefs.SetInt("FiveFortuneReels_CoefWin4", Property.GetInt("CoefWin4").Value);
        if (Property.ContainsKey("CoefWin5"))
            ObscuredPrefs.SetInt("FiveFortuneReels_CoefWin5", Property.GetInt("CoefWin5").Value);
    }

    #region Init and serv pyrchase

    /// <summary>
    /// Hands InitializeIapProductIds to the IAP singleton as the callback that fills the purchase
    /// configuration.
    /// </summary>
    void InitPurchase()
    {
        // Инициализируем IAP сервис
        ZalsaNia.IAP.Instance.Initialize(InitializeIapProductIds);
    }

    /// <summary>
    /// Registers eight consumable products, four from the Product_ fields and four from the
    /// ProductGem_ fields, each mapping a SettingsScript product id to its store-specific id under
    /// the GooglePlay store name.
    /// </summary>
    void InitializeIapProductIds(ConfigurationBuilder builder)
    {
        builder.AddProduct(SettingsScript.Product_1, ProductType.Consumable, new IDs { { SettingsScript.ProductBundleId_1, "GooglePlay" } });
        builder.AddProduct(SettingsScript.Product_2, ProductType.Consumable, new IDs { { SettingsScript.ProductBundleId_2, "GooglePlay" } });
        builder.AddProduct(SettingsScript.Product_3, ProductType.Consumable, new IDs { { SettingsScript.ProductBundleId_3, "GooglePlay" } });
        builder.AddProduct(SettingsScript.Product_4, ProductType.Consumable, new IDs { { SettingsScript.ProductBundleId_4, "GooglePlay" } });

        builder.AddProduct(SettingsScript.ProductGem_1, ProductType.Consumable, new IDs { { SettingsScript.ProductGemBundleId_1, "GooglePlay" } });
        builder.AddProduct(SettingsScript.ProductGem_2, ProductType.Consumable, new IDs { { SettingsScript.ProductGemBundleId_2, "GooglePlay" } });
        builder.AddProduct(SettingsScript.ProductGem_3, ProductType.Consumable, new IDs { { SettingsScript.ProductGemBundleId_3, "GooglePlay" } });
        builder.AddProduct(SettingsScript.ProductGem_4, ProductType.Consumable, new IDs { { SettingsScript.ProductGemBundleId_4, "GooglePlay" } });
    }
    #endregion
}
