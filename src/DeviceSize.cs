/*
 * Classifies the main camera's aspect into one of a fixed set of ratios on Awake, and separately
 * estimates the screen diagonal to tell phones from larger devices. Results live in static fields,
 * so other code reads m_curAspectRatio and devSize without a reference to the component. The
 * object is kept across scene loads.
 */
using UnityEngine;

public class DeviceSize : MonoBehaviour {

	public enum ScreenAspect
	{
		ASPECT_3_2,
		ASPECT_4_3,
		ASPECT_5_3,
		ASPECT_16_9,
		ASPECT_16_10,
		ASPECT_80_47,
		ASPECT_128_69,
		ASPECT_128_75,
		ASPECT_427_240,
	}
		
	private static bool isAspectRatio(int W, int H)
	{
		// Compares W/H with the camera aspect as an absolute difference, since (W - aspect*H)/H
		// equals W/H - aspect; for 16:9 (1.778) this accepts aspects from about 1.758 to 1.798.
		if( Mathf.Abs((W - Camera.main.aspect * H) / H) <= 0.02f )
		{
			return true;
		}
		return false;
	}
	
	// Check the resolution
	private void detectAspectRatio()
	{
		// The checks are not exclusive, so the last matching ratio wins: an aspect of 1.779
		// matches both 16:9 and 427:240 and ends as ASPECT_427_240. If none match, the field keeps
		// its previous value, ASPECT_3_2 by default.
		if( isAspectRatio(3,2) ) {
			m_curAspectRatio = ScreenAspect.ASPECT_3_2;
		}
		if( isAspectRatio(4,3) ) {
			m_curAspectRatio = ScreenAspect.ASPECT_4_3;
		}
		if( isAspectRatio(5,3) ) {
			m_curAspectRatio = ScreenAspect.ASPECT_5_3;
		}
		if( isAspectRatio(16,9) ) {
			m_curAspectRatio = ScreenAspect.ASPECT_16_9;
		}
		if( isAspectRatio(16,10) ) {
			m_curAspectRatio = ScreenAspect.ASPECT_16_10;
		}
		if( isAspectRatio(80,47) ) {
			m_curAspectRatio = ScreenAspect.ASPECT_80_47;
		}
		if( isAspectRatio(128,69) ) {
			m_curAspectRatio = ScreenAspect.ASPECT_128_69;
		}
		if( isAspectRatio(128,75) ) {
			m_curAspectRatio = ScreenAspect.ASPECT_128_75;
		}
		if( isAspectRatio(427,240) ) {
			m_curAspectRatio = ScreenAspect.ASPECT_427_240;
		}
	}

	private static float screenWidth;
	private static float screenHeight;
	public static double devSize;
	
	/// <summary>
	/// Set by detectAspectRatio; being static, its value is shared by all readers.
	/// </summary>
	public static ScreenAspect m_curAspectRatio;

	public static bool isPhone(){
		
		screenWidth = (DisplayMetricsAndroid.WidthPixels/DisplayMetricsAndroid.XDPI);
		screenHeight = (DisplayMetricsAndroid.HeightPixels/DisplayMetricsAndroid.YDPI);
		
		
		// Takes the diagonal of the width and height quotients; for example 1080 by 1920 pixels at
		// 440 DPI gives 2.45 and 4.36, about 5.0, which is under 6.5 and counts as a phone.
		devSize  = Mathf.Sqrt(Mathf.Pow(screenWidth,2)+Mathf.Pow(screenHeight,2));
		if(devSize>6.5)
		{
			return false; // isPhone == false
		}
			return true; // isPhone == true
	}
	// Use this for initialization
	void Awake () {
		
		DontDestroyOnLoad(gameObject);
		detectAspectRatio ();
	}
	

	
	void Start () {
		Debug.Log ("Aspect Ratio: " + m_curAspectRatio);
	}

}
