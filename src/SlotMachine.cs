/// <summary>
/// Holds a spin's raw and adjusted winnings, plus the slot state and win-playback state enums.
/// </summary>
public struct SlotWinSpin
{
	public int totalWon;
	public int totalWonAdjusted;
}

public enum SlotState { ready, spinning, snapping, playingwins, dirty }

internal enum PlayingWinsState { starting, playing, between, suspended }
