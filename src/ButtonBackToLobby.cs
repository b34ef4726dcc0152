/*
 * On each left mouse press, casts a ray from the main camera up to 100 units and calls
 * LobbyButtonPressed when it hits a collider named LobbyButton, appending each step to DebugText.
 */
using UnityEngine;
using UnityEngine.UI;

public class ButtonBackToLobby : MonoBehaviour {

    public PanelControllerScript PanelController;
    public Text DebugText;

    void Update()
    {


        if (Input.GetMouseButtonDown(0))
        {
            loggg("mouse down");
            Ray ray;
            RaycastHit hit;
            ray = Camera.main.ScreenPointToRay(Input.mousePosition);
            if (Physics.Raycast(ray, out hit, 100))
            {
                loggg("raycast ok");
                if (hit.collider.name == "LobbyButton")
                {
                    loggg("name ok");
                    PanelController.LobbyButtonPressed();
                }

            }


        }

    }

    void loggg(string s)
    {
        DebugText.text = DebugText.text + "\n" + s;
    }

}
