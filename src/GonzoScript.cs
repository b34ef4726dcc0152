/*
 * Runs cascading wins on a slot: after a spin that won anything, the winning symbols are removed,
 * the symbols above fall into the gaps, new random symbols drop in from just above the visible
 * rows, and the wins are recalculated under the next multiplier. SetDefaultValues must run first
 * to bind the slot controller and size the position table. SpinStart resets the multiplier step,
 * OnSpinDone stores the win, and SlotTurnEnd either ends the turn or starts the cascade. The step
 * is an index into one of two coefficient arrays, chosen by whether free games are running.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;
using UnityEngine.UI;

public class GonzoScript : MonoBehaviour
{
    public MultiplierLinePanelScript MultiplierLinePanel;

    private SlotControllerScript SlotController;
    public GameObject[] RandCreateSymbolPrefabs;
    public AudioSource BrickMoveDownSound;

    private GameObject SymbolIntance;
    /// <summary>
    /// Local Y of each visible slot per [reel, row], captured before removal so falling symbols
    /// know where each row sits.
    /// </summary>
    float[,] PosYList;
    int CountReels;
    int CountSymbolsInReel;

    /// <summary>
    /// Win of the last spin or cascade; a nonzero value makes SlotTurnEnd start another cascade.
    /// </summary>
    int LastCircleWin;

    public int[] MultiplierCoef;
    public int[] MultiplierCoefInFreeGame;

    int CurrentMultiplierCoef;

    public void SetDefaultValues(SlotControllerScript ASlotController)
    {
        SlotController = ASlotController;

        LastCircleWin = 0;
        CurrentMultiplierCoef = 0;

        CountReels = SlotController.GetCountReels();
        CountSymbolsInReel = SlotController.GetCountSymbolsInReel();

        PosYList = new float[CountReels, CountSymbolsInReel];
        for (int indexReel = 0; indexReel < CountReels; indexReel++)
        {
            for (int indexSymbol = 0; indexSymbol < CountSymbolsInReel; indexSymbol++)
            {
                PosYList[indexReel, indexSymbol] = 0f;
            }
        }
        MultiplierLinePanel.SetDefaultValues();
        // The panel was just reset to no highlight, so step 0 of the base-game coefficients is
        // animated in.
        SetStandardMultiplierLinePanel();
    }

    public void SetStandardMultiplierLinePanel()
    {
        MultiplierLinePanel.SetMultiplierScales(MultiplierCoef);
        MultiplierLinePanel.SetCurrentMultIndex(0);

        SetCurrentMultiplierCoef();
    }

    public void SetFreeGameMultiplierLinePanel()
    {
        MultiplierLinePanel.SetMultiplierScales(MultiplierCoefInFreeGame);
        MultiplierLinePanel.SetCurrentMultIndex(0);

        SetCurrentMultiplierCoef();
    }

    public void SpinStart()
    {
        LastCircleWin = 0;
        // Сброс мультипликатора
        CurrentMultiplierCoef = 0;
        SetCurrentMultiplierCoef();
    }

    public void OnSpinDone(int totalWon)
    {
        LastCircleWin = totalWon;
    }

    /// <summary>
    /// True means the turn is over; a nonzero win instead starts the cascade and returns false so
    /// the turn stays open while it runs.
    /// </summary>
    public bool SlotTurnEnd()
    {
        if (LastCircleWin != 0) {
            StartCoroutine(GonzoProcessAfterSlotTurnEnd());
            return false;
        }
        return true;

    }

    /// <summary>
    /// Order matters: positions are read before RemoveWinSymbols destroys objects, and symbols can
    /// only fall once removal has left null slots.
    /// </summary>
    IEnumerator GonzoProcessAfterSlotTurnEnd()
    {
        // Запоминаем позиции всех символов 
        FillPosYList();

        yield return new WaitForSeconds(0.5f);

        // Останавливаем старые выигрыши, так как идет уже новая раздача
        SlotController.SlotScript.refs.wins.pauseWins();
        SlotController.SlotScript.refs.lines.hideLines();

        // Назначаем новый X
        SetNextMultiplierCoef();
        SetCurrentMultiplierCoef();

        // Убираем выигрышные символы
        RemoveWinSymbols();

        // Сдвиг символов
        yield return StartCoroutine(MoveDownSymbols());

        yield return new WaitForSeconds(0.5f);
        
        // Пересчитать правильные выигрыши
        RecalcSlotWins();
    }

    /// <summary>
    /// Each cached winning symbol is nulled at its row plus the hidden-row offset, leaving a gap
    /// for MoveDownSymbols, and its parent object is destroyed.
    /// </summary>
    void RemoveWinSymbols()
    {
        int CountOffsetSymbolInReel = SlotController.GetCountOffsetSymbolInReel();
        foreach(CachWinSymbols item in SlotController.WinAnimController.FirstAnimCircleSetup.CachWinAnimationList)
        {
            // Убираем из списка
            SlotController.SlotScript.reels[item.ReelIndex].symbols[item.SymbolInReelIndex + CountOffsetSymbolInReel] = null;
            // И уничтожаем
            Destroy(item.Parent.gameObject);
        }
    }

    /// <summary>
    /// Each reel is scanned from the bottom row up; an empty slot takes the nearest symbol above
    /// it, or a new random one when none is left. Example with three visible rows and row 2
    /// removed: row 1 falls to 2, the now empty row 1 takes row 0, and row 0 gets a new symbol.
    /// Each fall tweens for 0.2 s, but the next starts after about 0.067 s, so falls overlap.
    /// </summary>
    IEnumerator MoveDownSymbols()
    {
        int offsetSymbolInReel = SlotController.GetCountOffsetSymbolInReel();

        for (int indexReel = 0; indexReel < CountReels; indexReel++)
        {
            // Template for new symbols is the hidden slot just above the top visible row, so the
            // offset must be at least 1.
            GameObject hideSymObject = SlotController.SlotScript.reels[indexReel].symbols[offsetSymbolInReel - 1];
            for (int indexSymbol = CountSymbolsInReel - 1; indexSymbol >= 0;indexSymbol--)
            {
                GameObject symObject = SlotController.SlotScript.reels[indexReel].symbols[indexSymbol + offsetSymbolInReel];

                if (symObject == null) { 
                    // Нужно произвести падение символа
                    GameObject prevSymObject = null;
                    int prevSymIndex = -1;

                    for(int index = indexSymbol - 1; index >= 0; index--)
                    {
                        if(SlotController.SlotScript.reels[indexReel].symbols[index + offsetSymbolInReel] != null)
                        {
                            prevSymObject = SlotController.SlotScript.reels[indexReel].symbols[index + offsetSymbolInReel];
                            prevSymIndex = index;
                            break;
                        }
                    }

                    bool isCreateNewSymbol = false;

                    if(prevSymObject == null)
                    {
                        prevSymObject = CreateRandSymbolPrefab(hideSymObject);
                        isCreateNewSymbol = true;
                    }

                    // Запускается анимация двигания старого символа вниз
                    float duration = 0.2f;
                    prevSymObject.transform.DOLocalMoveY(PosYList[indexReel, indexSymbol], duration);
                    BrickMoveDownSound.Play();
                    yield return new WaitForSeconds(duration / 3);

                    // Так как это не ссылка, а копия, то нужно перепеместить в правильную позицию
                    SlotController.SlotScript.reels[indexReel].symbols[indexSymbol + offsetSymbolInReel] = prevSymObject;
                    // Only a moved symbol leaves its old slot empty, and a later pass of this loop
                    // fills it.
                    if(!isCreateNewSymbol)
                        SlotController.SlotScript.reels[indexReel].symbols[prevSymIndex + offsetSymbolInReel] = null;
                }                
            }
        }
    }

    /// <summary>
    /// A further cascade happens only when OnSpinDone then records a nonzero win and SlotTurnEnd is
    /// called again.
    /// </summary>
    void RecalcSlotWins()
    {
        // Очищаем все 
        SlotController.PreReplaceSymbolClearPreSlotState();
        // Пересчитать правильные выигрыши.
        SlotController.RecalcSlotWins();
    }

    GameObject GetRandSymbolPrefab()
    {
        // The integer Random.Range excludes its upper bound, so each prefab is equally likely.
        int index = Random.Range(0, RandCreateSymbolPrefabs.Length);
        return RandCreateSymbolPrefabs[index];
    }

    GameObject CreateRandSymbolPrefab(GameObject TemplateSymbol)
    {
        GameObject SymbolPrefab = GetRandSymbolPrefab();

        if (SymbolPrefab != null)
        {
            // Создаем объект для передвижения
            SymbolIntance = Instantiate(SymbolPrefab);
            SymbolIntance.name += "!!!!";
            // Copying the template's parent and local transform starts the new symbol in the
            // hidden row, so it falls like an existing one.
            SymbolIntance.transform.SetParent(TemplateSymbol.transform.parent);
            SymbolIntance.transform.localPosition = TemplateSymbol.transform.localPosition;
            SymbolIntance.transform.localScale = TemplateSymbol.transform.localScale;
            SymbolIntance.transform.localRotation = TemplateSymbol.transform.localRotation;

            SlotSymbolExt lSlotSymbolExt = SymbolIntance.GetComponent<SlotSymbolExt>();
            // Win recalculation reads this index to identify the new symbol.
            lSlotSymbolExt.symbolIndex = SlotController.GetInternalSymbolIndex(SymbolPrefab);

            return SymbolIntance;
        }
        else
        {
            return null;
        }        
    }

    void FillPosYList()
    {
        int offsetSymbolInReel = SlotController.GetCountOffsetSymbolInReel();
        for (int indexReel = 0; indexReel < CountReels; indexReel++)
        {            
            for (int indexSymbol = 0; indexSymbol < CountSymbolsInReel; indexSymbol++)
            {
                GameObject symObject = SlotController.SlotScript.reels[indexReel].symbols[indexSymbol + offsetSymbolInReel];
                // Every visible slot must hold a symbol at this point.
                PosYList[indexReel, indexSymbol] = symObject.transform.localPosition.y;
            }
        }
    }

    void SetCurrentMultiplierCoef()
    {
        int lMultiplier = 1;
        if (SlotController.FreeGameController.IsRunningFreeGames)
        {
            lMultiplier = MultiplierCoefInFreeGame[CurrentMultiplierCoef];
        }
        else
        {
            lMultiplier = MultiplierCoef[CurrentMultiplierCoef];
        }
        SlotController.SetMultiplier(lMultiplier);
        MultiplierLinePanel.SetCurrentMultIndex(CurrentMultiplierCoef);
    }

    /// <summary>
    /// Advances one step per cascade and stops at the last entry. Example with MultiplierCoef {1,
    /// 2, 3, 5}: the first cascade gives x2, the third x5, and later ones stay at x5.
    /// </summary>
    void SetNextMultiplierCoef()
    {
        if (SlotController.FreeGameController.IsRunningFreeGames)
        {
            if (CurrentMultiplierCoef < MultiplierCoefInFreeGame.Length - 1 )
            {
                CurrentMultiplierCoef++;
            }
        }
        else
        {
            if (CurrentMultiplierCoef < MultiplierCoef.Length - 1)
            {
                CurrentMultiplierCoef++;
            }
        }
        SetCurrentMultiplierCoef();
    }
}
