// Stand-in for the Achievements class CloudOnce generates for this game: progress and unlocks kept in PlayerPrefs, logged.
using System.Globalization;
using UnityEngine;

namespace Trollpants.CloudOnce
{
    public static class Achievements
    {
        public static readonly UnifiedAchievement Pick1000Treasures = new UnifiedAchievement("Pick1000Treasures");
        public static readonly UnifiedAchievement UnlockAllDifficulties = new UnifiedAchievement("UnlockAllDifficulties");
        public static readonly UnifiedAchievement Resurrect100Times = new UnifiedAchievement("Resurrect100Times");
        public static readonly UnifiedAchievement WinAMatch = new UnifiedAchievement("WinAMatch");
        public static readonly UnifiedAchievement Unlock5Characters = new UnifiedAchievement("Unlock5Characters");
        public static readonly UnifiedAchievement PerformAllActions = new UnifiedAchievement("PerformAllActions");

        internal static readonly UnifiedAchievement[] All =
        {
            Pick1000Treasures, UnlockAllDifficulties, Resurrect100Times, WinAMatch, Unlock5Characters, PerformAllActions
        };
    }

    // Progress is a percentage: reaching 100 unlocks.
    public class UnifiedAchievement
    {
        private readonly string key;

        internal string Id { get; private set; }

        internal UnifiedAchievement(string id)
        {
            Id = id;
            key = "CloudOnce.Achievement." + id;
        }

        public double Progress
        {
            get { return double.Parse(PlayerPrefs.GetString(key, "0"), CultureInfo.InvariantCulture); }
            private set { PlayerPrefs.SetString(key, value.ToString("R", CultureInfo.InvariantCulture)); }
        }

        public bool IsUnlocked
        {
            get { return Progress >= 100; }
        }

        public void Unlock()
        {
            // Only stores 100 in PlayerPrefs and logs; CloudOnce reports the unlock to the
            // platform's game service.
            Progress = 100;
            Debug.Log("Achievement unlocked: " + Id);
        }

        // The value is the progress reached, which never goes back.
        public void Increment(double progress)
        {
            if (progress >= 100)
                Unlock();
            else if (progress > Progress)
            {
                Progress = progress;
                Debug.Log("Achievement " + Id + ": " + progress + "%");
            }
        }
    }
}
