// Stand-in for the CloudVariables class CloudOnce generates for this game: each value kept in PlayerPrefs.
using System.Globalization;
using UnityEngine;

namespace Trollpants.CloudOnce
{
    /// <summary>
    /// Values here live only in this device's PlayerPrefs; the CloudVariables that CloudOnce
    /// generates also sync them through the platform's cloud save.
    /// </summary>
    public static class CloudVariables
    {
        internal const string Key = "CloudOnce.";
        internal static readonly string[] Names =
        {
            "HighScore", "Coins", "UnlockedDifficulty", "Purchases", "FreePrize", "LikePrize", "NextPrize", "PrizeTimer",
            "MayanNative", "MayanEagleWarrior", "MayanSpaniardConqueror", "CelticElvenScout", "CelticDruid",
            "CelticWilliamWallace", "ChinaPeasant", "ChinaSamurai", "ChinaShaolin"
        };

        // Keeps the highest value ever written.
        public static int HighScore
        {
            get { return PlayerPrefs.GetInt(Key + "HighScore"); }
            set { if (value > HighScore) PlayerPrefs.SetInt(Key + "HighScore", value); }
        }

        public static int Coins
        {
            get { return PlayerPrefs.GetInt(Key + "Coins"); }
            set { PlayerPrefs.SetInt(Key + "Coins", value); }
        }

        public static int UnlockedDifficulty
        {
            get { return PlayerPrefs.GetInt(Key + "UnlockedDifficulty"); }
            set { PlayerPrefs.SetInt(Key + "UnlockedDifficulty", value); }
        }

        public static int PrizeTimer
        {
            get { return PlayerPrefs.GetInt(Key + "PrizeTimer"); }
            set { PlayerPrefs.SetInt(Key + "PrizeTimer", value); }
        }

        public static long NextPrize
        {
            get { return long.Parse(PlayerPrefs.GetString(Key + "NextPrize", "0"), CultureInfo.InvariantCulture); }
            set { PlayerPrefs.SetString(Key + "NextPrize", value.ToString(CultureInfo.InvariantCulture)); }
        }

        public static string Purchases
        {
            get { return PlayerPrefs.GetString(Key + "Purchases"); }
            set { PlayerPrefs.SetString(Key + "Purchases", value); }
        }

        // The tutorial prize and the store-page prize wait to be taken once.
        public static bool FreePrize
        {
            get { return GetBool("FreePrize", true); }
            set { SetBool("FreePrize", value); }
        }

        public static bool LikePrize
        {
            get { return GetBool("LikePrize", true); }
            set { SetBool("LikePrize", value); }
        }

        public static bool MayanNative
        {
            get { return GetBool("MayanNative", false); }
            set { SetBool("MayanNative", value); }
        }

        public static bool MayanEagleWarrior
        {
            get { return GetBool("MayanEagleWarrior", false); }
            set { SetBool("MayanEagleWarrior", value); }
        }

        public static bool MayanSpaniardConqueror
        {
            get { return GetBool("MayanSpaniardConqueror", false); }
            set { SetBool("MayanSpaniardConqueror", value); }
        }

        public static bool CelticElvenScout
        {
            get { return GetBool("CelticElvenScout", false); }
            set { SetBool("CelticElvenScout", value); }
        }

        public static bool CelticDruid
        {
            get { return GetBool("CelticDruid", false); }
            set { SetBool("CelticDruid", value); }
        }

        public static bool CelticWilliamWallace
        {
            get { return GetBool("CelticWilliamWallace", false); }
            set { SetBool("CelticWilliamWallace", value); }
        }

        public static bool ChinaPeasant
        {
            get { return GetBool("ChinaPeasant", false); }
            set { SetBool("ChinaPeasant", value); }
        }

        public static bool ChinaSamurai
        {
            get { return GetBool("ChinaSamurai", false); }
            set { SetBool("ChinaSamurai", value); }
        }

        public static bool ChinaShaolin
        {
            get { return GetBool("ChinaShaolin", false); }
            set { SetBool("ChinaShaolin", value); }
        }

        private static bool GetBool(string name, bool defaultValue)
        {
            return PlayerPrefs.GetInt(Key + name, defaultValue ? 1 : 0) == 1;
        }

        private static void SetBool(string name, bool value)
        {
            PlayerPrefs.SetInt(Key + name, value ? 1 : 0);
        }
    }
}
