/*
 * Runs one player gun from a WeaponInfo upgrade. UpdateWeaponInfo clamps the requested line count
 * to the gun's shot controllers and copies it into GalaxyLevelConfig.CurrentPlayerWeaponLine.
 * StartShot then runs the first shotLineCount controllers and stops the rest, so a count set while
 * firing applies only at the next StartShot. StopShot halts every controller.
 */
using SkyGameKit;
using UnityEngine;

public class WeaponInfo
{
    public int shotLineCount;
    public int bulletLevel;
    public bool isMax;

    public WeaponInfo(int shotLineCount, int bulletLevel, bool isMax)
    {
        this.shotLineCount = shotLineCount;
        this.bulletLevel = bulletLevel;
        this.isMax = isMax;
    }
}

/// <summary>
/// A player gun. Its name carries the number that items match; of its shot lines, the first
/// shotLineCount fire.
/// </summary>
public class GalaxyWeapon : MonoBehaviour
{
    [SerializeField] private UbhShotCtrl[] shotLines;
    private int shotLineCount = 1;

    public void UpdateWeaponInfo(WeaponInfo info)
    {
        // With three shot lines, a count of 5 becomes 3 and a count of 0 becomes 1.
        shotLineCount = Mathf.Clamp(info.shotLineCount, 1, shotLines.Length);
        SgkSingleton<GalaxyLevelConfig>.Instance.CurrentPlayerWeaponLine = shotLineCount;
    }

    public void StartShot()
    {
        Debug.Log("[weapon] " + name + " fires " + shotLineCount + " lines");
        for (int i = 0; i < shotLines.Length; i++)
        {
            // Lines beyond the count are stopped so that a lowered count silences lines that an
            // earlier StartShot left running.
            if (i < shotLineCount)
                shotLines[i].StartShotRoutine();
            else
                shotLines[i].StopShotRoutine();
        }
    }

    public void StopShot()
    {
        foreach (UbhShotCtrl line in shotLines)
        {
            line.StopShotRoutine();
        }
    }
}
