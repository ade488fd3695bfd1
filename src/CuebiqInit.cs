using System;
using SdkTools;

using UnityEngine;

using UnityEngine.Events;

public class CuebiqInit : MonoBehaviour
{
#pragma warning disable 0618
    private const string MethodCall = "initialize";
    private const string SdkType = "com.cuebiq.cuebiqsdk.CuebiqSDK";
    private const string UnityPlayerType = "com.unity3d.player.UnityPlayer";
    private const string KeyIdentifier = "CsvLmDiEtC1739Mr41224650xhrW";
    private const string StartAgeDependentEventKey = "StartAgeDependentPlugins";
    private static bool isInited = false;
    string apiKey = string.Empty;

    private void Awake()
    {
        var value = SDKInfo.GetKey(KeyIdentifier);
        if (!string.IsNullOrEmpty(value))
        {
            apiKey = value;
        }

        if (string.IsNullOrEmpty(apiKey))
        {
            return;
        }

        EventManager.RemoveEventListener(StartAgeDependentEventKey, StartPlugin);
        EventManager.AddEventListener(StartAgeDependentEventKey, StartPlugin);
    }

    void StartPlugin()
    {
        try
        {
            if (!isInited)
            {
#if UNITY_ANDROID
                using (var unityPlayerClass = new AndroidJavaClass(UnityPlayerType))
                {
                    var activityReference = unityPlayerClass.GetStatic<AndroidJavaObject>("currentActivity");
                    using (var cuebiqClass = new AndroidJavaClass(SdkType))
                    {
                        cuebiqClass.CallStatic(MethodCall, new object[] { activityReference, apiKey });

                        isInited = true;
                    }
                }
#endif //UNITY_ANDROID
            }
        }
        catch (Exception)
        {

        }
    }
#pragma warning restore 0618
}
