using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// A symbol set: the symbol indexes it groups and what it pays; pays[n - 1] is the pay for n of them
/// (times the bet per line for a line, times the total bet for scatters). Counts past the table
/// take its last entry.
/// </summary>
[System.Serializable]
public class SetsWrapper
{
	public SetsType typeofSet;
	public int[] symbols = new int[0];
	public int[] pays = new int[0];

	public int PayFor(int count)
	{
		if (count < 1 || pays.Length == 0)
		{
			return 0;
		}
		return pays[System.Math.Min(count, pays.Length) - 1];
	}
}

public class SlotWinData
{
	public int lineNumber;
	public List<GameObject> symbols;
	public int paid;
	public SetsType setType;
	public int setIndex;
}

public class SlotScatterHitData
{
	public List<GameObject> symbols;
}

/// <summary>
/// Lines played and the bet per line, stepping over betSteps (which start at 1).
/// </summary>
public class SlotCredits
{
	public int[] betSteps = { 1, 2, 3, 5, 10, 20, 50, 100 };
	public int linesPlayed = 1;
	public int betPerLine = 1;
	public int betPerLineIndex = 0;
	private readonly Slot slot;

	public SlotCredits(Slot ASlot)
	{
		slot = ASlot;
	}

	public int totalBet()
	{
		return linesPlayed * betPerLine;
	}

	public void incLinesPlayed()
	{
		if (linesPlayed < slot.lines.Count)
		{
			linesPlayed++;
		}
	}

	public void decLinesPlayed()
	{
		if (linesPlayed > 1)
		{
			linesPlayed--;
		}
	}

	public void incBetPerLine()
	{
		SetBetIndex((betPerLineIndex + 1) % betSteps.Length);
	}

	public void decBetPerLine()
	{
		SetBetIndex((betPerLineIndex + betSteps.Length - 1) % betSteps.Length);
	}

	public void betMaxPerLine()
	{
		SetBetIndex(betSteps.Length - 1);
	}

	private void SetBetIndex(int index)
	{
		betPerLineIndex = index;
		betPerLine = betSteps[index];
	}
}

/// <summary>
/// The win display cycle: each win is displayed for showWinTime seconds (the display handler sets
/// it), pass after pass, until reset or paused.
/// </summary>
public class SlotWins
{
	public float showWinTime = 1f;
	private readonly Slot slot;
	private List<SlotWinData> wins = new List<SlotWinData>();
	private int nextWin;
	private int passes;
	private float timeLeft;
	private bool cycling;
	private bool paused;

	public SlotWins(Slot ASlot)
	{
		slot = ASlot;
	}

	public void pauseWins()
	{
		paused = true;
	}

	public void resumeWins()
	{
		paused = false;
	}

	public void reset()
	{
		cycling = false;
		paused = false;
		wins = new List<SlotWinData>();
		nextWin = 0;
		passes = 0;
	}

	internal void Begin(List<SlotWinData> AWins)
	{
		wins = AWins;
		nextWin = 0;
		passes = 0;
		cycling = true;
		if (!paused)
		{
			DisplayNext();
		}
	}

	internal void Tick(float deltaTime)
	{
		if (!cycling || paused)
		{
			return;
		}
		timeLeft -= deltaTime;
		if (timeLeft <= 0)
		{
			DisplayNext();
		}
	}

	private void DisplayNext()
	{
		if (nextWin >= wins.Count)
		{
			nextWin = 0;
			passes++;
			slot.RaiseWinDisplayedCycle(passes);
			if (!cycling || wins.Count == 0)
			{
				return;
			}
		}
		SlotWinData win = wins[nextWin];
		nextWin++;
		// The display handler sets showWinTime, so it is read after the event.
		slot.RaiseLineWinDisplayed(win, passes == 0);
		timeLeft = showWinTime;
	}
}

/// <summary>
/// The payline on display; -1 when none is.
/// </summary>
public class SlotLines
{
	public int displayedLine = -1;

	public void displayOneLine(int lineNumber)
	{
		displayedLine = lineNumber;
	}

	public void hideLines()
	{
		displayedLine = -1;
	}
}

/// <summary>
/// The pay rules: each played line pays the run, from the first reel, of its first non-wild symbol
/// with wilds standing in; the scatter set pays by the scatters anywhere on the visible rows.
/// </summary>
public class SlotCompute
{
	private readonly Slot slot;

	public SlotCompute(Slot ASlot)
	{
		slot = ASlot;
	}

	public List<SlotWinData> ComputeWins()
	{
		List<SlotWinData> wins = new List<SlotWinData>();
		for (int lineNumber = 0; lineNumber < slot.refs.credits.linesPlayed && lineNumber < slot.lines.Count; lineNumber++)
		{
			SlotWinData win = LineWin(lineNumber);
			if (win != null)
			{
				wins.Add(win);
			}
		}
		SlotWinData scatterWin = ScatterWin();
		if (scatterWin != null)
		{
			wins.Add(scatterWin);
		}
		return wins;
	}

	private SlotWinData LineWin(int lineNumber)
	{
		List<GameObject> symbols = new List<GameObject>();
		for (int reel = 0; reel < slot.reels.Count; reel++)
		{
			symbols.Add(slot.reels[reel].symbols[slot.reelIndent + slot.lines[lineNumber][reel]]);
		}
		// A line of wilds only pays as the wild's own set.
		int setIndex = slot.SetIndexOf(symbols[0]);
		foreach (GameObject symbol in symbols)
		{
			if (!IsWild(symbol))
			{
				setIndex = slot.SetIndexOf(symbol);
				break;
			}
		}
		if (setIndex < 0 || slot.symbolSets[setIndex].typeofSet != SetsType.normal)
		{
			return null;
		}
		int run = 0;
		while (run < symbols.Count && (IsWild(symbols[run]) || slot.SetIndexOf(symbols[run]) == setIndex))
		{
			run++;
		}
		int paid = slot.symbolSets[setIndex].PayFor(run) * slot.refs.credits.betPerLine;
		if (paid <= 0)
		{
			return null;
		}
		return new SlotWinData { lineNumber = lineNumber, symbols = symbols.GetRange(0, run), paid = paid, setType = SetsType.normal, setIndex = setIndex };
	}

	private SlotWinData ScatterWin()
	{
		int setIndex = slot.symbolSets.FindIndex(set => set.typeofSet == SetsType.scatter);
		if (setIndex < 0)
		{
			return null;
		}
		List<GameObject> scatters = new List<GameObject>();
		foreach (SlotReel reel in slot.reels)
		{
			for (int row = slot.reelIndent; row < slot.reelHeight - slot.reelIndent; row++)
			{
				if (slot.SetIndexOf(reel.symbols[row]) == setIndex)
				{
					scatters.Add(reel.symbols[row]);
				}
			}
		}
		int paid = slot.symbolSets[setIndex].PayFor(scatters.Count) * slot.refs.credits.totalBet();
		if (paid <= 0)
		{
			return null;
		}
		return new SlotWinData { lineNumber = -1, symbols = scatters, paid = paid, setType = SetsType.scatter, setIndex = setIndex };
	}

	private static bool IsWild(GameObject symbol)
	{
		return symbol.GetComponent<SlotSymbol>().isWild;
	}
}
