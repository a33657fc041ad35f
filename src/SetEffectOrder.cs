/*
 * Lifts all child renderers one sorting order above an assigned canvas; SetCanvas re-enables the
 * component so that the next LateUpdate applies the order once and then disables it again.
 */
using SydaTia.Game;
using Ixberex;
using UnityEngine;

public class SetEffectOrder : MonoBehaviour
{
    [SerializeField] Canvas parentCanvas;

    public void SetCanvas(Canvas canvas)
    { 
        parentCanvas = canvas;
        enabled = true;
    }


    public void SetOrder()
    {
        if (parentCanvas == null)
        {
            Log.w("=====canvas is null!!!=====");
            return;
        }
        Renderer[] childRenders = GetComponentsInChildren<Renderer>();
        foreach (var renderer in childRenders)
        {
            // Example: a canvas at sorting order 5 gives every child renderer order 6.
            renderer.sortingOrder = parentCanvas.sortingOrder + 1;
        }

    }

    private void LateUpdate()
    {
        SetOrder();
        enabled = false;

    }
}
