using UnityEngine;

/// <summary>
/// Scatter count n maps to element n-1. Counts past the end reuse the last element, e.g. 7 scatters
/// gives element 4 = 15 games. Zero scatters gives 0 games and x1.
/// </summary>
public class FreeGameSettingListScript : FreeGameSettingBaseScript {

	/// <summary>
	/// Количество бесплатных игр при конкретном выпадении Скаттера (элемент списка соответствует количеству выпадений + 1)
	/// </summary>
	public int[] WinQtyFreeGames=new int[]{0,0,15,15,15};

	/// <summary>
	/// Множитель при конкретном выпадении Скаттера (элемент списка соответствует количеству выпадений + 1)
	/// </summary>
	public int[] WinMultiplier=new int[]{1,1,1,1,1};

	/// <summary>
	/// Если выпал скаттер, то нужно запустить свободную игру
	/// </summary>
	public override bool IsFreeGameNeedRun(int QtyScatters)
	{
		// Free games start only when the table gives a non-zero count. With the defaults that
		// needs 3 or more scatters.
		if (GetWinQtyFreeGames (QtyScatters) != 0)
			return true;
		else
			return false;
	}

	/// <summary>
    /// Получить количество бесплатных игр при выпадении Скаттера
    /// </summary>
	public override int GetWinQtyFreeGames(int QtyScatters)
    {
		if (QtyScatters != 0) 
        {
	        // A negative scatter count would give a negative index and throw.
	        int Index = QtyScatters - 1;
	        if (Index >= WinQtyFreeGames.Length)
		        Index = WinQtyFreeGames.Length - 1;

	        return WinQtyFreeGames [Index];
        } else
	        return 0;	
    }

	/// <summary>
    /// Получить множитель при выпадении Скаттера
    /// </summary>
	public override int GetWinMultiplier(int QtyScatters)
    {
		if (QtyScatters != 0) 
        {
	        int Index = QtyScatters - 1;

	        if (Index >= WinMultiplier.Length)
		        Index = WinMultiplier.Length - 1;
	        
            return WinMultiplier [Index];
        } else
	        return 1;	
    }

}
