// Stands in for Niobium Studios' daily rewards asset, which no registry serves: a small working
// replacement. DailyRewards sits in the menu scene with its list of day rewards; ClaimPrize, which
// the asset's own claim button calls, hands out at most one reward a day, keeps the day reached and
// the claim's date in PlayerPrefs, and raises onClaimPrize with the day.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace NiobiumStudios
{
    [Serializable]
    public class Reward
    {
        public string unit;
        public int reward;
    }

    public class DailyRewardsCore<T> : MonoBehaviour where T : DailyRewardsCore<T>
    {
        public static T instance;
        public delegate void OnClaimPrize(int day);
        public OnClaimPrize onClaimPrize;
        public List<Reward> rewards = new List<Reward>();

        protected void Awake()
        {
            instance = (T)this;
        }

        /// <summary>The reward of a day, counted from 1.</summary>
        public Reward GetReward(int day)
        {
            return rewards[day - 1];
        }
    }

    public class DailyRewards : DailyRewardsCore<DailyRewards>
    {
        /// <summary>The days follow each other and start again after the last.</summary>
        public void ClaimPrize()
        {
            string today = DateTime.Now.ToString("yyyy-MM-dd");
            if (PlayerPrefs.GetString("DailyRewardsLastClaim") == today)
            {
                Debug.Log("Today's reward is already claimed");
                return;
            }
            int day = PlayerPrefs.GetInt("DailyRewardsDay") % rewards.Count + 1;
            PlayerPrefs.SetInt("DailyRewardsDay", day);
            PlayerPrefs.SetString("DailyRewardsLastClaim", today);
            if (onClaimPrize != null)
                onClaimPrize(day);
        }
    }
}
