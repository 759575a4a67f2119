using SkyGameKit;
using UnityEngine;

/// <summary>
/// The level's tuning values and the player's current upgrade levels, read by the damage rules.
/// </summary>
public class GalaxyLevelConfig : SgkSingleton<GalaxyLevelConfig>
{
    // Indexed by playerKind.
    public int[] StartingPlayerBulletPower;
    public int[] StartingWingmanBulletPower;
    public int BigBombTakeDamage;
    public float WeaponSMaxCoolDownTime;

    /// <summary>
    /// Shot lines of the equipped weapon; GalaxyWeapon sets it.
    /// </summary>
    public int CurrentPlayerWeaponLine = 1;

    /// <summary>
    /// The damage rule counts levels from 1 while the save counts from 0.
    /// </summary>
    public int PlayerCurrentLevel
    {
        get { return PersistentSingleton<SaveInfoController>.Instance.GetGameInfoWithInteger("PlayerCurrentLevel") + 1; }
    }

    public int WingmanCurrentLevel
    {
        get { return PersistentSingleton<SaveInfoController>.Instance.GetGameInfoWithInteger("WingManCurrentLevel"); }
    }
}
