using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// Free-game variant where the player picks one of three symbols. On each free spin, the other two
/// are turned into the chosen one, and then any reel that shows a wild is filled with wilds.
/// </summary>
public class FreeGameControllerExtScript : FreeGameControllerScript
{
    public GameObject Selected_Prefab;
    public List<GameObject> ReplacedPrefabList;
    bool NeedReplaceSymbolsByCycle;

    public GameObject SymbolSel1_Prefab;
    public GameObject SymbolSel2_Prefab;
    public GameObject SymbolSel3_Prefab;


	/// <summary>
    /// Этот метод вызывается при входе в свободную игру и предназначен для переинициализации переменных.
    /// Важно помнить, что Save/Load механизма не присутствует
    /// </summary>
    public override void SetDefaultValues()
    {
        // Base runs first because it resets IsRunningFreeGames, which SpinPreStart reads.
        base.SetDefaultValues();

        Selected_Prefab = null;
        NeedReplaceSymbolsByCycle = false;
        ReplacedPrefabList = new List<GameObject>();
    }

    /// <summary>
    /// Этот метод вызывается в момент когда игрок нажимает на кнопку начать Spin
    /// </summary>
    public override void SpinPreStart()
    {
        // Base runs first, so on the last free spin the count has already dropped but
        // IsRunningFreeGames is still true, and that spin is still marked for replacement.
        base.SpinPreStart();
        if (IsRunningFreeGames == true)
            NeedReplaceSymbolsByCycle = true;
    }

    /// <summary>
    /// Метод вызывается после того как закончилась прокрутка игрового поля.
    /// </summary>
    IEnumerator ReplaceSymbolsInReels(float DelayBeforeReplaceSymbols)
    {
        // Without a choice the selection pass is skipped, but the wild expansion below still runs.
        if (Selected_Prefab != null && ReplacedPrefabList.Count > 0)
        {
            SlotSymbolExt mainSymbol = Selected_Prefab.GetComponent<SlotSymbolExt>();

            // проходимся по каждому реелу
            for (int reelIndex = 0; reelIndex < SlotController.GetCountReels(); reelIndex++)
            {
                // проходимся по видимым символам реела (не включая верхний и нижний)
                for (int symbIndex = 0; symbIndex < SlotController.GetCountSymbolsInReel(); symbIndex++)
                {
                    // получаем текукщий символ реела
                    SlotSymbolExt currentSlotSymbol = SlotController.SlotScript.reels[reelIndex].symbols[symbIndex + SlotController.GetCountOffsetSymbolInReel()].GetComponent<SlotSymbolExt>();


                    // проходимся по списку для проверки, есть ли такой символ для замены
                    foreach (GameObject replaceObject in ReplacedPrefabList)
                    {
                        if (currentSlotSymbol.ExtSymbolIndex == replaceObject.GetComponent<SlotSymbolExt>().ExtSymbolIndex)
                        {
                            // если символ есть в списке для замены, то заменяем его
                            currentSlotSymbol.ReplaceThisSymbol(mainSymbol, SlotController.GetInternalSymbolIndex(Selected_Prefab), true, false, false);
                            // Waits after each replaced symbol, so the total time grows with the
                            // number of matches (0.25 s each from ReplacingSymbols).
                            yield return new WaitForSeconds(DelayBeforeReplaceSymbols);
                        }
                    }
                }
            }
        }
        // Перебираем все таки реелы и если встретился WildSymbol
		// то заменяем все символы в этом репле на символ WildSymbol
        for (int reelIndex = 0; reelIndex < SlotController.GetCountReels(); reelIndex++)
        {
            // Only visible rows are scanned, offset past the hidden top symbols. Replacements from
            // the first pass are already in place here.
            for (int symbIndex = 0; symbIndex < SlotController.GetCountSymbolsInReel(); symbIndex++)
            {
                SlotSymbolExt currentSlotSymbol = SlotController.SlotScript.reels[reelIndex].symbols[symbIndex + SlotController.GetCountOffsetSymbolInReel()].GetComponent<SlotSymbolExt>();
                if (currentSlotSymbol.IsWildSymbol == true)
                {
                    // Проходимся еще раз по всем символам этого реела и заменяем все символы на символ WildSymbol
                    for (int symbIndex1 = 0; symbIndex1 < SlotController.GetCountSymbolsInReel(); symbIndex1++)
                    {
                        SlotSymbolExt currentSlotSymbol1 = SlotController.SlotScript.reels[reelIndex].symbols[symbIndex1 + SlotController.GetCountOffsetSymbolInReel()].GetComponent<SlotSymbolExt>();
                        // Wilds are left alone, so a reel with two wilds does not replace one with
                        // the other.
                        if (currentSlotSymbol1.IsWildSymbol == false)
                            currentSlotSymbol1.ReplaceThisSymbol(currentSlotSymbol, currentSlotSymbol.symbolIndex, false, true, false);
                    }
                }
            }
        }
        // Must always be reached to hand control back to the slot controller. Both passes lead
        // here.
        SlotController.ReplaceSymbolCompleted();
    }

    public override bool ReplacingSymbols() {
        bool Result = false;
        // The flag is cleared before the coroutine starts, so the replacement runs at most once
        // per spin.
        if (IsRunningFreeGames == true && NeedReplaceSymbolsByCycle == true && Selected_Prefab != null && ReplacedPrefabList.Count > 0)
        {
            NeedReplaceSymbolsByCycle = false;
            SlotController.PreReplaceSymbolClearPreSlotState();
            StartCoroutine(ReplaceSymbolsInReels(0.25f));
            Result = true;
        }
        return Result;
    }

    /// <summary>
    /// Metod по нажатию первой кнопки (первый вазуальный эффект замены)
    /// </summary>
    public void Button1Pressed()
    {
        // Clearing first keeps the list to exactly the two symbols not chosen.
        ReplacedPrefabList.Clear();
        Selected_Prefab = SymbolSel1_Prefab;
        ReplacedPrefabList.Add(SymbolSel2_Prefab);
        ReplacedPrefabList.Add(SymbolSel3_Prefab);

        // скрываем панель начала бонусной игры и запускаем бесплатные игры
        HideStartFreeGameByParam(10, 1);
    }

    /// <summary>
    /// Metod по нажатию второй кнопки(второй вариант замены)
    /// </summary>
    public void Button2Pressed()
    {
        ReplacedPrefabList.Clear();
        Selected_Prefab = SymbolSel2_Prefab;
        ReplacedPrefabList.Add(SymbolSel1_Prefab);
        ReplacedPrefabList.Add(SymbolSel3_Prefab);

        // скрываем панель начала бонусной игры и запускаем бесплатные игры
        HideStartFreeGameByParam(7, 4);
    }

    /// <summary>
    /// Metod по нажатию теторой кнопки(третий вариант замены)
    /// </summary>
    public void Button3Pressed()
    {
        ReplacedPrefabList.Clear();
        Selected_Prefab = SymbolSel3_Prefab;
        ReplacedPrefabList.Add(SymbolSel1_Prefab);
        ReplacedPrefabList.Add(SymbolSel2_Prefab);

        // скрываем панель начала бонусной игры и запускаем бесплатные игры
        HideStartFreeGameByParam(14, 2);
    }
}
