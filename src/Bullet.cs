using UnityEngine;

// On the bullet prefab: an Obstacle removes a bullet that hits it, so one still here after
// lifeTime has missed.
public class Bullet : MonoBehaviour
{
    public float lifeTime = 0.5f;

    void Start()
    {
        Invoke("Miss", lifeTime);
    }

    void Miss()
    {
        Singleton<PlayerController>.Instance.ClearShootCount();
        Destroy(gameObject);
    }
}
