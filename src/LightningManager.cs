/*
 * Shows and hides the two lightning objects and grows them: ChangeSize adds amount to every scale
 * axis, so two calls of 0.5 give scale 2, and HideLightning sets the scale back to one.
 */
using UnityEngine;

public class LightningManager : Singleton<LightningManager>
{
    public GameObject upLightning;
    public GameObject downLightning;

    public void ShowLightning(GameObject lightning)
    {
        lightning.SetActive(true);
    }

    // Also undoes what ChangeSize grew.
    public void HideLightning(GameObject lightning)
    {
        lightning.SetActive(false);
        lightning.transform.localScale = Vector3.one;
    }

    public void ChangeSize(GameObject lightning, float amount)
    {
        lightning.transform.localScale += Vector3.one * amount;
    }
}
