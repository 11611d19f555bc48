/*
 * Holds one gun's data only: its bullet count, its BulletPos and FireEffect objects, and whether
 * it is unlocked.
 */
using UnityEngine;

public class Gun : MonoBehaviour
{
    public int bulletCount;
    public GameObject BulletPos;
    public GameObject FireEffect;
    public bool isUnlock;
}
