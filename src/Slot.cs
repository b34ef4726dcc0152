using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The slot machine: reels of symbols that a spin refills and lands one after another, the wins of
/// the played lines and of the scatters, and the cycle that displays each win in turn.
/// </summary>
public class Slot : MonoBehaviour
{
	public static event Action<int, int> OnSpinDone;
	public static event Action OnSpinDoneNoWins;
	public static event Action<SlotWinData> OnLineWinComputed;
	public static event Action<SlotWinData, bool> OnLineWinDisplayed;
	public static event Action<SlotScatterHitData> OnScatterSymbolHit;
	public static event Action<GameObject, int> OnScatterSymbolLanded;
	public static event Action<int> OnWinDisplayedCycle;
	public static event Action<int> OnReelLand;

	public int numberOfReels = 5;

	/// <summary>
	/// Rows a reel holds, the hidden ones included; reelIndent hidden rows sit at each end.
	/// </summary>
	public int reelHeight = 5;
	public int reelIndent = 1;
	public float symbolSpacing = 1f;
	public float firstReelLandTime = 0.5f;
	public float reelLandInterval = 0.25f;

	public List<GameObject> symbolPrefabs = new List<GameObject>();

	/// <summary>
	/// The prefabs the reels draw from, each repeated as often as it should come up; when empty,
	/// every prefab is equally likely.
	/// </summary>
	public List<GameObject> reelSymbols = new List<GameObject>();
	public List<SetsWrapper> symbolSets = new List<SetsWrapper>();

	/// <summary>
	/// Each payline gives the visible row it takes on each reel.
	/// </summary>
	public List<int[]> lines = new List<int[]>();
	public List<SlotReel> reels = new List<SlotReel>();
	public SlotComponents refs;
	public SlotState state = SlotState.ready;

	private int landedReels;
	private int scattersLanded;

	public Slot()
	{
		refs.credits = new SlotCredits(this);
		refs.wins = new SlotWins(this);
		refs.lines = new SlotLines();
		refs.compute = new SlotCompute(this);
	}

	private void Awake()
	{
		foreach (SlotReel reel in reels)
		{
			FillReel(reel);
		}
	}

	private void Update()
	{
		refs.wins.Tick(Time.deltaTime);
	}

	/// <summary>
	/// spin(true) ends the win display, refills every reel and lands them one by one; spin(false)
	/// while reels turn lands the rest at once.
	/// </summary>
	public void spin(bool start)
	{
		if (start)
		{
			if (state == SlotState.spinning || state == SlotState.snapping)
			{
				return;
			}
			refs.wins.reset();
			refs.lines.hideLines();
			foreach (SlotReel reel in reels)
			{
				FillReel(reel);
			}
			landedReels = 0;
			scattersLanded = 0;
			state = SlotState.spinning;
			StartCoroutine(LandReels());
		}
		else if (state == SlotState.spinning)
		{
			state = SlotState.snapping;
			while (landedReels < reels.Count)
			{
				LandNextReel();
			}
			calculateWins();
		}
	}

	private IEnumerator LandReels()
	{
		yield return new WaitForSeconds(firstReelLandTime);
		while (state == SlotState.spinning && landedReels < reels.Count)
		{
			LandNextReel();
			if (landedReels < reels.Count)
			{
				yield return new WaitForSeconds(reelLandInterval);
			}
		}
		if (state == SlotState.spinning)
		{
			calculateWins();
		}
	}

	private void LandNextReel()
	{
		SlotReel reel = reels[landedReels];
		landedReels++;
		if (OnReelLand != null)
		{
			OnReelLand(landedReels);
		}
		for (int row = reelIndent; row < reelHeight - reelIndent; row++)
		{
			if (IsScatter(reel.symbols[row]))
			{
				scattersLanded++;
				if (OnScatterSymbolLanded != null)
				{
					OnScatterSymbolLanded(reel.symbols[row], scattersLanded);
				}
			}
		}
	}

	/// <summary>
	/// Whatever the scripts left in the reel is destroyed; each row gets a copy of a random prefab,
	/// drawn from reelSymbols.
	/// </summary>
	private void FillReel(SlotReel reel)
	{
		if (reel.symbols != null)
		{
			foreach (GameObject old in reel.symbols)
			{
				if (old != null)
				{
					Destroy(old);
				}
			}
		}
		reel.symbols = new GameObject[reelHeight];
		List<GameObject> strip = reelSymbols.Count > 0 ? reelSymbols : symbolPrefabs;
		for (int row = 0; row < reelHeight; row++)
		{
			int index = symbolPrefabs.IndexOf(strip[UnityEngine.Random.Range(0, strip.Count)]);
			GameObject symbol = Instantiate(symbolPrefabs[index]);
			symbol.transform.SetParent(reel.transform, false);
			symbol.transform.localPosition = new Vector3(0, ((reelHeight - 1) / 2f - row) * symbolSpacing, 0);
			symbol.GetComponent<SlotSymbol>().symbolIndex = index;
			reel.symbols[row] = symbol;
		}
	}

	/// <summary>
	/// Computes the wins of the grid as it stands, raises them, then starts the display cycle.
	/// </summary>
	public void calculateWins()
	{
		List<SlotWinData> wins = refs.compute.ComputeWins();
		int totalWon = 0;
		foreach (SlotWinData win in wins)
		{
			totalWon += win.paid;
			if (win.setType == SetsType.scatter && OnScatterSymbolHit != null)
			{
				OnScatterSymbolHit(new SlotScatterHitData { symbols = win.symbols });
			}
			if (OnLineWinComputed != null)
			{
				OnLineWinComputed(win);
			}
		}
		state = wins.Count == 0 ? SlotState.ready : SlotState.playingwins;
		if (OnSpinDone != null)
		{
			OnSpinDone(totalWon, wins.Count);
		}
		if (wins.Count == 0)
		{
			if (OnSpinDoneNoWins != null)
			{
				OnSpinDoneNoWins();
			}
		}
		else
		{
			refs.wins.Begin(wins);
		}
	}

	public int SetIndexOf(GameObject symbol)
	{
		int symbolIndex = symbol.GetComponent<SlotSymbol>().symbolIndex;
		for (int i = 0; i < symbolSets.Count; i++)
		{
			if (Array.IndexOf(symbolSets[i].symbols, symbolIndex) >= 0)
			{
				return i;
			}
		}
		return -1;
	}

	public bool IsScatter(GameObject symbol)
	{
		int set = SetIndexOf(symbol);
		return set >= 0 && symbolSets[set].typeofSet == SetsType.scatter;
	}

	internal void RaiseLineWinDisplayed(SlotWinData win, bool isFirstLoop)
	{
		if (OnLineWinDisplayed != null)
		{
			OnLineWinDisplayed(win, isFirstLoop);
		}
	}

	internal void RaiseWinDisplayedCycle(int passes)
	{
		if (OnWinDisplayedCycle != null)
		{
			OnWinDisplayedCycle(passes);
		}
	}
}

/// <summary>
/// One reel: its symbols from top to bottom, reelHeight of them, under the reel's transform.
/// </summary>
public class SlotReel : MonoBehaviour
{
	public GameObject[] symbols;
}

public class SlotSymbol : MonoBehaviour
{
	/// <summary>
	/// Index of the prefab in Slot.symbolPrefabs that this symbol pays as.
	/// </summary>
	public int symbolIndex;

	public bool isWild;
}
