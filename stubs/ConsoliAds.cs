// Stand-in for the ConsoliAds ad service (a plain stand-in, no ads): it prints what it is asked, so that
// a run shows which ads would appear.
using System;

public class ConsoliAds
{
    public static readonly ConsoliAds Instance = new ConsoliAds();

    public void HideBanner()
    {
        Console.WriteLine("[ad] banner hidden");
    }

    public void ShowAd(int sceneIndex)
    {
        Console.WriteLine("[ad] ShowAd(" + sceneIndex + ")");
    }
}
