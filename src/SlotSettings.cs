/*
 * Shared sorting layer name and sprite sorting orders for reel visuals. Higher orders draw on top,
 * so win symbols at 30 cover win lines at 27 and normal symbols at 20, and big-win pieces sit
 * above all of these except the credits text at 55.
 */
using UnityEngine;

public class SlotSettings : MonoBehaviour
{

	public static string LAYER_REELS = "Reels";

	public static int ORDER_SYMBOL_DEFAULT = 20;

	public static int ORDER_SYMBOL_SEC_DEFAULT = 22;

	public static int ORDER_GRAYFRAME = 25;

	public static int ORDER_WINLINE = 27;

	public static int ORDER_BACKFRAME = 29;

	public static int ORDER_WINSYMBOL_DEFAULT = 30;

	public static int ORDER_WINSYMBOL_SEC_DEFAULT = 32;

	public static int ORDER_WINGROWUPSYMBOL_DEFAULT = 34;

	public static int ORDER_WINGROWUPSYMBOL_SEC_DEFAULT = 35;

	public static int ORDER_WINFRAME = 40;

	public static int ORDER_BIGWINBACKFRAME = 49;

	public static int ORDER_BIGWINSYMBOL_DEFAULT = 50;

	public static int ORDER_BIGWINSYMBOL_SEC_DEFAULT = 52;

	public static int ORDER_BIGWINWINFRAME = 53;

	public static int ORDER_WINCREDITSTEXT = 55;
}
