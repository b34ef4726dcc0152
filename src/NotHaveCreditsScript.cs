/*
 * Forwards Open to the assigned popup panel for dialog creators.
 */
using Ricimi;
using UnityEngine;

public class NotHaveCreditsScript : MonoBehaviour
{
    // Панель диалогового окна
    public Popup PanelObject;

    public void Open()
    {        
        PanelObject.Open();
    }
}
