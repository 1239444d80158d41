// Stand-ins for the ad kit (GBNHZinit, GBNHZshow) and the analytics kit (LANRIDORFlurry): they show
// and send nothing, and print what the game asked of them.
using System;

public class GBNHZinit
{
    // The stand-in kit is loaded at once, so a listener hears so as soon as it is added, and no
    // later call is left to take back.
    public static void AddOnLoadListener(Action<bool> listener) => listener(true);
    public static void RemoveOnLoadListener(Action<bool> listener) { }
}

public class GBNHZshow
{
    public static readonly GBNHZshow Instance = new GBNHZshow();
    public void Show(string placement) => Console.WriteLine("ad: " + placement);
}

public class LANRIDORFlurry
{
    public static readonly LANRIDORFlurry Instance = new LANRIDORFlurry();
    public void pSetEventStr(string name) => Console.WriteLine("event: " + name);
    public void pSetEventKeyVal(string name, string value) => Console.WriteLine("event: " + name + " " + value);
}
