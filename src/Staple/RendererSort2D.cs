/*
 * Copies the sorting layer name and order fields onto this object's Renderer once at Start, in
 * edit mode too.
 */
using UnityEngine;

namespace Staple
{
    [ExecuteInEditMode]
    public class RendererSort2D : MonoBehaviour
    {
        public int SortingOrder;
        public string SortingLayerName = "Default";

        private void Start()
        {
            Renderer renderer = GetComponent<Renderer>();
            renderer.sortingLayerName = SortingLayerName;
            renderer.sortingOrder = SortingOrder;
        }
    }
}
