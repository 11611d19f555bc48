using System.Runtime.InteropServices;
using UnityEngine;

// The iOS native side; the haptic call is the device's.
public class UnityToiOS
{
    [DllImport("__Internal")]
    static extern void _TouchShake();

    public static void TouchShake()
    {
        if (Application.platform == RuntimePlatform.IPhonePlayer)
        {
            _TouchShake();
        }
    }
}
