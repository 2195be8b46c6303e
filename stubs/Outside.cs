// Stand-ins for the outside services the scripts call: Google Mobile Ads' request builder, Google Play
// Games, Unity's Social API (no platform signs in here) and NativeShare (prints what it would share).
using System;

namespace GoogleMobileAds.Api
{
    public class AdRequest
    {
        public class Builder
        {
            public Builder AddTestDevice(string deviceId) => this;
            public AdRequest Build() => new AdRequest();
        }
    }
}

namespace GooglePlayGames
{
    public static class PlayGamesPlatform
    {
        public static void Activate() { }
    }
}

namespace UnityEngine
{
    public class LocalUser
    {
        public bool authenticated => false;
        public void Authenticate(Action<bool> callback) => callback(false);
    }

    public static class Social
    {
        public static LocalUser localUser { get; } = new LocalUser();
        public static void ShowLeaderboardUI() => Console.WriteLine("[social] leaderboard");
        public static void ReportScore(long score, string board, Action<bool> callback) => callback(false);
    }
}

public class NativeShare
{
    string title, subject, text;
    public NativeShare SetTitle(string title) { this.title = title; return this; }
    public NativeShare SetSubject(string subject) { this.subject = subject; return this; }
    public NativeShare SetText(string text) { this.text = text; return this; }
    public void Share() => Console.WriteLine("[share] " + title + " / " + subject + ": " + text);
}
