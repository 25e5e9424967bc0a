// Stand-ins for the native plug-ins: Etcetera's alert dialog (the phone's dialog: it prints the
// alert and the host answers it) and Flurry analytics (records and prints each event). The Photon
// multiplayer service's client is in Photon.cs.
using System;
using System.Collections.Generic;
using UnityEngine;

public static class EtceteraAndroid
{
    /// <summary>Every alert shown: title, message and buttons.</summary>
    public static readonly List<string[]> alerts = new List<string[]>();

    public static void showAlert(string title, string message, string positiveButton) => Show(title, message, positiveButton);

    public static void showAlert(string title, string message, string positiveButton, string negativeButton) =>
        Show(title, message, positiveButton, negativeButton);

    static void Show(params string[] alert)
    {
        alerts.Add(alert);
        Console.WriteLine("[alert] " + string.Join(" | ", alert));
    }
}

public static class EtceteraAndroidManager
{
    public static event Action<string> alertButtonClickedEvent;

    /// <summary>The dialog's answer: the text of the button pressed.</summary>
    public static void alertButtonClicked(string text) => alertButtonClickedEvent?.Invoke(text);
}

public static class FlurryBinding
{
    public static void logEvent(string eventName, bool isTimed) => FlurryAndroid.Record("ios:" + eventName);
}

public static class FlurryAndroid
{
    /// <summary>Every event the analytics service received, tagged with the binding that sent it.</summary>
    public static readonly List<string> events = new List<string>();

    public static void logEvent(string eventName, bool isTimed) => Record("android:" + eventName);

    public static void onEndSession() => Record("android:end_session");

    internal static void Record(string entry)
    {
        events.Add(entry);
        Console.WriteLine("[analytics] " + entry);
    }
}
