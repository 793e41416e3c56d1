/*
 * Tracks a shop free roll that becomes available one hour after the last one. The last roll time
 * is saved through ES under one key and cached in a nullable static, so storage is read at most
 * once per run and written on every set.
 */
using System;

public class FreeRollsManager
{
    private static TimeSpan shopRollInterval = new TimeSpan(0, 1, 0, 0);
    private static DateTime? _lastShopRollTime;

    private static DateTime LastShopRollTime
    {
        get
        {
            if (!_lastShopRollTime.HasValue)
            {
                _lastShopRollTime = ES.LoadDateTime("FreeRollLastShopRoll", DateTime.MinValue);
            }
            return _lastShopRollTime.Value;
        } 
        set
        {
            _lastShopRollTime = value;
            ES.Save("FreeRollLastShopRoll", _lastShopRollTime.Value);
        }
    }

    public static TimeSpan? GetTimeUntilShopFreeRoll()
    {
        // Before any save, the default DateTime.MinValue makes elapsed huge, so a roll is
        // available and null is returned. Forty minutes after a roll, this returns twenty minutes.
        var elapsed = DateTime.Now - LastShopRollTime;
        if (elapsed > shopRollInterval)
        {
            return null;
        }

        return shopRollInterval - elapsed;
    }
    
    public static void SetShopFreeRollToNow()
    {
        LastShopRollTime = DateTime.Now;
    }
}
