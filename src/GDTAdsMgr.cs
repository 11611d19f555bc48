/*
 * Bridges Unity to Android-side ad code. Init takes the current activity from UnityPlayer and
 * passes it the ad IDs, cube ad height and delay, all as strings, through SetGDTAdsArg. Each
 * public method then calls one method by name on that same activity object, so Init must have run
 * first. Loading of interstitial ads is queued twice after startup.
 */
using System;
using UnityEngine;

public class GDTAdsMgr : Singleton<GDTAdsMgr>
{
    private string appId;
    private string bannerAdId;
    private string cubeAdId;
    private string interestitialId;
    private string cubeAd_Height;
    private string delay;

	AndroidJavaClass mAndroidJavaClass;

	/// <summary>
	/// The current activity, set in Init; every ad call goes through it.
	/// </summary>
	AndroidJavaObject mAndroidJavaObject;

	protected override void Awake()
	{
		base.Awake();
		Singleton<GDTAdsMgr>.Instance.OnSingletonInit();
	}

	protected override void OnSingletonInit()
	{

		base.OnSingletonInit();
		Init();
	}

	private void Init()
	{
		appId = "YOUR_GDT_APP_ID";
		bannerAdId = "YOUR_BANNER_AD_ID";
		cubeAdId = "YOUR_CUBE_AD_ID";
		interestitialId = "YOUR_INTERSTITIAL_AD_ID";
		cubeAd_Height = "320";
		delay = "120000";
		try
		{
			mAndroidJavaClass = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
			mAndroidJavaObject = mAndroidJavaClass.GetStatic<AndroidJavaObject>("currentActivity");
			mAndroidJavaObject.Call("SetGDTAdsArg", appId, bannerAdId, cubeAdId, interestitialId, cubeAd_Height, delay);

			// 延迟加载插屏广告
			this.Invoke("LoadInterteristalAd", 5);
			this.Invoke("LoadInterteristalAd", 10);
		}
		catch (Exception)
		{
		}
	}

	//通过Android定义的方法显示横幅广告
	public void ShowBannerAd()
	{
		mAndroidJavaObject.Call("showBannerAd");
	}

	public void HideBannerAd()
	{
		mAndroidJavaObject.Call("hideBannerAd");
	}

	//通过Android定义的方法显示插屏广告
	public void ShowIntertertalAd()
	{
		mAndroidJavaObject.Call("showInterteristalAd");
	}

	public void LoadInterteristalAd()
	{
		mAndroidJavaObject.Call("loadInterteristalAd");
	}

	public void ShowCubeAd()
	{
		mAndroidJavaObject.Call("showCubeAd");
		Debug.Log("ShowCubeAd");
	}

	public void HideCubeAd()
	{
		mAndroidJavaObject.Call("hideCubeAd");
		Debug.Log("HideCubeAd");
	}

	private void ResumeGame()
	{
		Time.timeScale = 1;
	}

	private void PauseGame()
	{
		Time.timeScale = 0;
	}
}
