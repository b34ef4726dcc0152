// Stand-in for TextMeshPro (not served by any registry): a text that holds its value.
using UnityEngine;

namespace TMPro
{
    public class TextMeshPro : MonoBehaviour
    {
        public string text = string.Empty;
        public int sortingOrder;
    }
}
