/*
 * Singleton hook for a challenge and leaderboard service. It exposes events for challenge start,
 * challenge end and claimed coin rewards.
 */
using System.Collections.Generic;
using RalvoTo.Plugins.Utils;
using UnityEngine;

namespace RalvoTo.Plugins.Social
{
    public class HeyplayController : SingletonInstance<HeyplayController>
    {
        public event System.Action<int> ChallengeStarted;
        public event System.Action<int> ChallengeEnded;
        public event System.Action<int> CoinsRewardClaimed;

        /// <summary>
        /// Keys used to look up values in reward dictionaries, editable in the Inspector.
        /// </summary>
        [SerializeField]
        private string _LeaderboardID = "leaderboard-id";
        [SerializeField]
        private string _AwardCoinsKey = "AwardCoins";
        [SerializeField]
        private string _ChallengeTypeKey = "Type";
        [SerializeField]
        private string _GameScoreKey = "Score";

        void Start()
        {
        }

        /// <summary>
        /// Reads the value under _AwardCoinsKey through ToString and int.TryParse. A missing key,
        /// unparsable text or a count of zero or less raises nothing; otherwise CoinsRewardClaimed
        /// fires if it has subscribers.
        /// </summary>
        private void OnRewardClaimed(Dictionary<string, object> reward)
        {
            if (reward.ContainsKey(_AwardCoinsKey))
            {
                string coins = reward[_AwardCoinsKey].ToString();
                int coinsGot = 0;
                int.TryParse(coins, out coinsGot);
                if (coinsGot > 0)
                {
                    if (CoinsRewardClaimed != null)
                    {
                        CoinsRewardClaimed(coinsGot);
                    }
                }
            }
        }

        private void OnChallengeFailedToStart(string status)
        {
            Debug.Log(status);
        }

        public void GameOver(int score)
        {
        }

        public void GameStart()
        {
        }

        public void OpenLeaderboard()
        {
        }
    }
}
