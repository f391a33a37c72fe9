// Stand-in for CloudOnce's Cloud (Trollpants.CloudOnce): a local sign-in that succeeds, storage kept in PlayerPrefs.
using System;
using UnityEngine;

namespace Trollpants.CloudOnce
{
    public static class Cloud
    {
        public static event Action OnInitializeComplete;
        public static event Action<bool> OnCloudLoadComplete;
        public static event Action<string[]> OnNewCloudValues;

        public static bool IsSignedIn { get; private set; }

        public static void Initialize(bool cloudSaveEnabled, bool autoSignIn, bool autoCloudLoad)
        {
            Debug.Log("Cloud: initialized");
            if (autoSignIn)
                SignIn(cloudSaveEnabled && autoCloudLoad, null);
            if (OnInitializeComplete != null)
                OnInitializeComplete();
        }

        public static void SignIn(bool autoCloudLoad, Action<bool> callback)
        {
            // Sign-in always succeeds at once here; CloudOnce signs in through the platform's game
            // service, which can fail.
            IsSignedIn = true;
            Debug.Log("Cloud: signed in as the local player");
            if (callback != null)
                callback(true);
            // The cloud is this device's PlayerPrefs, so a load finds them as they are.
            if (autoCloudLoad && OnCloudLoadComplete != null)
                OnCloudLoadComplete(true);
        }

        public static void SignOut()
        {
            IsSignedIn = false;
            Debug.Log("Cloud: signed out");
        }

        public static class Storage
        {
            public static void Save()
            {
                // Only saves PlayerPrefs on this device; CloudOnce also uploads to cloud save.
                PlayerPrefs.Save();
            }

            public static void DeleteAll()
            {
                foreach (string name in CloudVariables.Names)
                    PlayerPrefs.DeleteKey(CloudVariables.Key + name);
                Debug.Log("Cloud: cloud variables deleted");
            }
        }

        public static class Achievements
        {
            public static void ShowOverlay()
            {
                string text = "Cloud: achievements overlay:";
                foreach (UnifiedAchievement a in Trollpants.CloudOnce.Achievements.All)
                    text += " " + a.Id + (a.IsUnlocked ? " unlocked," : " " + a.Progress + "%,");
                Debug.Log(text.TrimEnd(','));
            }
        }
    }
}
