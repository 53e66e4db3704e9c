// Stand-in for the ad service, which is not rebuilt: the component on _MAIN that receives the game's ad messages
// and logs them in place of showing a banner or an interstitial.
using UnityEngine;

public class Ads : MonoBehaviour
{
  void MSG_Create_Banner(string position) => Debug.Log("ad: banner created (" + position + ")");
  void MSG_Show_Banner() => Debug.Log("ad: banner shown");
  void MSG_Hide_Banner() => Debug.Log("ad: banner hidden");
  void MSG_Show_Interstitial() => Debug.Log("ad: interstitial shown");
}
