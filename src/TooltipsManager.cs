/*
 * Tracks tooltips shown over buildings; Init must run first, since it stores the camera, loads the
 * prefab and creates the list. CreateTooltip parents each new tooltip to its building and
 * registers it. SetScale pushes the shared scale to every registered tooltip, and DestroyTooltip
 * unregisters one.
 */
using Behaviours;
using GameGUI.Tooltips;
using Utils.Unity;
using System.Collections.Generic;
using UnityEngine;

public class TooltipsManager : CachedBehaviour
{
    private UnityEngine.Camera tooltipsCamera;
    private Transform tooltipsCameraTransform;
    private GameObject tooltipPref;
    private List<TooltipsController> tooltips;
    private float currentFactor = 1f;

    public void Init(UnityEngine.Camera camera)
    {
        tooltipsCamera = camera;
        tooltipsCameraTransform = tooltipsCamera.transform;

        tooltipPref = Locator.Resources.GetSync<GameObject>("GUI/Tooltips/Tooltips");
        tooltips = new List<TooltipsController>();
    }

    public void SetScale(float scaleFactor)
    {
        // The factor stays in 0..1, so 1.5 becomes 1; an unchanged value skips the loop.
        scaleFactor = Mathf.Clamp01(scaleFactor);
        if (currentFactor != scaleFactor)
        {
            currentFactor = scaleFactor;
            foreach (TooltipsController tip in tooltips)
            {
                tip.SetScale(currentFactor);
            }
        }
    }

    public TooltipsController CreateTooltip(BuildingBehaviour target)
    {
        var newTip = GameObjectUtils.InstantiateObject(tooltipPref, Vector3.zero, Vector3.zero, Quaternion.identity, target.CachedTransform).GetComponent<TooltipsController>();
        newTip.Init(target);
        // Facing the camera's forward direction keeps the tooltip aligned with the view.
        newTip.CachedTransform.forward = tooltipsCameraTransform.forward;
        // Applying the current factor matches the new tooltip to ones created before the last
        // SetScale.
        newTip.SetScale(currentFactor);
        tooltips.Add(newTip);
        
        return newTip;
    }
    public void DestroyTooltip(TooltipsController tooltip)
    {
        tooltip.Uninit();
        // Once removed, later SetScale calls no longer reach this tooltip.
        tooltips.Remove(tooltip);
    }
}
