// Stand-in for the Leaderboards class CloudOnce generates for this game: the best submitted score kept in PlayerPrefs, logged.
using System;
using UnityEngine;

namespace Trollpants.CloudOnce
{
    public static class Leaderboards
    {
        public static readonly UnifiedLeaderboard Score = new UnifiedLeaderboard("Score");
    }

    public class UnifiedLeaderboard
    {
        private readonly string id;

        internal UnifiedLeaderboard(string id)
        {
            this.id = id;
        }

        private string Key
        {
            get { return "CloudOnce.Leaderboard." + id; }
        }

        public void SubmitScore(long score, Action<bool> onComplete)
        {
            if (score > long.Parse(PlayerPrefs.GetString(Key, "0")))
                PlayerPrefs.SetString(Key, score.ToString());
            Debug.Log("Leaderboard " + id + ": submitted " + score + ", best " + PlayerPrefs.GetString(Key));
            // The callback gets true at once; CloudOnce reports the result of the platform's
            // submission.
            if (onComplete != null)
                onComplete(true);
        }

        public void ShowOverlay()
        {
            Debug.Log("Cloud: leaderboard overlay: " + id + ", best " + PlayerPrefs.GetString(Key, "0"));
        }
    }
}
