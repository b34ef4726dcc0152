/*
 * Runs the daily bonus timer and button. If the stored DailyBonusLoaded flag is off, the timer,
 * button and panel are hidden. Otherwise the next unlock time is stored time plus cooldown, and
 * AvaibleDailyBonus tracks three states: null (unchecked), false (counting down) and true
 * (available). Update refreshes the countdown while false. Opening spawns the bonus prefab, and
 * DailyBonusClosed resets the state and reloads the date.
 */
using System;
using UnityEngine;
using CodeStage.AntiCheat.ObscuredTypes;
using UnityEngine.UI;
using TMPro;

public class DailyBonusController : MonoBehaviour {
    public CreditsControllerScript CreditsController;
    public RectTransform RootDailyBonus;
    public GameObject DailyBonusPrefab;
    public GameObject DailyRootPanel;
    public Text TimerText;
    public GameObject DailyBonusButton;
    public Animator DailyRootPanelAnimator;
    public Animator DailyBonusButtonAnimator;
    public AudioSource ClosedDailyBonusSound;

    private GameObject DailyBonusInstance;
    private bool? AvaibleDailyBonus;
    private DateTime oldDate;
    private float BonusCoolDown = 5;
	
	void Start () {
        // Set before any ObscuredPrefs read so stored values decrypt with the shared key.
        ObscuredPrefs.CryptoKey = SingletonController.AntiCheatCryptoKey;
        AvaibleDailyBonus = null;
        bool bDailyBonusStarted = false;
        if (ObscuredPrefs.HasKey("DailyBonusLoaded"))
        {
            if (ObscuredPrefs.GetBool("DailyBonusLoaded"))
            {
                bDailyBonusStarted = true;
            }
        }

        if (!bDailyBonusStarted)
        {
            TimerText.gameObject.SetActive(false);
            DailyBonusButton.SetActive(false);
            DailyRootPanel.SetActive(false);
        }
        else {
            InitDailyBonusDate();
        }
    }

    private void InitDailyBonusDate()
    {

        // Minutes, since it feeds AddMinutes; the default 1200 is 20 hours, replacing the field's
        // initial 5.
        BonusCoolDown = ObscuredPrefs.GetInt("DailyBonusPeriod", 1200);

        if (ObscuredPrefs.HasKey("DailyBonusDate"))
        {
            // The date is kept as the string of a DateTime binary value; if the key is absent,
            // oldDate stays at its earlier or default value, so the first check finds the bonus
            // already available.
            oldDate = DateTime.FromBinary(Convert.ToInt64(ObscuredPrefs.GetString("DailyBonusDate")));
            oldDate = oldDate.AddMinutes(BonusCoolDown);
        }

        CheckVisibleControls();
    }

    void Update () {
        if (AvaibleDailyBonus != null)
        {
            if (!AvaibleDailyBonus.Value)
            {
                DateTime bonusDate = DateTime.Now;
                // Negative while waiting: with oldDate at 10:30:00 and now 10:00:00, ts is minus
                // 30 minutes, shown as "30:00" because GetTimeTextShort takes absolute values.
                TimeSpan ts = bonusDate.Subtract(oldDate);

                TimerText.text = GetTimeTextShort(ts);

                CheckVisibleControls();
            }
        }
    
    }

    public void ShowDailyBonusPressed()
    {

        if (AvaibleDailyBonus != null)
        {
            if (AvaibleDailyBonus.Value == true)
            {
                DailyBonusInstance = Instantiate(DailyBonusPrefab);
                // SetParent keeps the world transform by default, hence the scale and position are
                // reset afterwards.
                DailyBonusInstance.transform.SetParent(RootDailyBonus);
                DailyBonusInstance.transform.localScale = new Vector3(1, 1, 1);
                DailyBonusInstance.transform.localPosition = new Vector3(0, 0, 0);
                DailyBonusInstance.GetComponent<DailyBonusScript>().StartBonusGame(CreditsController, this);

                RectTransform rtransform = DailyBonusInstance.GetComponent<RectTransform>();
                // Zero offsets make the rect fill its anchors inside RootDailyBonus.
                rtransform.offsetMin = new Vector2(0, 0);
                rtransform.offsetMax = new Vector2(0, 0);
            }
        }
    }


    /// <summary>
    /// Animator triggers fire only when the state changes, with null counting as a change, so
    /// Update does not retrigger them every frame.
    /// </summary>
    private void CheckVisibleControls()
    {
        if (DateTime.Now >= oldDate)
        {
            if (AvaibleDailyBonus == null || AvaibleDailyBonus.Value != true)
            {
                AvaibleDailyBonus = true;

                DailyRootPanelAnimator.SetTrigger("Enabled");

                DailyBonusButtonAnimator.SetTrigger("Enabled");

                Debug.Log("SetEnabledReel");
            }
        }
        else {
            if (AvaibleDailyBonus == null || AvaibleDailyBonus.Value == true)
            {
                AvaibleDailyBonus = false;

                DailyRootPanelAnimator.SetTrigger("Disabled");

                DailyBonusButtonAnimator.SetTrigger("Disabled");

                Debug.Log("SetDisabledReel");
            }
        }
    }

    /// <summary>
    /// Uses only the Hours, Minutes and Seconds components, so whole days are dropped: 25 hours
    /// remaining shows "01:00:00".
    /// </summary>
    private string GetTimeTextShort( TimeSpan _TimeInSec)
    {

        if (System.Math.Abs(_TimeInSec.Hours) != 0)
        {
            return string.Format("{0:D2}:{1:D2}:{2:D2}",
                 System.Math.Abs(_TimeInSec.Hours),
                 System.Math.Abs(_TimeInSec.Minutes),
                 System.Math.Abs(_TimeInSec.Seconds));
        }
        else {
            return string.Format("{0:D2}:{1:D2}",
                System.Math.Abs(_TimeInSec.Minutes),
                System.Math.Abs(_TimeInSec.Seconds));
        }

    }

    public void DailyBonusClosed()
    {
        // Clearing to null makes the CheckVisibleControls call inside InitDailyBonusDate fire a
        // trigger whichever state the reloaded date gives.
        AvaibleDailyBonus = null;
        InitDailyBonusDate();
        ClosedDailyBonusSound.Play();
    }
}
