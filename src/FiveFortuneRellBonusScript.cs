/*
 * Runs a multi-round bonus game: reels stop on symbols that fly into a row of panel slots, and
 * matching sprites in the row earn bet multipliers. StartBonusGame resets state and reads the
 * round count. Reel events drive OnSpinPressed and OnFortuneReelSpinDone, and each stop starts a
 * MoveSelectedToPanel coroutine; these coroutines share the QtyMovedPanel counter. Once every slot
 * is filled, EndBonusRound scores the row, appends to WinMultiplierList and either re-arms the
 * reels or calls EndBonusGame. EndBonusGame shows Bet times the summed multipliers, and
 * CollectButtonPressed pays that amount and destroys the bonus object.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using ZalsaNia;

public class FiveFortuneRellBonusScript : MonoBehaviour
{
    CreditsControllerScript CreditsController;
    public FortuneReelScript[] FortuneReels;
    public Transform[] SymbolsPanel;
    public Text RoundNumText;
    public Text WinXBetsCaptionText;
    public Text WinXBetsText;
    public AnimationScore TotalWinCreditsText;
    /// <summary>
    /// Overwritten in StartBonusGame by the stored round count, which defaults to 5.
    /// </summary>
    [HideInInspector]
    public int MaxRounds = 3;
    public Text TotalWinXBets;
    public GameObject ResultPanel;
    public Button CollectButton;
    public Animator PressSpinAnimController;
    public AudioSource SelectSymbolOnReelSound;
    public AudioSource SelectSymbolsOnPanelSound;
    public AudioSource BonusEndSound;

    /// <summary>
    /// Number of symbols sent to the panel in the current round; it also serves as the index of the
    /// next free slot in SymbolsPanel.
    /// </summary>
    int QtyMovedPanel = 0;
    GameObject SymbolInstance;
    int RoundNum;
    /// <summary>
    /// True between rounds, so only the first spin press of a round hides the prompt and clears the
    /// previous symbols.
    /// </summary>
    bool AllReelsIsStopped;
    /// <summary>
    /// Accumulates across every round of one bonus game and is only reset in StartBonusGame, so the
    /// final payout sums all rounds.
    /// </summary>
    List<int> WinMultiplierList = new List<int>();
    List<GameObject> SymbolInstanceList;
    int WinCreditsInBonus;

    void Start()
    {
        // Sets the key ObscuredPrefs uses when reading the stored round count and win
        // coefficients.
        CodeStage.AntiCheat.ObscuredTypes.ObscuredPrefs.CryptoKey = SingletonController.AntiCheatCryptoKey;
    }

    public void StartBonusGame(CreditsControllerScript ACreditsController)
    {
        CreditsController = ACreditsController;

        Ads.Instance.Banner.Hide();

        WinCreditsInBonus = 0;
        QtyMovedPanel = 0;
        RoundNum = 1;
        AllReelsIsStopped = true;
        MaxRounds = CodeStage.AntiCheat.ObscuredTypes.ObscuredPrefs.GetInt("FiveFortuneReels_RoundQty", 5);
        SetRoundNumText();
        WinXBetsCaptionText.gameObject.SetActive(false);
        WinXBetsText.gameObject.SetActive(false);
        TotalWinXBets.gameObject.SetActive(false);
        WinXBetsText.text = string.Empty;
        ResultPanel.SetActive(false);

        SymbolInstanceList = new List<GameObject>();
        WinMultiplierList = new List<int>();
    }

    public void CloseBonusGamePressed()
    {
        Ads.Instance.Banner.Show();
        Ads.Instance.Interstitial.Show();

        // Destroying the object triggers OnDisable, which unsubscribes from the reel events.
        DestroyObject(gameObject);
    }

    public void CollectButtonPressed()
    {
        CreditsController.AddCredits(WinCreditsInBonus, true, true);
        CloseBonusGamePressed();
    }

    public void EndBonusGame()
    {
        int Bet = CreditsController.InitialController.SlotController.GetTotalBet();
        int CoefWin = 0;

        foreach (int AWin in WinMultiplierList)
            CoefWin += AWin;

        // Example: a total bet of 10 with multipliers 2 and 3 gives 10 × 5 = 50 credits.
        WinCreditsInBonus = Bet * CoefWin;
        TotalWinCreditsText.SetScore(WinCreditsInBonus, true);
        ResultPanel.SetActive(true);
        CollectButton.gameObject.SetActive(true);
        BonusEndSound.Play();
    }

	void OnEnable ()
    {
        foreach (FortuneReelScript AReel in FortuneReels)
        {
            // Subscriptions are paired with the removals in OnDisable, so the reels drop their
            // references when this object is disabled or destroyed.
            AReel.OnSpinDone += OnFortuneReelSpinDone;
            AReel.OnSpinPressed += OnSpinPressed;
        }
	}

    void OnDisable()
    {
        foreach (FortuneReelScript AReel in FortuneReels)
        {
            AReel.OnSpinDone -= OnFortuneReelSpinDone;
            AReel.OnSpinPressed -= OnSpinPressed;
        }
    }

    /// <summary>
    /// The cell argument is not read; every press refreshes the round text, showing the RoundNum
    /// already advanced by the previous EndBonusRound.
    /// </summary>
    void OnSpinPressed(FortuneReelCellScript FortuneReelCell)
    {
        if (AllReelsIsStopped)
        {
            PressSpinAnimController.SetTrigger("Hide");
            AllReelsIsStopped = false;
            QtyMovedPanel = 0;

            //Destroy previous prize
            foreach (GameObject Item in SymbolInstanceList)
            {
                Destroy(Item);
            }
        }

        SetRoundNumText();
    }

    void SetRoundNumText()
    {
        RoundNumText.text = RoundNum + "/" + MaxRounds;
    }

    void OnFortuneReelSpinDone(FortuneReelCellScript FortuneReelCell)
    {
        if (FortuneReelCell != null &&
            FortuneReelCell.ImageObject != null)
        {
            SelectSymbolOnReelSound.Play();

            // Each stopped reel with an image gets its own copy, which is placed on the cell at
            // unit scale before it flies to the panel.
            SymbolInstance = Instantiate(FortuneReelCell.ImageObject);
            SymbolInstance.transform.SetParent(FortuneReelCell.gameObject.transform);
            SymbolInstance.transform.localScale = new Vector3(1, 1, 1);
            SymbolInstance.transform.localPosition = new Vector3(0, 0, 0);
            SymbolInstanceList.Add(SymbolInstance);

            // Move To Panel
            StartCoroutine(MoveSelectedToPanel(SymbolInstance.transform));
        }
    }

    // Function for moving the object
    IEnumerator MoveSelectedToPanel(Transform MovedObject)
    {
        // Reparenting to the bonus object keeps the copy from moving with the reel during its
        // flight.
        MovedObject.SetParent(gameObject.transform);
        Vector3 OrigScale = MovedObject.localScale;

        // Scale Animation
        float ScaleUpDuration = 0.25f;
        float ScaleBig = OrigScale.x * 2f;
        // Squash-and-stretch: with an original scale of 1, ScaleBig is 2 and the delta is 0.4, so
        // the copy tweens to 2.4×1.6 and then to 1.6×2.4, each step taking 0.25 s.
        float ScaleDelta = ScaleBig / 5f;
        MovedObject.DOScale(new Vector3(ScaleBig + ScaleDelta, ScaleBig - ScaleDelta, 1), ScaleUpDuration);
        yield return new WaitForSeconds(ScaleUpDuration);
        MovedObject.DOScale(new Vector3(ScaleBig - ScaleDelta, ScaleBig + ScaleDelta, 1), ScaleUpDuration);
        yield return new WaitForSeconds(ScaleUpDuration);

        // Moving Animation
        float MoveDuration = 0.5f;
        MovedObject.DOScale(1.5f, MoveDuration);
        // The slot is read only after the 0.5 s of scaling, so slots are filled in the order the
        // coroutines reach this line, not necessarily in reel order.
        MovedObject.DOMove(SymbolsPanel[QtyMovedPanel].position, MoveDuration);
        QtyMovedPanel++;

        // Only the coroutine that fills the last slot waits for its move to finish and then starts
        // scoring.
        if (QtyMovedPanel >= SymbolsPanel.Length)
        {
            yield return new WaitForSeconds(MoveDuration);
            StartCoroutine(EndBonusRound());
        }
    }

    IEnumerator EndBonusRound()
    {
        // RoundNum is advanced before scoring, so after the last round it exceeds MaxRounds; with
        // MaxRounds 5 it becomes 6 and the game ends.
        RoundNum++;
        AllReelsIsStopped = true;

        // Scoring works on a copy so matched entries can be nulled without altering
        // SymbolInstanceList. Copies destroyed in earlier rounds compare equal to null under
        // Unity's equality, so they are skipped.
        List<GameObject> SymbolList = new List<GameObject>();
        foreach (GameObject Item in SymbolInstanceList)
            SymbolList.Add(Item);

        List<Image> WinLineList = new List<Image>();

        for (int I = 0; I < SymbolList.Count; I++)
        {
            if (SymbolList[I] != null)
            {
                Image SrcImage = SymbolList[I].GetComponent<Image>();
                int CountDublicates = 0;
                WinLineList.Clear();

                for (int II = 0; II < SymbolList.Count; II++)
                {
                    if (
                        SymbolList[II] != null &&
                        SrcImage.sprite == SymbolList[II].GetComponent<Image>().sprite
                        )
                    {
                        CountDublicates++;
                        WinLineList.Add(SymbolList[II].GetComponent<Image>());
                        // Nulling each match, including the source itself, ensures every sprite
                        // group is scored once; a lone symbol gives a count of 1 and a multiplier
                        // of 0.
                        SymbolList[II] = null; //don't check another time again
                    }
                }

                int Multiplier = GetMultiplierByCount(CountDublicates);
                
                if(Multiplier != 0)
                {
                    WinMultiplierList.Add(Multiplier);


                    float AnimDuration = 0.35f;

                    // Scale Animation
                    foreach (Image AImage in WinLineList)
                        AImage.transform.DOScale(new Vector3(2f, 2f, 1), AnimDuration);

                    SetWinXBets();
                    SelectSymbolsOnPanelSound.Play();   //play only once

                    // Holds the enlarged group for 0.525 s before shrinking it back to 1.5, so
                    // winning groups are highlighted one after another.
                    yield return new WaitForSeconds(AnimDuration + AnimDuration / 2f);

                    // Scale Animation
                    foreach (Image AImage in WinLineList)
                        AImage.transform.DOScale(new Vector3(1.5f, 1.5f, 1), AnimDuration);

                    yield return new WaitForSeconds(AnimDuration);
                }
            }
        }

        yield return new WaitForSeconds(1);
        // Showing each reel's spin button starts the next round; otherwise the result panel opens.
        if (RoundNum <= MaxRounds)
        {
            PressSpinAnimController.SetTrigger("Show");

            foreach (FortuneReelScript AReel in FortuneReels)
                AReel.ShowSpinButton();
        }
        else
        {
            EndBonusGame();
        }
    }

    void SetWinXBets()
    {
        int TotalSum = 0;
        string StrWinXBets = string.Empty;

        foreach (int AWin in WinMultiplierList)
        {
            // Example: multipliers 2 and 3 produce "(2X+3X)", and the total reads "5X".
            if (StrWinXBets == string.Empty)
                StrWinXBets = AWin.ToString() + "X";
            else
                StrWinXBets += "+" + AWin.ToString() + "X";

            TotalSum += AWin;
        }

        WinXBetsText.text = "(" + StrWinXBets + ")";
        TotalWinXBets.text = TotalSum.ToString() + "X";

        // The texts are hidden in StartBonusGame, so only the first win of a game pops them in
        // from zero scale; later wins only update the text.
        if (!WinXBetsCaptionText.gameObject.activeInHierarchy)
        {
            WinXBetsCaptionText.gameObject.transform.localScale = new Vector3(0, 0, 0);
            WinXBetsCaptionText.gameObject.SetActive(true);
            WinXBetsCaptionText.gameObject.transform.DOScale(new Vector3(1, 1, 1), 0.25f);

            WinXBetsText.gameObject.transform.localScale = new Vector3(0, 0, 0);
            WinXBetsText.gameObject.SetActive(true);
            WinXBetsText.gameObject.transform.DOScale(new Vector3(1, 1, 1), 0.25f);

            TotalWinXBets.gameObject.transform.localScale = new Vector3(0, 0, 0);
            TotalWinXBets.gameObject.SetActive(true);
            TotalWinXBets.gameObject.transform.DOScale(new Vector3(1, 1, 1), 0.25f);
        }
    }

    int GetMultiplierByCount(int Count)
    {
        // Counts map to stored coefficients defaulting to the count itself; any count of 5 or more
        // uses the five-match value, and counts below 2 score 0.
        if (Count == 2)
            return CodeStage.AntiCheat.ObscuredTypes.ObscuredPrefs.GetInt("FiveFortuneReels_CoefWin2", 2);
        else if (Count == 3)
            return CodeStage.AntiCheat.ObscuredTypes.ObscuredPrefs.GetInt("FiveFortuneReels_CoefWin3", 3);
        else if (Count == 4)
            return CodeStage.AntiCheat.ObscuredTypes.ObscuredPrefs.GetInt("FiveFortuneReels_CoefWin4", 4);
        else if (Count >= 5)
            return CodeStage.AntiCheat.ObscuredTypes.ObscuredPrefs.GetInt("FiveFortuneReels_CoefWin5", 5);
        
        return 0;        
    } 
}
