/*
 * Relays two animation events received on this object to the assigned FreeGameControllerScript,
 * whose ShowStartGameCompleted may schedule the start panel to auto-close; Start only logs a
 * missing controller.
 */
using UnityEngine;
using UnityEngine.UI;



public class FreeGamesAnimDelegateScript : MonoBehaviour 
{
    public FreeGameControllerScript FreeGameController;

    void Start()
    {
        if (FreeGameController == null)
            Debug.LogError("FreeGamesAnimDelegateScript.FreeGameController=NULL");
    }

    #region For animations
    public void ShowStartGameCompleted()
    {
        FreeGameController.ShowStartGameCompleted();
    }
    public void HideStartGameCompleted()
    {
        FreeGameController.HideStartGameCompleted();
    }
    #endregion
}
