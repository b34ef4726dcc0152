using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using CodeStage.AntiCheat.ObscuredTypes;

/// <summary>
/// Runs the free-game cycle: the start panel, counting down one game per spin, re-triggering, and
/// the end panel with an ad.
/// </summary>
public class FreeGameControllerScript : MonoBehaviour
{

    public SlotControllerScript SlotController;              	    // Ссылка на SlotControllerScript
    public FreeGameSettingBaseScript FreeGameSetting;
    public GameObject RootFreeGamePanel;                            // ссылка на панель, которая отповечает за свободную игру

    public int WinQtyFreeGames;
    public int WinMultipliers;
    public Text StartFreeGameText;
    public Text WinText;

    public bool IsRunningFreeGames = false;                         // Флаг , идет ли бесплатная Игра
    public int CountFreeGame = 0;                                   // Количество бесплатных игр

    /// <summary>
    /// When true, scatters during free games add more games to the running count.
    /// </summary>
    public bool ReTriggered = true;
    public Animator RootFreeGameAnimator;
    public bool AutoClosedStartBonusPanel = true;
    public float DelayBeforeCloseStartBonusPanel = 3.0f;
    public int StoreMultiplier = 1;

    public event System.Action OnFreeGamesChangeCountFreeGame;      // Событие, вызываемое при каждой смене счетчика бесплатных игр

    /// <summary>
    /// Инициализация значений по умолчанию 
    /// </summary>
    public virtual void SetDefaultValues()
    {
        IsRunningFreeGames = false;
        CountFreeGame = 0;
        // Needs RootFreeGamePanel assigned. A null reference throws here before the null checks
        // below.
        RootFreeGameAnimator = RootFreeGamePanel.GetComponent<Animator>();

        if (FreeGameSetting == null)
            Debug.LogError("FreeGameControllerScript.FreeGameSetting=NULL");

        if (SlotController == null)
            Debug.LogError("FreeGameControllerScript.SlotController=NULL");
    }

    /// <summary>
    /// Метод вызывается ТОЛЬКО при начале прокрутки колес
    /// </summary>
    public virtual void SpinPreStart()
    {
        if (IsRunningFreeGames == true) {
            // The count drops when a spin starts, so it reaches 0 on the last free spin, and
            // SpinDone then ends the round.
            AddToCountFreeGame(-1);
        }
    }

    /// <summary>
    /// Метод вызывается ТОЛЬКО после прокрутки колес
    /// </summary>
    public virtual void SpinDone(int QtyScatter)
    {
        // These are stored for the start panel text and HideStartFreeGame.
        WinQtyFreeGames = FreeGameSetting.GetWinQtyFreeGames(QtyScatter);
        WinMultipliers = FreeGameSetting.GetWinMultiplier(QtyScatter);

        // Если бесплатный спин уже идет
        if (IsRunningFreeGames == true)
        {            
            if (FreeGameSetting.IsFreeGameNeedRun(QtyScatter) && ReTriggered == true)
                AddToCountFreeGame(WinQtyFreeGames);

            // Uses <= so that a count that went negative still ends the round.
            if (CountFreeGame <= 0)
            {
                IsRunningFreeGames = false;
                ShowEndFreeGame();
                SlotController.GonzoController.SetStandardMultiplierLinePanel();

                // Auto-spin is stopped both on entry and on exit, so free games never chain
                // through auto-spin.
                if(SlotController.IsAutoSpinMode == true)
                    SlotController.InitialController.PanelController.StopAutoSpinMode();
            }
        }
        else
        {
            if (FreeGameSetting.IsFreeGameNeedRun(QtyScatter) == true) {
                ShowStartFreeGame();
                SlotController.GonzoController.SetFreeGameMultiplierLinePanel();

                if (SlotController.IsAutoSpinMode == true)
                    SlotController.InitialController.PanelController.StopAutoSpinMode();
            }
        }
    }

    /// <summary>
    /// Метод вызывается только в том случае, если свободная игра идет
    /// </summary>
	public virtual bool ReplacingSymbols()
    {
        return false;
    }

    /// <summary>
    /// Метод для показа панели старта бесплатной игры
    /// </summary>
    private void ShowStartFreeGame()
    {
        // Shows the number of games from the last SpinDone, not the count the Ext buttons may
        // later set.
        StartFreeGameText.text = "Start " + WinQtyFreeGames.ToString() + " Free Falls";
        RootFreeGameAnimator.PlayInFixedTime("ShowStartGame");
    }

    /// <summary>
    /// Called from the animation through FreeGamesAnimDelegateScript once the show clip finishes.
    /// </summary>
    public void ShowStartGameCompleted()
    {
        if (AutoClosedStartBonusPanel == true)
        {
            StartCoroutine(DelayAction(DelayBeforeCloseStartBonusPanel, () =>
            {
                // A pick made meanwhile has already started the games.
                if (IsRunningFreeGames == false)
                    HideStartFreeGame();
            }));
        }
    }

    /// <summary>
    /// Метод для cкрытия панели старта бесплатной игры и начала бесплатной игры
    /// </summary>
    public void HideStartFreeGame()
    {
        // The games and the multiplier that the settings gave for the scatters.
        HideStartFreeGameByParam(WinQtyFreeGames, WinMultipliers);
    }

    /// <summary>
    /// Метод для cкрытия панели старта бесплатной игры и начала бесплатной игры
    /// </summary>
    public void HideStartFreeGameByParam(int ACountFreeGame, int AMultiplier)
    {
        StoreMultiplier = AMultiplier;
        SlotController.SetMultiplier(AMultiplier);
        // The count is reset so a new round starts from the given number, not added onto what is
        // left. The change event still fires once.
        CountFreeGame = 0;
        AddToCountFreeGame(ACountFreeGame);
        IsRunningFreeGames = true;
        RootFreeGameAnimator.PlayInFixedTime("HideStartGame");
    }

    /// <summary>
    /// событие, которые вызывается при прячтании панели старта бонусной игры
    /// </summary>
    public void HideStartGameCompleted()
    {
    }

    /// <summary>
    /// Метод для добавления|вычитания бесплатных игр
    /// </summary>
    public void AddToCountFreeGame(int Value)
    {
        CountFreeGame = CountFreeGame + Value;

        if (OnFreeGamesChangeCountFreeGame != null)
            OnFreeGamesChangeCountFreeGame();
    }

    /// <summary>
    /// Unlike the singleton helper, this coroutine runs on this object, so it stops if the object
    /// is disabled.
    /// </summary>
    IEnumerator DelayAction(float DeltaTime, System.Action Callback)
    {
        yield return new WaitForSeconds(DeltaTime);
        Callback();
    }

    /// <summary>
    /// Метод для показа панели окончания бесплатной игры
    /// </summary>
    public void ShowEndFreeGame()
    {
        WinText.text = "WIN " + SlotController.GetLasWin() + " CREDITS";
        RootFreeGameAnimator.PlayInFixedTime("ShowHideEndGame");
        SlotController.InitialController.AdsSystemController.ShowInterstital();
    }

    /// <summary>
    /// Метод для сокрытия панели окончания бесплатной игры
    /// </summary>
    public void HideEndFreeGame()
    {
        RootFreeGameAnimator.PlayInFixedTime("HideEndGame");
    }
}
