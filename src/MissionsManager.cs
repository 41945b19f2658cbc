/*
 * Runs each city's chain of missions. One integer per city picks both the mission's kind and its
 * difficulty level. StartMission turns that integer into a start value and a target stored on the
 * city, and UpdateMission compares the city's running counters against that target on each call.
 * On completion a cash reward scaled by the city's cash-per-second is paid, the index advances and
 * the next mission starts at once. GameController and GameUI are fetched from the main camera on
 * first use and cached in statics.
 */
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

public class MissionsManager
{
    private static GameController _GameController = null;
    private static GameController GameController { get { if (_GameController == null) { _GameController = Camera.main.GetComponent<GameController>(); } return _GameController; } }
    private static GameUI _GameUI = null;
    private static GameUI GameUI { get { if (_GameUI == null) { _GameUI = Camera.main.GetComponent<GameUI>(); } return _GameUI; } }

    /// <summary>
    /// The index cycles through every type before the level rises: the remainder picks the type,
    /// and the quotient used in RecalculateTarget and CalculateMissionReward is the level, so index
    /// 2 × Max + 3 is level 2 of type 3.
    /// </summary>
    public static eMissionType GetMissionType(int mission)
    {
        return (eMissionType)(mission % (int)eMissionType.Max);
    }

    /// <summary>
    /// Sets MissionStart to the current value of the counter this mission type tracks, and
    /// MissionTarget to that value plus a required amount, so only progress made after the start
    /// counts. The amount grows linearly with level and is capped per type: LootCount at level 5
    /// needs 20 + 15 = 35, so with 100 loot already collected the target is 135.
    /// </summary>
    private static void RecalculateTarget(int mission)
    {
        GameData data = Archon.Instance.GameData;
        int level = mission / (int)eMissionType.Max;
        double cps = ItemsManager.CalculateCPS(data.CurrentCity);

        CityData city = data.CityData[data.CurrentCity];
        double target = 0.0;
        double start = 0;
        switch (GetMissionType(mission))
        {
            case eMissionType.LootCount:
                target = 20 + (level * 3);
                if (target > 500) { target = 500; }
                start = city.LootCollected;
                target += start;
                break;
            case eMissionType.HotLootCount:
                target = 20 + (level * 2);
                if (target > 500) { target = 500; }
                start = city.HotLootCollected;
                target += start;
                break;
            case eMissionType.CounterfeitCount:
                target = 2 + (level * 1);
                if (target > 30) { target = 30; }
                start = city.CounterfeitCollected;
                target += start;
                break;
            case eMissionType.LootChainCount:
                target = 3 + (level * 1);
                if (target > 50) { target = 50; }
                start = city.LootChain;
                target += start;
                break;
            case eMissionType.HotLootChainCount:
                target = 3 + (level * 1);
                if (target > 50) { target = 50; }
                start = city.HotLootChain;
                target += start;
                break;
            case eMissionType.HotLoot0Count:
                target = 2 + (level * 1);
                if (target > 50) { target = 50; }
                start = city.CloseCallsCollected;
                target += start;
                break;
            // Earnings missions apply the cap of 1000 first, then scale by cash-per-second floored
            // at 1, so level 10 with cps 2.5 needs (60 + 30) × 2.5 = 225 cash on top of the
            // lifetime total.
            case eMissionType.LootEarnings:
                target = 60 + (level * 3);
                if (target > 1000) { target = 1000; }
                start = city.LifetimeLootCash;
                target *= cps < 1.0 ? 1.0 : cps;
                target += start;
                break;
            case eMissionType.HotLootEarnings:
                target = 60 + (level * 3);
                if (target > 1000) { target = 1000; }
                start = city.LifetimeHotLootCash;
                target *= cps < 1.0 ? 1.0 : cps;
                target += start;
                break;
        }
        city.MissionStart = start;
        city.MissionTarget = target;
    }

    /// <summary>
    /// Text for one mission type: Description takes the required amount through {0}, and Extra is
    /// an explanation that GetMissionText appends on request.
    /// </summary>
    public class Mission
    {
        public eMissionType Type;
        public string Description;
        public string Extra;
        public Mission(eMissionType type, string description, string extra)
        {
            Type = type;
            Description = description;
            Extra = extra;
        }
    }
    /// <summary>
    /// Indexed by (int)eMissionType, so the entries must stay in the enum's order.
    /// </summary>
    private static Mission[] Missions = new Mission[] { new Mission(eMissionType.LootCount, "Launder {0} loot.", "Any loot that you launder counts towards this mission."),
                                                        new Mission(eMissionType.HotLootCount, "Launder {0} hot loot.", "Only red hot loot that you launder counts towards this mission."),
                                                        new Mission(eMissionType.CounterfeitCount, "Launder {0} counterfeit loot.", "Any yellow counterfeit star loot that you launder counts towards this mission."),
                                                        new Mission(eMissionType.LootChainCount, "Launder {0} loot chains containing 10+ loot.", "A loot chain is 10 or more loot laundered in one tap or click."),
                                                        new Mission(eMissionType.HotLootChainCount, "Launder {0} loot chains containing 10+ hot loot.", "A loot chain is 10 or more loot laundered in one tap or click."),
                                                        new Mission(eMissionType.HotLoot0Count, "Get {0} close calls (hot loot with 0 turns left).", "Close calls are loot with 0 turns left when laundered."),
                                                        new Mission(eMissionType.LootEarnings, "Launder {0} cash from loot.", "Cash from any loot laundered counts towards this mission."),
                                                        new Mission(eMissionType.HotLootEarnings, "Launder {0} cash from hot loot.", "Only cash from red hot loot laundered counts towards this mission."),
                                                      };

    /// <summary>
    /// A negative argument means the city's current mission, and if that is still negative (the -1
    /// used before any mission starts), type 0 is used. The amount shown is MissionTarget minus
    /// MissionStart, which is the total work required rather than what remains, and it reflects
    /// whichever mission last ran RecalculateTarget.
    /// </summary>
    public static string GetMissionText(int mission, bool extra = false)
    {
        GameData data = Archon.Instance.GameData;
        CityData city = data.CityData[data.CurrentCity];

        if (mission < 0) { mission = city.CurrentMission; }
        if (mission < 0) { mission = 0; }

        eMissionType type = MissionsManager.GetMissionType(mission);
        string missionText = string.Empty;
        // Cash amounts go through the one-decimal number formatter, while counts are formatted
        // directly.
        if (type == eMissionType.LootEarnings || type == eMissionType.HotLootEarnings)
        {
            missionText += string.Format(Missions[(int)type].Description, Utils.NumberToStringOnePoint(city.MissionTarget - city.MissionStart));
        }
        else
        {
            missionText += string.Format(Missions[(int)type].Description, (city.MissionTarget - city.MissionStart));
        }
        if (extra)
        {
            missionText += " " + Missions[(int)type].Extra;
        }

        return missionText;
    }

    public static void UpdateMissionText(int mission)
    {
        GameUI.UpdateMission(GetMissionText(mission));
    }

    /// <summary>
    /// The reward is 60 plus 2 per level, capped at 600 before scaling by cash-per-second, then
    /// floored at 10: level 5 with cps 0.1 gives 70 × 0.1 = 7, which is raised to 10. Unlike
    /// targets, cps is not floored at 1 here.
    /// </summary>
    public static double CalculateMissionReward(int mission)
    {
        GameData data = Archon.Instance.GameData;
        double cps = ItemsManager.CalculateCPS(data.CurrentCity);
        double reward = 60 + ((mission / (int)eMissionType.Max) * 2);
        if (reward > 600) { reward = 600; }
        reward *= cps;
        if (reward < 10) { reward = 10; }
        return reward;
    }

    public static void StartMission()
    {
        GameData data = Archon.Instance.GameData;
        CityData city = data.CityData[data.CurrentCity];
        int currentMission = city.CurrentMission;
        eMissionType missionType = GetMissionType(currentMission);

        // RecalculateTarget must run before UpdateMissionText, because the text reads the freshly
        // stored start and target.
        RecalculateTarget(currentMission);
        UpdateMissionText(currentMission);

        city.MissionType = (byte)missionType;
    }

    static float MISSION_WAIT_DURATION = 2.0f;
    static float MissionWaitTime = MISSION_WAIT_DURATION;
    public static void CompleteCurrentMission()
    {
        GameData data = Archon.Instance.GameData;
        CityData city = data.CityData[data.CurrentCity];

        GameUI.UpdateMissionProgress("Completed");
        MissionWaitTime = MISSION_WAIT_DURATION;

        // The reward is computed before CurrentMission is incremented, so it uses the completed
        // mission's level; the value UpdateCash returns is what MissionsCash records and the
        // notification shows.
        double reward = MissionsManager.CalculateMissionReward(city.CurrentMission);
        reward = GameController.UpdateCash(-1, true, 0f, reward, true);  
        data.MissionsCash += reward;

        GameController.ShowNotification("Mission Complete", "You completed a mission in " + CityManager.GetCity(data.CurrentCity).Name + " and earnt " + Utils.NumberToStringOnePoint(reward) + " cash.");

        // Starting the next mission here makes the city's current counters the new start values
        // straight away; ShowTutorial displays the missions tutorial only if that stage is not yet
        // completed and no tutorial is already showing.
        city.CurrentMission++;
        StartMission();
        TutorialManager.ShowTutorial(eTutorialStage.Missions);
    }
    
    public static bool UpdateMission(float dt)
    {
        GameData data = Archon.Instance.GameData;
        CityData city = data.CityData[data.CurrentCity];

        // -1 marks a city whose missions have never started, so the first call begins mission 0.
        if (city.CurrentMission == -1)
        {
            city.CurrentMission++;
            StartMission();
        }

        int currentMission = city.CurrentMission;
        double target = city.MissionTarget;
        bool completed = false;

        eMissionType missionType = GetMissionType(currentMission);
        double remaining = 0;
        // Completion is tested against the absolute target from RecalculateTarget, and remaining
        // is that target minus the counter.
        switch (missionType)
        {
            case eMissionType.LootCount:
                if (city.LootCollected >= target) { completed = true; }
                remaining = target - city.LootCollected;
                break;
            case eMissionType.HotLootCount:
                if (city.HotLootCollected >= target) { completed = true; }
                remaining = target - city.HotLootCollected;
                break;
            case eMissionType.CounterfeitCount:
                if (city.CounterfeitCollected >= target) { completed = true; }
                remaining = target - city.CounterfeitCollected;
                break;
            case eMissionType.LootChainCount:
                if (city.LootChain >= target) { completed = true; }
                remaining = target - city.LootChain;
                break;
            case eMissionType.HotLootChainCount:
                if (city.HotLootChain >= target) { completed = true; }
                remaining = target - city.HotLootChain;
                break;
            case eMissionType.HotLoot0Count:
                if (city.CloseCallsCollected >= target) { completed = true; }
                remaining = target - city.CloseCallsCollected;
                break;
            case eMissionType.LootEarnings:
                if (city.LifetimeLootCash >= target) { completed = true; }
                remaining = target - city.LifetimeLootCash;
                break;
            case eMissionType.HotLootEarnings:
                if (city.LifetimeHotLootCash >= target) { completed = true; }
                remaining = target - city.LifetimeHotLootCash;
                break;
        }
        
        // CompleteCurrentMission writes the progress text and starts the next mission itself, so
        // the return value only tells the caller that a mission just finished.
        if (completed)
        {
            CompleteCurrentMission();
        }
        else
        {
            GameUI.UpdateMissionProgress(Utils.NumberToStringOnePoint(remaining) + " to go");
        }

        return completed;
    }
    
    /// <summary>
    /// CurrentMission goes from -1 to 0 on a city's first start and rises by one per completion, so
    /// it counts finished missions; the -1 of an unstarted city is clamped to 0.
    /// </summary>
    public static int CalculateTotalMissionsComplete()
    {
        GameData data = Archon.Instance.GameData;
        int totalMissions = 0;
        for (int i = 0; i < data.CityData.Count; i++)
        {
            totalMissions += Mathf.Max(data.CityData[i].CurrentMission, 0);
        }
        return totalMissions;
    }

    /// <summary>
    /// Sums the per-entry counts held in GameData.MiniMission.
    /// </summary>
    public static int CalculateTotalSpecialMissionsComplete()
    {
        GameData data = Archon.Instance.GameData;
        int missions = 0;
        for (int i = 0; i < data.MiniMission.Count; i++)
        {
            missions += data.MiniMission[i];
        }
        return missions;
    }
}
