/*
 * Holds a Text reference so code can set a label on an instantiated prefab.
 */
using UnityEngine;
using UnityEngine.UI;

public class LinkObjectScript : MonoBehaviour
{
   public Text LinkUIText;
}
