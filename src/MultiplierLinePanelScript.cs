/*
 * Shows the multiplier coefficients as "X" labels and highlights one at a time, shrinking the old
 * highlight before popping in the new one.
 */
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class MultiplierLinePanelScript : MonoBehaviour
{   
    public Text[] MultiplierTexts;

    public Color DefaultTextColor;
    public Color SelectTextColor;

    /// <summary>
    /// -1 means no entry is highlighted, so the first SetCurrentMultIndex animates even index 0.
    /// </summary>
    int CurrentActiveMulIndex = -1;

    public void SetDefaultValues()
    {
        CurrentActiveMulIndex = -1;
    }

    public void SetMultiplierScales(int[] MultiplierCoefList)
    {
        // MultiplierTexts must be at least as long as the list; extra texts keep their earlier
        // labels.
        for (int i = 0; i < MultiplierCoefList.Length; i++)
        {
            MultiplierTexts[i].text = "X" + MultiplierCoefList[i].ToString();
        }
    }

    /// <summary>
    /// Selecting the already highlighted index starts no animation.
    /// </summary>
    public void SetCurrentMultIndex (int Index)
    {
        if(CurrentActiveMulIndex != Index)
        {
            StartCoroutine(SetCurrentMultIndexCoroutine(Index));
        } 
    }

    IEnumerator SetCurrentMultIndexCoroutine(int Index)
    {
        // The new entry is shown only after the old one fades, 0.5 s, which covers its 0.25 s
        // shrink and 0.2 s pop. The index is taken at once, so a newer selection meanwhile is the
        // one shown.
        int PrevActiveMulIndex = CurrentActiveMulIndex;
        CurrentActiveMulIndex = Index;
        if (PrevActiveMulIndex != -1)
        {
            // Скрываем прошлый 
            StartCoroutine(AnimationHideMultiplier(PrevActiveMulIndex)); 
            // Ждем пока фейдится уровень
            yield return new WaitForSeconds(0.5f);
        }

        // Показываем новый
        if (CurrentActiveMulIndex == Index)
            StartCoroutine(AnimationShowMultiplier(Index, true));
    }

    /// <summary>
    /// Shrinks to zero over 0.25 s, then shows the entry again in the unselected style.
    /// </summary>
    IEnumerator AnimationHideMultiplier(int Index)
    {
        float lDurationAnimCircleMultiplier = 0.25f;
        MultiplierTexts[Index].gameObject.transform.DOScale(0f, lDurationAnimCircleMultiplier);
        yield return new WaitForSeconds(lDurationAnimCircleMultiplier); 
        StartCoroutine(AnimationShowMultiplier(Index, false));
    }

    /// <summary>
    /// Selected entries use font size 55 and SelectTextColor, others 50 and DefaultTextColor; both
    /// pop to 1.2 and back to 1 over 0.1 s each.
    /// </summary>
    IEnumerator AnimationShowMultiplier(int Index, bool IsSelected)
    {
        if (IsSelected)
        {
            MultiplierTexts[Index].fontSize = 55;
            MultiplierTexts[Index].color = SelectTextColor;
        }
        else
        {
            MultiplierTexts[Index].fontSize = 50;
            MultiplierTexts[Index].color = DefaultTextColor;
        }

        float lDurationAnimCircleMultiplier = 0.1f;
        MultiplierTexts[Index].gameObject.transform.DOScale(1.2f , lDurationAnimCircleMultiplier);
        yield return new WaitForSeconds(lDurationAnimCircleMultiplier);
        MultiplierTexts[Index].gameObject.transform.DOScale(1f, lDurationAnimCircleMultiplier);
    }
}
