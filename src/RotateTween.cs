using UnityEngine;
using DG.Tweening;

public class RotateTween : MonoBehaviour
{
    public int tweenTime = 10;
    // Start is called before the first frame update
    void Start()
    {
        // Turns 720 degrees every tweenTime seconds, looping forever at constant speed.
        transform.DORotate(new Vector3(0, 0, 720), tweenTime, RotateMode.FastBeyond360).SetLoops(-1).SetEase(Ease.Linear);
    }
}
