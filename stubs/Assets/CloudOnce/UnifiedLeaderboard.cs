// Stands in for CloudOnce (Trollpants Game Studio)'s UnifiedLeaderboard: one leaderboard, kept in memory
// as the best score submitted.
using UnityEngine;

namespace CloudOnce
{
    public class UnifiedLeaderboard
    {
        public UnifiedLeaderboard(string id)
        {
            ID = id;
        }

        public string ID { get; private set; }

        /// <summary>The best score submitted so far (0 before any).</summary>
        public long HighScore { get; private set; }

        public void SubmitScore(long score)
        {
            if (score > HighScore)
                HighScore = score;
            Debug.Log("CloudOnce: score " + score + " submitted to " + ID + " (best " + HighScore + ")");
        }
    }
}
