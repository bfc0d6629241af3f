// Stand-in for the EasyMobile SDK: always-watched rewarded ads, refused purchases, StoreReview, main-thread queue.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace EasyMobile
{
    public enum RewardedAdNetwork { None }

    public enum AdLocation { Default }

    public static class Advertising
    {
        public static event Action<RewardedAdNetwork, AdLocation> RewardedAdCompleted;
        public static event Action<RewardedAdNetwork, AdLocation> RewardedAdSkipped;

        static Advertising()
        {
            // The ad manager subscribes on the main thread at launch: the queue's runner is made
            // there, not later from InternetSyn's background thread.
            Internal.Helper.EnsureRunner();
        }

        public static bool IsRewardedAdReady()
        {
            return true;
        }

        /// <summary>The viewer watches the ad to the end: completion is reported on the next frame.</summary>
        public static void ShowRewardedAd()
        {
            Debug.Log("Advertising: showing a rewarded ad");
            Internal.Helper.RunOnMainThread(() =>
            {
                if (RewardedAdCompleted != null)
                {
                    RewardedAdCompleted(RewardedAdNetwork.None, AdLocation.Default);
                }
            });
        }
    }

    public static class InAppPurchasing
    {
        public static bool IsInitialized()
        {
            return true;
        }

        public static void Purchase(string productName)
        {
            Debug.Log("InAppPurchasing: purchase of " + productName + " refused: not paid");
        }
    }

    public static class StoreReview
    {
        public enum UserAction { Refuse, Postpone, Feedback, Rate }
    }
}

namespace EasyMobile.Internal
{
    public static class Helper
    {
        static readonly List<KeyValuePair<float, Action>> queue = new List<KeyValuePair<float, Action>>();
        static Runner runner;

        /// <summary>Queues the action (from any thread) for the next frame's Update.</summary>
        public static void RunOnMainThread(Action action)
        {
            lock (queue)
            {
                queue.Add(new KeyValuePair<float, Action>(Time.time, action));
                EnsureRunner();
            }
        }

        /// <summary>The hidden object whose Update runs the queue; made on first need.</summary>
        internal static void EnsureRunner()
        {
            if (runner == null)
            {
                GameObject go = new GameObject("[EasyMobile]");
                UnityEngine.Object.DontDestroyOnLoad(go);
                runner = go.AddComponent<Runner>();
            }
        }

        class Runner : MonoBehaviour
        {
            void Update()
            {
                List<KeyValuePair<float, Action>> due;
                lock (queue)
                {
                    // An action queued during this frame waits for the next one.
                    float now = Time.time;
                    due = queue.FindAll(i => i.Key < now);
                    queue.RemoveAll(i => i.Key < now);
                }
                foreach (KeyValuePair<float, Action> item in due)
                {
                    item.Value();
                }
            }
        }
    }
}
