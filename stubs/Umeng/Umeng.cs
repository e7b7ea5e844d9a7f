// Stand-in for the Umeng analytics SDK (Umeng.Analytics, Umeng.GA): each call prints one line
// through UnityEngine.Engine.Print; nothing is sent anywhere.
using UnityEngine;

namespace Umeng
{
    public static class Analytics
    {
        public static void StartWithAppKeyAndChannelId(string appKey, string channelId)
        {
            Engine.Print("Umeng: StartWithAppKeyAndChannelId " + appKey + " " + channelId);
        }

        public static void SetLogEnabled(bool value)
        {
            Engine.Print("Umeng: SetLogEnabled " + (value ? "true" : "false"));
        }
    }

    public static class GA
    {
        public static void StartLevel(string level)
        {
            Engine.Print("Umeng: StartLevel " + level);
        }

        public static void FinishLevel(string level)
        {
            Engine.Print("Umeng: FinishLevel " + level);
        }
    }
}
