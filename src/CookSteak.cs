/*
 * Routes steak-theme calls to the scene's drop zones, the plated-dish display, the tongs and the
 * gas control, casting array slots to their concrete types. Slot 1 of objDrop is used as the pan
 * and must hold a DropSteak2Event for the smoke, gauge and pickup calls.
 */
using UnityEngine;

public class CookSteak : ThemaMgr
{
    [SerializeField] DropEvent[] objDrop;
    [SerializeField] Dish_Steak dish_steak;
    const int MAX_THROW_OBJECT_COUNT = 7;

    public void ShowSilhouette(Cook_Steak obj)
    {
        // An enum value of 7 maps to slot 0, 8 to slot 1, and so on.
        objDrop[(int)obj - MAX_THROW_OBJECT_COUNT].OnHint();
    }

    public void PanHideEffect()
    {
        objDrop[1].HideEffect();
    }

    public void DrawSteak(int state)
    {
        dish_steak.DrawSteak(state);
    }

    public void SetDecoration()
    {
        dish_steak.SetDecoration();
    }

    public void OnGetControl()
    {
        ((GasEvent)objTEvent[(int)Cook_Steak.Gasrange]).SetDrag(true);
    }

    public void OnGetControl_Tongs()
    {
        ((StickEvent)objTEvent[(int)Cook_Steak.Tongs]).OnGetControl();
    }

    public void ShowSmokeEffect()
    {
        ((DropSteak2Event)objDrop[1]).SetSmokeEffect(true);
    }

    public void ShowSmokeEffect_Interval(float timer)
    {
        // Invoke finds the method by name, so renaming ShowSmokeEffect silently stops the delayed
        // call.
        Invoke("ShowSmokeEffect", timer);
    }

    public void DrawGauge()
    {
        ((DropSteak2Event)objDrop[1]).DrawGauge();
    }

    public void SetPickup(bool state)
    {
        ((DropSteak2Event)objDrop[1]).SetPickup(state);
    }
}
