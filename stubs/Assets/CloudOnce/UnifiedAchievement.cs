// Stands in for CloudOnce (Trollpants Game Studio)'s UnifiedAchievement: one achievement, kept in memory.
using UnityEngine;

namespace CloudOnce
{
    public class UnifiedAchievement
    {
        public UnifiedAchievement(string id)
        {
            ID = id;
        }

        public string ID { get; private set; }

        public bool IsUnlocked { get; private set; }

        public void Unlock()
        {
            Debug.Log("CloudOnce: achievement " + ID + (IsUnlocked ? " unlocked (already)" : " unlocked"));
            IsUnlocked = true;
        }
    }
}
