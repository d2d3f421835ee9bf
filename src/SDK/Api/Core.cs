using UnityEngine;
using SDK.Android;
using SDK.Common;

namespace SDK.Api{
	/// <summary>
	/// On Android, hands the Unity activity to the native SDK's init; other platforms have nothing
	/// to set up.
	/// </summary>
	internal class Core : CoreClient{
		public void init(){
			if (Application.platform == RuntimePlatform.Android){
				AndroidJavaObject activity = new AndroidJavaClass(Utils.UnityActivityClassName).GetStatic<AndroidJavaObject>("currentActivity");
				new AndroidJavaClass(Utils.SDKClassName).CallStatic("init", activity);
			}
		}
	}
}
