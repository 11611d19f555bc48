using System.Collections.Generic;
using UnityEngine;

public class GunManager : Singleton<GunManager>
{
    // Gun prefabs, each with a Gun.
    public GameObject[] guns;
    public int gunPrice = 100;

    // A bought gun stays unlocked: it is kept in PlayerPrefs under this key and its index.
    const string UnlockKey = "GunUnlock";

    void Start()
    {
        for (int i = 0; i < guns.Length; i++)
        {
            if (PlayerPrefs.GetInt(UnlockKey + i) == 1)
            {
                guns[i].GetComponent<Gun>().isUnlock = true;
            }
        }
        SetGun(0);
    }

    // A locked gun is not equipped.
    public void SetGun(int index)
    {
        if (!guns[index].GetComponent<Gun>().isUnlock)
        {
            return;
        }
        Singleton<PlayerController>.Instance.SetGun(guns[index]);
        Singleton<UIManager>.Instance.UpdateAmmoText(index);
    }

    // Unlocks one of the locked guns at random for gunPrice coins; with none locked, any gun comes
    // free.
    public int GetNewGun()
    {
        List<int> locked = new List<int>();
        for (int i = 0; i < guns.Length; i++)
        {
            if (!guns[i].GetComponent<Gun>().isUnlock)
            {
                locked.Add(i);
            }
        }
        if (locked.Count == 0)
        {
            return Random.Range(0, guns.Length);
        }
        int index = locked[Random.Range(0, locked.Count)];
        guns[index].GetComponent<Gun>().isUnlock = true;
        PlayerPrefs.SetInt(UnlockKey + index, 1);
        Singleton<GameManager>.Instance.ChangeCoin(-gunPrice);
        return index;
    }
}
