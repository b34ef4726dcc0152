/*
 * Groups the slot machine's credits, wins, compute and lines components in one value type.
 */
using UnityEngine;

public struct SlotComponents
{
	public SlotCredits credits;
	public SlotWins wins;
	public SlotCompute compute;
	public SlotLines lines;
}
