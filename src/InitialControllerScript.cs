/*
 * Hub of the slot scene: on Awake it hands itself to each assigned controller, on Start it
 * activates the reel camera and sets panel and slot defaults, and while enabled it turns ad
 * rewards into diamonds. It also opens the credits, gems and purchase-result dialogs under one
 * dialog canvas and keeps the latest instance.
 */
using UnityEngine;

public class InitialControllerScript : MonoBehaviour
{
    public CreditsControllerScript CreditsController;
    public PanelControllerScript PanelController;
    public SlotControllerScript SlotController;
    public PayInfoControllerScript PayInfoController;
    public SoundControllerScript SoundController;
    public BoostersControllerScript BoostersController;
    public AdsSystemScript AdsSystemController;
    public ProgressBarScript DiamondProgressBarController;
    public BonusGamesControllerScript BonusGamesController;

    // Официальная камера всей игры. Активна всегда
    public GameObject ReelCamera;

    // ShopCanvas
    public RectTransform RootShop;

    // NotHaveCreditsCanvas
    public RectTransform RootNotCreditsDialog;
    // Префаб диалогового окна "Магазин"
    public GameObject ShopPrefab;
    // Префаб диалогового окна "Нет кредитов"
    public GameObject NotHaveCreditsPrefab;
    // Префаб диалогового окна "Нет алмазов"
    public GameObject NotHaveGemsPrefab;
    // Префаб диалогового окна "IAP Credits Successful"
    public GameObject IAPSuccessfulPrefab;
    // Префаб диалогового окна "IAP Credits Failed"
    public GameObject IAPFailedPrefab;

    // Созданные объекты префабов
    [HideInInspector]
    public GameObject NotHaveCreditsInstance;

    /// <summary>
    /// Links are made in Awake so every controller holds this reference before any Start, where
    /// defaults are applied.
    /// </summary>
    void Awake()
    {
        InitController();
    }

    // Use this for initialization
    void Start()
    {
        SetDefaultValues();
    }
    
    /// <summary>
    /// Dynamic connection between controllers
    /// </summary>
    private void InitController()
    {
        if (CreditsController != null)
        {
            CreditsController.InitController(this);
        }
        if (SlotController != null)
        {
            SlotController.InitController(this);
        }
        if (DiamondProgressBarController != null)
        {
            DiamondProgressBarController.InitController(this);
        }
        if (PanelController != null)
        {
            PanelController.InitController(this);
        }
        if (PayInfoController != null)
        {
            PayInfoController.InitController(this);
        }
        if (BoostersController != null)
        {
            BoostersController.InitController(this);
        }
        if (AdsSystemController != null)
        {
            AdsSystemController.InitController(this);
        }
        if(BonusGamesController != null)
        {
            BonusGamesController.InitController(this);
        }
    }

    /// <summary>
    /// Detection is started on enable and stopped on disable so only one callback is registered at
    /// a time. Only positive rewards are added, and the value is truncated to int.
    /// </summary>
    void OnEnable()
    {
        // Пересобирается колбэк и награда добавляется только раз 
        ZalsaNia.Ads.Instance.Rewards.StartRewardDetection((double Value) => {
            if (Value > 0)
            {
                CreditsController.AddDiamonds((int)Value, true, true);
            }
        });

    }

    void OnDisable()
    {
        ZalsaNia.Ads.Instance.Rewards.StopRewardDetection();
    }

    /// <summary>
    /// Первичная устновка значений (должна быть последней в списке)
    /// </summary>
    private void SetDefaultValues()
    {
        // Module Reel camera
        if (ReelCamera != null)
        {
            ReelCamera.SetActive(true);
        }

        // The panel gets its defaults before the slot controller; the other controllers get none
        // here.
        if (PanelController != null)
        {
            PanelController.SetDefaultValues();
        }

        if (SlotController != null)
        {
            SlotController.SetDefaultValues();
        }
    }

    /// <summary>
    /// Each dialog method instantiates its prefab under the dialog canvas root and resets local
    /// position to the centre and scale to 1, since SetParent keeps the world transform by default;
    /// the new instance replaces the one held in NotHaveCreditsInstance.
    /// </summary>
    public void ShowDialogNotHaveCredits()
    {
        NotHaveCreditsInstance = Instantiate(NotHaveCreditsPrefab);
        NotHaveCreditsInstance.transform.SetParent(RootNotCreditsDialog);
        NotHaveCreditsInstance.transform.localPosition = new Vector3(0, 0, 0);
        NotHaveCreditsInstance.transform.localScale = new Vector3(1f, 1f, 1f);

        NotHaveCreditsInstance.GetComponent<NotHaveCreditsScript>().Open();
    }

    public void ShowDialogNotHaveGems()
    {
        // The gems prefab must carry NotHaveCreditsScript too, as it is opened through that
        // component.
        NotHaveCreditsInstance = Instantiate(NotHaveGemsPrefab);
        NotHaveCreditsInstance.transform.SetParent(RootNotCreditsDialog);
        NotHaveCreditsInstance.transform.localPosition = new Vector3(0, 0, 0);
        NotHaveCreditsInstance.transform.localScale = new Vector3(1f, 1f, 1f);

        NotHaveCreditsInstance.GetComponent<NotHaveCreditsScript>().Open();
    }

    public void ShowDialogIAPSuccessfulCredits(int Value)
    {
        NotHaveCreditsInstance = Instantiate(IAPSuccessfulPrefab);
        NotHaveCreditsInstance.transform.SetParent(RootNotCreditsDialog);
        NotHaveCreditsInstance.transform.localPosition = new Vector3(0, 0, 0);
        NotHaveCreditsInstance.transform.localScale = new Vector3(1f, 1f, 1f);

        // The success prefab must also carry LinkObjectScript; its text shows Value formatted by
        // the shared singleton.
        NotHaveCreditsInstance.GetComponent<LinkObjectScript>().LinkUIText.text = SingletonController.Instance.FormatCredits(Value);

        NotHaveCreditsInstance.GetComponent<NotHaveCreditsScript>().Open();
    }

    public void ShowDialogIAPFailedCredits()
    {
        NotHaveCreditsInstance = Instantiate(IAPFailedPrefab);
        NotHaveCreditsInstance.transform.SetParent(RootNotCreditsDialog);
        NotHaveCreditsInstance.transform.localPosition = new Vector3(0, 0, 0);
        NotHaveCreditsInstance.transform.localScale = new Vector3(1f, 1f, 1f);
        
        NotHaveCreditsInstance.GetComponent<NotHaveCreditsScript>().Open();
    }
}
