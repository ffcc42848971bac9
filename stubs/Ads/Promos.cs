// Stand-in for the two cross-promotion SDKs: each call prints what it would do.
using System;

public static class KetchappPromo
{
    public static void FetchKetchappSquare()
    {
        Console.WriteLine("[Ads] FetchKetchappSquare");
    }

    public static void ShowKetchappSquare(float x, float y)
    {
        Console.WriteLine("[Ads] ShowKetchappSquare " + x + ", " + y);
    }

    public static void RemoveKetchappSquare()
    {
        Console.WriteLine("[Ads] RemoveKetchappSquare");
    }
}

public static class TelbetorPromo
{
    public static void RequestTelbetorPromo()
    {
        Console.WriteLine("[Ads] RequestTelbetorPromo");
    }

    public static void RemoveTelbetorSquare()
    {
        Console.WriteLine("[Ads] RemoveTelbetorSquare");
    }
}
