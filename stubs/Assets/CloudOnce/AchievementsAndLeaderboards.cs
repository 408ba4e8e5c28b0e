// Stands in for the classes CloudOnce generates from the game's cloud settings: CloudOnce.Achievements
// and CloudOnce.Leaderboards, the game's achievements and leaderboards.
namespace CloudOnce
{
    public static class Achievements
    {
        public static UnifiedAchievement NewbieMiner { get; } = new UnifiedAchievement("NewbieMiner");
        public static UnifiedAchievement SkilledMiner { get; } = new UnifiedAchievement("SkilledMiner");
        public static UnifiedAchievement ProMiner { get; } = new UnifiedAchievement("ProMiner");
        public static UnifiedAchievement MasterMiner { get; } = new UnifiedAchievement("MasterMiner");
        public static UnifiedAchievement AsteroidMiner { get; } = new UnifiedAchievement("AsteroidMiner");
        public static UnifiedAchievement MoonMiner { get; } = new UnifiedAchievement("MoonMiner");
        public static UnifiedAchievement StarMiner { get; } = new UnifiedAchievement("StarMiner");
        public static UnifiedAchievement PlutoMiner { get; } = new UnifiedAchievement("PlutoMiner");
        public static UnifiedAchievement CheeseMiner { get; } = new UnifiedAchievement("CheeseMiner");
        public static UnifiedAchievement MarsMiner { get; } = new UnifiedAchievement("MarsMiner");
        public static UnifiedAchievement MinerFling { get; } = new UnifiedAchievement("MinerFling");
    }

    public static class Leaderboards
    {
        public static UnifiedLeaderboard TopMiners { get; } = new UnifiedLeaderboard("TopMiners");
        public static UnifiedLeaderboard TopEarners { get; } = new UnifiedLeaderboard("TopEarners");
        public static UnifiedLeaderboard FarthestRagDollFling { get; } = new UnifiedLeaderboard("FarthestRagDollFling");
    }
}
