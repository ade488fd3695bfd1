// Stand-in for two classes of the ads SDK, under the names the game gives them: Show() logs the ad
// and counts it; Ads is true, as no purchase has turned the ads off.
using UnityEngine;

public class CUqenVz94334153FpaK7405rCioNsULanBYS
{
    private static CUqenVz94334153FpaK7405rCioNsULanBYS instance;
    public static CUqenVz94334153FpaK7405rCioNsULanBYS Instance { get { return instance ?? (instance = new CUqenVz94334153FpaK7405rCioNsULanBYS()); } }

    public int Shown;

    public void Show()
    {
        Shown++;
        Debug.Log("Ads: ad shown");
    }
}

public static class vMJv7596wiEut41972783TlrMNSyujAgoU
{
    public static bool Ads = true;
}
