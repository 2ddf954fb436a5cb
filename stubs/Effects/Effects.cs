// Replacement for the effects library's base behaviour and manager (NcEffectBehaviour,
// NsEffectManager), with the members the game's effect scripts use. Not the library's code.
using UnityEngine;

public class NcEffectBehaviour : MonoBehaviour
{
    public virtual void OnUpdateEffectSpeed(float fSpeedRate, bool bRuntime) { }
    public virtual void OnSetActiveRecursively(bool bActive) { }
}

public static class NsEffectManager
{
    public static void AdjustSpeedRuntime(GameObject target, float fSpeedRate)
    {
        foreach (var effect in target.GetComponentsInChildren<NcEffectBehaviour>(true))
            effect.OnUpdateEffectSpeed(fSpeedRate, true);
    }

    public static void SetActiveRecursively(GameObject target, bool bActive)
    {
        target.SetActive(bActive);
        foreach (var effect in target.GetComponentsInChildren<NcEffectBehaviour>(true))
            effect.OnSetActiveRecursively(bActive);
    }
}
