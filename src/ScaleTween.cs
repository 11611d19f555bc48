using UnityEngine;
using DG.Tweening;

public class ScaleTween : MonoBehaviour
{

    // Start is called before the first frame update
    void Start()
    {
        // Pulses the scale between its start value and 1.5 every 2 seconds, forever.
        transform.DOScale(1.5f, 2).SetLoops(-1, LoopType.Yoyo).SetEase(Ease.Linear);
    }
}
