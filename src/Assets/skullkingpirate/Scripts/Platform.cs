/*
 * A single persistent MonoBehaviour that bridges the game to the Android activity through
 * AndroidJavaObject calls, and keeps the daily bonus state in PlayerPrefs. Awake claims the
 * singleton, resolves the current activity, registers the SKU list for billing and loads the bonus
 * values. Every static helper checks the shared static currentActivity first and returns a fixed
 * fallback when it is null. That is what happens in debug builds, where Init leaves it null.
 * Purchase results and ad-close events come back through instance methods, which forward them to
 * delegate listeners registered on the instance.
 */
using System;
using System.Collections;
using System.IO;
using UnityEngine;

public delegate void OnPurcasePackageSuccess(String skuId);

public delegate void OnFullSCreenExitClosedListener();

public class Platform : MonoBehaviour
{
	/// <summary>
	/// Multicast listeners; each Register/UnRegister pair adds or removes one handler, and a null
	/// field means none are registered.
	/// </summary>
	private OnPurcasePackageSuccess onPurcasePackageSuccess;
	private OnFullSCreenExitClosedListener onFullSCreenExitClosed;
	private static Platform _instance; 
	
	//androidjava
	public static AndroidJavaClass jc;
	
	/// <summary>
	/// Stays null until Init runs on a non-debug build, so static calls made before Awake, or in
	/// debug builds, fall through to their fallbacks.
	/// </summary>
	public static AndroidJavaObject currentActivity;
	
	/// <summary>
	/// Shared with CreateBilling, which sends the whole list, and with OnPurchaseSuccess, which
	/// matches against it; adsFree is read by the same index.
	/// </summary>
	public static string[] coinSkus = {"diamond_1", "diamond_2", "diamond_3", "diamond_4", "diamond_5", "diamond_6", "sale_1", "sale_2", "sale_3"};
	public static int[] coinCount = { 50, 130, 300, 650, 1700, 3500, 5000, 13000, 30000, 65000, 170000, 350000 };
	public static bool[] adsFree = { false, true, true, true, true, true, true, true, true };
	/// <summary>
	/// One day in seconds (86400), used to bucket server times into whole days.
	/// </summary>
	private const long XDAY = 24 * 60 * 60;
	/// <summary>
	/// -1 means no claim has been stored yet; see InitDailyBonus.
	/// </summary>
	private static int bonusCount = 0;
	private static string bonusTime = "0";
	
	public void RegisterOnPurchaseListener(OnPurcasePackageSuccess listener)
	{
		onPurcasePackageSuccess += listener;
	}
	
	public void UnRegisterOnPurchaseListener(OnPurcasePackageSuccess listener)
	{
		onPurcasePackageSuccess -= listener;
	}

	public void RegisterFullScreenExitClosedListener(OnFullSCreenExitClosedListener action) {
		onFullSCreenExitClosed += action;
	}

	public void UnRegisterFullScreenExitClosedListener(OnFullSCreenExitClosedListener action) {
		onFullSCreenExitClosed -= action;
	}

	/// <summary>
	/// Listeners hear of every non-null SKU, including ones not in coinSkus; only a listed SKU is
	/// recorded through DoodlePurchase and may grant ads-free status. For example, "sale_1" matches
	/// index 6 and adsFree[6] is true, while "diamond_1" at index 0 grants no ads-free status.
	/// </summary>
	public void OnPurchaseSuccess(string skuId)
	{
		Debug.Log ("on purchase success: " + skuId);
		if (skuId == null)
			return;
		if (onPurcasePackageSuccess != null)
		{
			onPurcasePackageSuccess(skuId);
		}
		for (int i = 0; i < coinSkus.Length; i++)
		{
			if (skuId.Equals(coinSkus[i]))
			{
				DoodlePurchase.Purchase(skuId);
				if (adsFree[i])
				{
					SetAdsFree();
				}
				break;
			}
		}
	}

	/// <summary>
	/// Relays the close of the small full-screen ad to registered listeners, and does nothing when
	/// none are registered.
	/// </summary>
	public void HideFullScreenSmallFromAndroid() {
		Debug.Log ("hide fullScreen small");
		if (onFullSCreenExitClosed != null)
			onFullSCreenExitClosed ();
	}
	
	/// <summary>
	/// Lazily finds an existing Platform in the scene or creates one on a new GameObject.
	/// AddComponent runs Awake, which performs the full initialisation.
	/// </summary>
	public static Platform Instance {
		get {
			if (_instance == null) {
				_instance = FindObjectOfType (typeof(Platform)) as Platform;
				if (_instance == null) {
					_instance = new GameObject ("Platform").AddComponent<Platform> ();
					DontDestroyOnLoad (_instance.gameObject);
				}
			}
			return _instance;
		}
	}
	
	/// <summary>
	/// A duplicate is destroyed before Init runs, so the billing and bonus setup happens once per
	/// surviving instance.
	/// </summary>
	void Awake() {
		if (_instance == null) {
			_instance = this;
			DontDestroyOnLoad (this.gameObject);
		} else if (_instance != this) {
			Debug.LogWarning ("There is already an instance created (" + _instance.name + "). Destroying new one.");
			Destroy (this.gameObject);
			return;
		}
		Debug.Log ("Platform Awake========");
		Init ();
		CreateBilling ();
		InitDailyBonus ();
	}

	public void Test()
	{
		Debug.Log("platform shit!");
	}

	/// <summary>
	/// Because currentActivity is static, the UnityPlayer lookup runs only on the first non-debug
	/// initialisation.
	/// </summary>
	void Init ()
	{
		Debug.Log ("**************Platform Unity Init:" + Debug.isDebugBuild);
		if (Debug.isDebugBuild) {
			currentActivity = null;
			return;
		} else {
			if (currentActivity == null) {
				jc = new AndroidJavaClass ("com.unity3d.player.UnityPlayer");
				currentActivity = jc.GetStatic<AndroidJavaObject> ("currentActivity");
			}
		}
		Debug.Log ("**************Platform Unity InitX:" + currentActivity);
	}
	
	public void CreateBilling()
	{
		Debug.Log ("Platform creteBilling");
		if (currentActivity != null) {
			// The native side receives one '#'-joined string, e.g.
			// "diamond_1#diamond_2#...#sale_3".
			currentActivity.Call ("internalCreateBilling", String.Join ("#", coinSkus));
		}
	}
	
	public static void Billing (string skuid)
	{
		Debug.Log ("Platform Billing >_< id:[" + skuid + "]");
		if (currentActivity != null) {
			currentActivity.Call ("internalBilling", skuid);
		}
	}
	
	public static void ShowFeatureView ()
	{
		if (currentActivity != null) {
			currentActivity.Call ("internalShowFeatureView");
		}
	}

	public static void HideFeatureView ()
	{
		if (currentActivity != null) {
			currentActivity.Call ("internalHideFeatureView");
		}
	}

	public static bool IsFullScreenSmallReady ()
	{
		Debug.Log ("Platform IsFullScreenSmallReady >_<");
		if (currentActivity != null) {
			return currentActivity.Call<bool> ("internalIsFulScreenSmallReady");
		}
		return false;
	}

	public static bool IsFullScreenSmallShowing(){
		Debug.Log ("Platform IsFullScreenSmallShowing >_<");
		if (currentActivity != null) {
			return currentActivity.Call<bool> ("internalIsFullScreenSmallShowing");
		}
		return false;
	}

	public static void ShowFullScreenExitSmall(){
		Debug.Log ("Platform ShowFullScreenExitSmall >_<");
		if (currentActivity != null) {
			currentActivity.Call("internalShowFullScreenExitSmall");
		}
	}

	public static void ShowFullScreenSmall ()
	{
		Debug.Log ("Platform ShowFullScreenSmall >_<");
		if (currentActivity != null) {
			currentActivity.Call ("internalShowFullScreenSmall");
		}
	}
	
	public static void HideFullScreenSmall ()
	{
		Debug.Log ("Platform HideFullScreenSmall >_<");
		if (currentActivity != null) {
			currentActivity.Call ("internalHideFullScreenSmall");
		}
	}
	
	public static bool IsAdsFree ()
	{
		Debug.Log ("Platform IsAdsFree >_<" + currentActivity);
		if (currentActivity != null) {
			return currentActivity.Call<bool> ("internalIsAdsFree");
		}
		return false;
	}
	
	public static void SetAdsFree ()
	{
		Debug.Log ("Platform SetAdsFree >_<" + currentActivity);
		if (currentActivity != null) {
			currentActivity.Call ("setAdsFree", true);
		}
	}
	
	/// <summary>
	/// Returns -1 when no activity is available.
	/// </summary>
	public static long GetTimeLeft ()
	{
		if (currentActivity != null) {
			return currentActivity.Call<long> ("internalGetTimeLeft");
		}
		return -1;
	}
	
	public static void HideFakeLoading ()
	{
		Debug.Log ("Platform HideFaceLoading >_<" + currentActivity);
		if (currentActivity != null) {
			currentActivity.Call ("internalHideFakeLoading");
		}
	}
	
	/// <summary>
	/// Without an activity this falls back to local time from DateTimeControl, so the daily bonus
	/// still works in debug builds.
	/// </summary>
	public static long GetServerTime ()
	{
		Debug.Log ("Platform GetServerTime >_<");
		if (currentActivity != null) {
			return currentActivity.Call<long> ("internalGetServerTime");
		}
		return DateTimeControl.getNowTimeSeconds();
	}
	
	public static void ShowMoreGames()
	{
		Debug.Log ("Platform ShowMoreGames >_<");
		if (currentActivity != null) {
			currentActivity.Call ("internalMoreGames");
		}
	}
	
	/// <summary>
	/// Forces the singleton into existence first, so Init has had a chance to set currentActivity
	/// before it is checked.
	/// </summary>
	public static void Rating()
	{
		Debug.Log ("Platform Rating >_<");
		MakeSureInstance ();
		if (currentActivity != null) {
			currentActivity.Call ("internalRating");
		}
	}
	
	/// <summary>
	/// Reading Instance is what creates the object; the Test call only gives that read a use.
	/// </summary>
	static void MakeSureInstance()
	{
		if (_instance != null)
			return;
		Instance.Test ();
	}
	
	/// <summary>
	/// Reports network access as available when it cannot ask the activity.
	/// </summary>
	public static bool CheckNetworkAccess()
	{
		Debug.Log ("platform CheckNetworkAccess");
		if (currentActivity != null) {
			return currentActivity.Call<bool> ("CheckNetworkAccess");
		}
		return true;
	}

	public static void FlurryLogEvent(string eventName)
	{
		if (currentActivity != null) {
			currentActivity.Call ("flurryLogEvent", eventName);
		}
	}

	public static void FlurryLogEventMap(string title, string name, string value)
	{
		if (currentActivity != null) {
			currentActivity.Call ("flurryLogEventMap", title, name, value);
		}
	}
	
	private static void InitDailyBonus()
	{
		// -1 and "0" stand for "never claimed" when the keys are absent.
		bonusCount = PlayerPrefs.GetInt("BonusCount", -1);
		bonusTime = PlayerPrefs.GetString("BonusTime", "0");
	}
	
	public static int GetBonusAlreadyGot()
	{
		return bonusCount;
	}
	
	/// <summary>
	/// Returns -1 when the server time is unavailable or the bonus was already claimed today. It
	/// returns 0 when nothing has ever been claimed, and otherwise the next bonus index. Example:
	/// bonusTime 100000 is day 1 and serverTime 172800 is day 2, so bonusDays is 1 and a stored
	/// count of 3 yields 4.
	/// </summary>
	public static int GetBonusCount()
	{
		long serverTime = GetServerTime();
		if (serverTime == -1)
		{
			return -1;
		}
		long _bonusTime = 0;
		// An unparseable stored time is replaced by the current time, so bonusDays becomes 0 and
		// no new day is counted.
		if (!long.TryParse(bonusTime, out _bonusTime))
		{
			_bonusTime = serverTime;
		}
		// Days are compared as integer day buckets, not elapsed time, so 86399 and 86400 are one
		// day apart even though they are one second apart.
		long bonusDays = (serverTime / XDAY) - (_bonusTime / XDAY);
		Debug.Log("days: " + _bonusTime + "  " + serverTime + "  " + bonusDays + "   " + bonusCount);
		if (bonusCount == -1)
		{
			return 0;
		} 
		else 
		{
			return bonusDays < 1 ? -1 : bonusCount + 1;
		}
	}
	
	/// <summary>
	/// Records a claim using the same day calculation as GetBonusCount. The first claim stores
	/// count 0, and later claims increment only when the day bucket has advanced. Calling it twice
	/// on one day leaves the values unchanged after the first call.
	/// </summary>
	public static void SetBonusCount()
	{
		long serverTime = GetServerTime();
		if (serverTime == -1)
		{
			return;
		}
		long _bonusTime = 0;
		if (!long.TryParse(bonusTime, out _bonusTime))
		{
			_bonusTime = serverTime;
		}
		long bonusDays = (serverTime / XDAY) - (_bonusTime / XDAY);
		Debug.Log ("days: " + _bonusTime + "  " + serverTime + "  " + bonusDays);
		if (bonusCount == -1)
		{
			bonusCount = 0;
			bonusTime = serverTime.ToString();
			PlayerPrefs.SetInt("BonusCount", bonusCount);
			PlayerPrefs.SetString("BonusTime", bonusTime);
		} 
		else if(bonusDays>0)
		{
			bonusCount++;
			bonusTime = serverTime.ToString();
			PlayerPrefs.SetInt("BonusCount", bonusCount);
			PlayerPrefs.SetString("BonusTime", bonusTime);
		}
	}

	public static string GetPhoneModel() {
		if (currentActivity != null) {
			return currentActivity.Call<string> ("getModel");
		}
		return String.Empty;
	}

	public static void ShareImage(string imagePath, string text, int extraData) {
		if (currentActivity != null) {
			currentActivity.Call ("shareImage", imagePath, text, extraData);
		}
	}


	public static void ToastLong(string toastString) {
		if (currentActivity != null) {
			currentActivity.Call ("showToastLong", toastString);
		}
	}

	public static void ToastShort(string toastString) {
		if (currentActivity != null) {
			currentActivity.Call ("showToastShort", toastString);
		}
	}

	/// <summary>
	/// Must run as a coroutine. Waiting for the end of the frame lets rendering finish before
	/// ReadPixels copies the full screen. The PNG is written under persistentDataPath with a name
	/// taken from the current file time, and that path is passed to onFinish.
	/// </summary>
	public IEnumerator TakeScreenshot(Action onStart, Action<string> onFinish) {
		if(onStart != null)
			onStart();
		yield return new WaitForEndOfFrame ();
		ToastLong ("Wait a moment, we are taking a photo..");

		int width = Screen.width;
		int height = Screen.height;
		Texture2D tex = new Texture2D(width, height, TextureFormat.RGB24, false);
		tex.ReadPixels(new Rect(.0f, .0f, width, height), 0, 0);
		tex.Apply();
		byte[] screenshot = tex.EncodeToPNG();
		// The texture is only needed for encoding, so it is destroyed before the file is written.
		Destroy(tex);
		
		string imagePath = Application.persistentDataPath + "/" + DateTime.Now.ToFileTime() + ".png";
		File.WriteAllBytes(imagePath, screenshot);
		if(onFinish != null)
			onFinish(imagePath);
	}

	public static long GetPhoneMemory()
	{
		Debug.Log ("Platform GetPhoneMemory >_<");
		if (currentActivity != null) {
			return currentActivity.Call<long> ("getPhoneMemory");
		}
		// Both this value and the API level below are fixed fallbacks used when no activity is
		// available.
		return 400;
	}

	public static int GetAPILevel()
	{
		Debug.Log ("Platform GetAPILevel >_<");
		if (currentActivity != null) {
			return currentActivity.Call<int> ("getAPILevel");
		}
		return 20;
	}

	public static void SetNotificationStatus(bool isNotificationOn) {
		Debug.Log ("Platform SetNotification >_<" + currentActivity);
		if (currentActivity != null) {
			currentActivity.Call ("setNotificationStatus", isNotificationOn);
		}
	}

	public static bool IsNotificationOn() {
		Debug.Log ("Platform IsNotificationOn >_<" + currentActivity);
		if (currentActivity != null) {
			return currentActivity.Call<bool> ("isNotificationOn");
		}
		return true;
	}

	public static void SetNotificationAlarm() {
		Debug.Log ("Platform SetNotificationAlarm >_<" + currentActivity);
		if (currentActivity != null) {
			currentActivity.Call ("setNotificationAlarm");
		}
	}

	/// <summary>
	/// Destroys the object and clears the static reference on quit, so Instance cannot hand back
	/// this object afterwards.
	/// </summary>
	public void OnApplicationQuit() {
		Destroy (this.gameObject);
		_instance = null;
	}
}
