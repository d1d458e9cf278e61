using UnityEngine;
using SDK.Android;
using SDK.Common;

namespace SDK.Api
{
	/// <summary>
	/// The SDK core object: init hands the Unity activity to the Java SDK class.
	/// </summary>
	public class Core : CoreClient {
		public void init() {
			AndroidJavaClass unityPlayer = new AndroidJavaClass(Utils.UnityActivityClassName);
			AndroidJavaObject activity = unityPlayer.GetStatic<AndroidJavaObject>("currentActivity");
			new AndroidJavaClass(Utils.SDKClassName).CallStatic("init", activity);
		}
	}

}
