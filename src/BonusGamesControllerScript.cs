/*
 * Spawns the bonus game from a prefab under a UI root and starts it. InitController must run
 * first, because ShowBonusGame reads the credits controller from the stored initial controller.
 */
using UnityEngine;
using DG.Tweening;

public class BonusGamesControllerScript : MonoBehaviour
{
	private InitialControllerScript InitialController;
	public Transform RootBonusGame;
	public GameObject BonusGamePrefab;
	private GameObject BonusGameInstance;

	public void InitController(InitialControllerScript AInitialController)
	{
		InitialController = AInitialController;
	}

	public void ShowBonusGame()
	{
		BonusGameInstance = Instantiate(BonusGamePrefab);
		BonusGameInstance.transform.SetParent(RootBonusGame);
		// SetParent keeps the world transform by default, so scale and position are reset to sit
		// exactly on the root.
		BonusGameInstance.transform.localScale = new Vector3(1,1,1);
		BonusGameInstance.transform.localPosition = new Vector3(0,0,0);		
		BonusGameInstance.GetComponent<FiveFortuneRellBonusScript>().StartBonusGame(InitialController.CreditsController);

		RectTransform rect = BonusGameInstance.GetComponent<RectTransform>();
		// Zero offsets make the rect match its anchors, so it fills the root when the anchors
		// stretch.
		rect.offsetMin = new Vector2(0, 0);
    	rect.offsetMax = new Vector2(0, 0);
	}
}
