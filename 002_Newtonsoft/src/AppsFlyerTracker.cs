/*
 * Unity component that, on Start, registers the AppsFlyer key and reports an app launch; its
 * conversion and receipt callbacks take string results and ignore them.
 */
using UnityEngine;

public class AppsFlyerTracker : MonoBehaviour
{
  public static void Init()
  {
  }

  void Start()
  {
    AppsFlyer.setAppsFlyerKey("YOUR_APPSFLYER_DEV_KEY");
    AppsFlyer.trackAppLaunch();
  }

  public void didReceiveConversionData(string conversionData)
  {
  }

  public void didReceiveConversionDataWithError(string error)
  {
  }

  public void didFinishValidateReceipt(string validateResult)
  {
  }

  public void didFinishValidateReceiptWithError(string error)
  {
  }
}
