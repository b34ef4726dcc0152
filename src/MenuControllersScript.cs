/*
 * Main menu: shows the credit and diamond balances through change events, sets the target scene
 * and switches to the loading scene, opens the shop and quits the application.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class MenuControllersScript : MonoBehaviour
{
    public InitialControllerScript InitialController;

    public AnimationScore CreditText;
    public AnimationScore DiamondsText;

    private bool EventEnabled;

    /// <summary>
    /// EventEnabled keeps the handlers subscribed only once; adding zero credits and diamonds
    /// leaves the balances unchanged.
    /// </summary>
    void OnEnable()
    {
        if (!EventEnabled)
        {
            InitialController.CreditsController.OnCreditsChange += OnCreditsChange;
            InitialController.CreditsController.OnDiamondsChange += OnDiamondsChange;
            InitialController.CreditsController.AddCredits(0, true, false);
            InitialController.CreditsController.AddDiamonds(0, true, false);
            EventEnabled = true;
        }
    }

    void OnDisable()
    {
        if (EventEnabled)
        {
            InitialController.CreditsController.OnCreditsChange -= OnCreditsChange;
            InitialController.CreditsController.OnDiamondsChange -= OnDiamondsChange;
            EventEnabled = false;
        }
    }

    public void RunSlotButtonPressed()
    {
        // The loading scene reads this name to know which scene to load next.
        SingletonController.Instance.LoadingSceneName = "SlotGameScene";
        SceneManager.LoadScene("LoadingScene"); 
    }

    public void OpenShopButtonPressed()
    {
        SingletonController.Instance.ButtonOpenShopPressed(1, InitialController.ShopPrefab, InitialController.RootShop, InitialController);
    }

    public void OpenShopDiamondsButtonPressed()
    {
        // Differs from OpenShopButtonPressed only in the first argument, 4 instead of 1.
        SingletonController.Instance.ButtonOpenShopPressed(4, InitialController.ShopPrefab, InitialController.RootShop, InitialController);
    }

    public void OnCreditsChange()
    {
        CreditText.SetScore(InitialController.CreditsController.GetCredits(), true);
    }

    public void OnDiamondsChange()
    {
        DiamondsText.SetScore(InitialController.CreditsController.GetDiamonds(), true);
    }

    public void ApplicationExit()
    {
        Application.Quit();
    }
}
