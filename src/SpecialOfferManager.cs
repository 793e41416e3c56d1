/*
 * Runs a one-time timed offer for one of three superior upgrades, stored through ES under an
 * end-date key and a type key. ShouldRunSpecialOffer allows a launch only when level 1-6 has a
 * star, no end date has been saved and at least one of the three upgrades is unowned.
 * LaunchSpecialOffer saves the end time and picks a random unowned upgrade. The end time is cached
 * after it is first loaded.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class SpecialOfferManager
{
    const string keyEnd = "SpecialOfferEndDate";
    const string keyType = "SpecialOfferType";
    public const string SpecialOfferAvailableAfterLevel = "1-6";
    /// <summary>
    /// Loaded from ES on the first read of EndTime and kept for later reads.
    /// </summary>
    static DateTime? _endTime = null;
    static DateTime? EndTime { get {
        return _endTime ?? (_endTime = ES.LoadDateTime(keyEnd));
    } }
    public static bool ShouldRunSpecialOffer()
    {
        if(LevelStarsPersistance.Get(SpecialOfferAvailableAfterLevel).StarCount == 0)
            return false;
		
        if(ES.Exists(keyEnd))
            return false;

        if(InventoryManager.HasOwned(UpgradeItemType.SuperiorRewardWheel) &&
           InventoryManager.HasOwned(UpgradeItemType.SuperiorSupply) &&
           InventoryManager.HasOwned(UpgradeItemType.SuperiorWealth))
            return false;
        
        return true;
    }

    public static void LaunchSpecialOffer()
    {
        // TimeSpan(0,12,16) means 0 hours, 12 minutes and 16 seconds after the current UTC time.
        ES.Save(keyEnd, DateTime.UtcNow.Add(new TimeSpan(0,12,16)));
		
		var list = new List<UpgradeItemType>();
        if(!InventoryManager.HasOwned(UpgradeItemType.SuperiorRewardWheel))
            list.Add(UpgradeItemType.SuperiorRewardWheel);
        if(!InventoryManager.HasOwned(UpgradeItemType.SuperiorSupply))
            list.Add(UpgradeItemType.SuperiorSupply);
        if(!InventoryManager.HasOwned(UpgradeItemType.SuperiorWealth))
            list.Add(UpgradeItemType.SuperiorWealth);

		// The integer Range leaves out its upper bound, so with two unowned upgrades the index is
		// 0 or 1.
		var randomIndex = UnityEngine.Random.Range(0, list.Count);
        var type = list[randomIndex];
        ES.Save(keyType, type); 
    }
    
    public static UpgradeItemType GetOfferType()
    {
        // SuperiorWealth is passed as the default value for this key.
        return ES.LoadEnum<UpgradeItemType>(keyType, UpgradeItemType.SuperiorWealth);
    }

    public static bool IsOfferActive()
    {
        var timespan = GetTimeUntilEndOfOffer();
        // The offer is active only while an end date is stored and still lies in the future.
        return ES.Exists(keyEnd) && timespan != null && timespan > TimeSpan.Zero;
    }
    
    public static TimeSpan? GetTimeUntilEndOfOffer()
    {
        return EndTime.HasValue ? EndTime.Value - DateTime.UtcNow : (TimeSpan?)null;
    }
}
