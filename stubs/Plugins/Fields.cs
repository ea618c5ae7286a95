// Stand-ins for store plug-ins (not their code): the joystick, the minimap and its markers hold only
// the fields this project sets; the ad services only log each call; DG.Tweening is the namespace that
// a `using` names.
using UnityEngine;

public class EasyJoystick : MonoBehaviour
{
	public float yAxisGravity;
	public bool showTouch = true, showZone = true;
}

public class MapCanvasController : MonoBehaviour
{
	public Transform playerTransform;
}

public class MapMarker : MonoBehaviour
{
	public bool isActive;
}

public class GoogleMobileAdsDemoScript : MonoBehaviour
{
	public static void RequestInterstitial() { Debug.Log("Ads: interstitial requested"); }
	public static void ShowInterstitial() { Debug.Log("Ads: interstitial shown"); }
}

namespace ChartboostSDK
{
	public class CBLocation
	{
		public static readonly CBLocation Default = new CBLocation();
	}

	public static class Chartboost
	{
		public static void cacheInterstitial(CBLocation location) { Debug.Log("Chartboost: interstitial cached"); }
		public static void showInterstitial(CBLocation location) { Debug.Log("Chartboost: interstitial shown"); }
	}
}

namespace DG.Tweening
{
	class Namespace { }
}
