/*
 * Fills a stats window with the player's lifetime statistics and opens or closes it. Each Text
 * field is set in the inspector to one label. ShowStatsWindow plays a pop-up sound, fetches the
 * current statistics object from the PlayerManager singleton, writes each counter into its label
 * and then activates the window. HideStatsWindow plays the same sound and deactivates the window,
 * leaving the labels as they were.
 */
using UnityEngine;

public class UIManager_Stats : Singleton<UIManager_Shop> 
{
    public GameObject statsWindow;
    public UnityEngine.UI.Text cloneCountStat;
    public UnityEngine.UI.Text totalCashEarnedStat;
    public UnityEngine.UI.Text totalCashSpentStat;
    public UnityEngine.UI.Text ragdollDistStat;
    public UnityEngine.UI.Text fallDeathStat;
    public UnityEngine.UI.Text stoneDeathStat;
    public UnityEngine.UI.Text explosionDeathStat;
    public UnityEngine.UI.Text o2DeathStat;
    public UnityEngine.UI.Text suicideDeathStat;
    public UnityEngine.UI.Text tilesMinedStat;
    public UnityEngine.UI.Text deepestLevelStat;
    public UnityEngine.UI.Text ironStat;
    public UnityEngine.UI.Text leadStat;
    public UnityEngine.UI.Text nickelStat;
    public UnityEngine.UI.Text cobaltStat;
    public UnityEngine.UI.Text copperStat;
    public UnityEngine.UI.Text silverStat;
    public UnityEngine.UI.Text goldStat;
    public UnityEngine.UI.Text platinumStat;
    public UnityEngine.UI.Text uraniumStat;
    public UnityEngine.UI.Text diamondStat;
    public UnityEngine.UI.Text amethystStat;
    public UnityEngine.UI.Text sapphireStat;
    public UnityEngine.UI.Text rubyStat;
    public UnityEngine.UI.Text garnetStat;
    public UnityEngine.UI.Text emeraldStat;
    public UnityEngine.UI.Text topazStat;
    public UnityEngine.UI.Text bonesStat;
    public UnityEngine.UI.Text fossilStat;
    public UnityEngine.UI.Text artifactStat;
    public UnityEngine.UI.Text mapStat;
    public UnityEngine.UI.Text boxStat;
    public UnityEngine.UI.Text ladderStat;
    public UnityEngine.UI.Text supportStat;
    public UnityEngine.UI.Text bridgeStat;
    public UnityEngine.UI.Text elevatorStat;
    public UnityEngine.UI.Text explosiveTipStat;
    public UnityEngine.UI.Text energyDrinkStat;
    public UnityEngine.UI.Text prospectorStat;
    public UnityEngine.UI.Text dynamiteStat;
    public UnityEngine.UI.Text teleportStat;
    public UnityEngine.UI.Text parachuteStat;
    public UnityEngine.UI.Text helmetSpikeStat;
    public UnityEngine.UI.Text o2RefillStat;
    public UnityEngine.UI.Text fuelRefillStat;
    public UnityEngine.UI.Text o2StationStat;
    public UnityEngine.UI.Text fuelStationStat;
    public UnityEngine.UI.Text portableStoreStat;

    /// <summary>
    /// Statistics reference set by ShowStatsWindow; it is unset until the first show and is fetched
    /// again on every show, so a replaced statistics object is picked up.
    /// </summary>
    private PlayerStatistics ps;

    /// <summary>
    /// Start and Update do nothing; the window changes only through ShowStatsWindow and
    /// HideStatsWindow.
    /// </summary>
    void Start () 
    {
        
    }
    
    void Update ()
    {
        
    }

	public void ShowStatsWindow()
	{
        // Show and hide play the same sound from the PopUp group.
        SoundManager.PlaySFX(SoundManager.LoadFromGroup("PopUp"));

        // Fetched before any label is written; each line below reads through this reference.
        ps = Singleton<PlayerManager>.Instance.playerStats;

        cloneCountStat.text = ps.cloneCount.ToString();
        // Cash totals get a literal dollar sign with no other formatting, so a total of 1500 shows
        // as $1500.
        totalCashEarnedStat.text = "$"+ps.totalCashEarned.ToString();
        totalCashSpentStat.text = "$"+ps.totalCashSpent.ToString();
        // F2 keeps exactly two decimals, so 7.5 becomes "7.50 METERS"; this unit is a fixed string
        // here, unlike the localized unit in the ragdoll label.
        ragdollDistStat.text = ps.maxRagdollDistance.ToString("F2") + " METERS";
        fallDeathStat.text = ps.totalFallDeaths.ToString();
        stoneDeathStat.text = ps.totalStoneDeaths.ToString();
        explosionDeathStat.text = ps.totalExplosionDeaths.ToString();
        o2DeathStat.text = ps.totalO2Deaths.ToString();
        suicideDeathStat.text = ps.totalSuicideDeaths.ToString();
        tilesMinedStat.text = ps.totalTilesMined.ToString();
        deepestLevelStat.text = ps.deepestLevelMined.ToString();
        // Per-ore mined counts, one label per counter; adding an ore means adding a Text field and
        // a line here.
        ironStat.text = ps.ironMined.ToString();
        leadStat.text = ps.leadMined.ToString();
        nickelStat.text = ps.nickelMined.ToString();
        cobaltStat.text = ps.cobaltMined.ToString();
        copperStat.text = ps.copperMined.ToString();
        silverStat.text = ps.silverMined.ToString();
        goldStat.text = ps.goldMined.ToString();
        platinumStat.text = ps.platinumMined.ToString();
        uraniumStat.text = ps.uraniumMined.ToString();
        diamondStat.text = ps.diamondMined.ToString();
        amethystStat.text = ps.amethystMined.ToString();
        sapphireStat.text = ps.sapphireMined.ToString();
        rubyStat.text = ps.rubyMined.ToString();
        garnetStat.text = ps.garnetMined.ToString();
        emeraldStat.text = ps.emeraldMined.ToString();
        topazStat.text = ps.topazMined.ToString();
        bonesStat.text = ps.bonesMined.ToString();
        fossilStat.text = ps.fossilMined.ToString();
        artifactStat.text = ps.artifactMined.ToString();
        mapStat.text = ps.mapMined.ToString();
        boxStat.text = ps.boxMined.ToString();
        // Equipment usage counts. Field and statistic names do not always match: teleportStat
        // shows teleporterUsed and portableStoreStat shows storeUsed.
        ladderStat.text = ps.ladderUsed.ToString();
        supportStat.text = ps.supportUsed.ToString();
        bridgeStat.text = ps.bridgeUsed.ToString();
        elevatorStat.text = ps.elevatorUsed.ToString();
        explosiveTipStat.text = ps.explosiveTipUsed.ToString();
        energyDrinkStat.text = ps.energyDrinkUsed.ToString();
        prospectorStat.text = ps.prospectorBotUsed.ToString();
        dynamiteStat.text = ps.dynamiteUsed.ToString();
        teleportStat.text = ps.teleporterUsed.ToString();
        parachuteStat.text = ps.parachuteUsed.ToString();
        helmetSpikeStat.text = ps.helmetSpikeUsed.ToString();
        o2RefillStat.text = ps.o2RefillUsed.ToString();
        fuelRefillStat.text = ps.fuelRefillUsed.ToString();
        o2StationStat.text = ps.o2StationUsed.ToString();
        fuelStationStat.text = ps.fuelStationUsed.ToString();
        portableStoreStat.text = ps.storeUsed.ToString();

		// Activated last, after every label holds the fresh value; if any label reference above is
		// unassigned, the exception stops the method and the window does not open.
		statsWindow.SetActive (true);
	}

	/// <summary>
	/// Only deactivates the window; the labels keep their last values until the next
	/// ShowStatsWindow writes them again.
	/// </summary>
	public void HideStatsWindow()
	{
        SoundManager.PlaySFX(SoundManager.LoadFromGroup("PopUp"));

		statsWindow.SetActive (false);
	}
}
