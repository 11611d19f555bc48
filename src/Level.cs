using UnityEngine;
using DG.Tweening;

public class Level : MonoBehaviour
{
    // Each path holds one Obstacle child.
    public Transform[] paths;
    public float tweenTime = 0.5f;

    // The first level's paths grow out from the centre.
    public void DoPathTween()
    {
        foreach (Transform path in paths)
        {
            path.localScale = Vector3.zero;
            path.DOScale(1, tweenTime).SetEase(Ease.Linear);
        }
    }

    // Later levels grow in whole while the background changes colour.
    public void DoBgInTween()
    {
        transform.localScale = Vector3.zero;
        transform.DOScale(1, tweenTime).SetEase(Ease.Linear);
    }

    public void DestroySelf()
    {
        Destroy(gameObject);
    }
}
