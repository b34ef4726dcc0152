using UnityEngine;

/// <summary>
/// A single threshold: at WinByMinQtyScatter or more scatters, every hit gives the same number of
/// games and the same multiplier.
/// </summary>
public class FreeGameSettingSingleScript : FreeGameSettingBaseScript {

	/// <summary>
	/// Минимальное количество появлений Scatters для тригера старта бонусной игры
	/// </summary>
	public int WinByMinQtyScatter = 3;

	/// <summary>
	/// Количество бесплатных игр
	/// </summary>
	public int WinQtyFreeGames = 15;
	
    /// <summary>
	/// Множитель, когда скатер выпал в необходимом количесвте
	/// </summary>
	public int WinMultiplier = 1;

    /// <summary>
	/// Множитель, когда скатер НЕ выпал в необходимом количесвте
	/// </summary>
	public int DefaultMultiplier = 1;


    /// <summary>
	/// Если выпал скаттер, то нужно запустить свободную игру
	/// </summary>
	public override bool IsFreeGameNeedRun(int QtyScatters)
	{
		// If WinQtyFreeGames is set to 0, free games never trigger, even at the threshold.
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
		if (QtyScatters >= WinByMinQtyScatter)
        {
	      return WinQtyFreeGames;
        } else
	      return 0;
    }

	/// <summary>
    /// Установить количество бесплатных игр при выпадении Скаттера
    /// </summary>
	public override void SetWinQtyFreeGames(int Value){
		WinQtyFreeGames = Value;
	}

	/// <summary>
    /// Получить множитель при выпадении Скаттера
    /// </summary>
	public override int GetWinMultiplier(int QtyScatters){
		if (QtyScatters >= WinByMinQtyScatter)
        {
	      return WinMultiplier;
        } else
	      return DefaultMultiplier;
	}

	/// <summary>
    /// установить множитель при выпадении Скаттера
    /// </summary>
	public override void SetWinMultiplier(int Value){
		WinMultiplier = Value;
	}

}
