/*
 * Runs a normal enemy's guns. InitEnemyGunInfo applies bullet setups and the cooldown to every
 * shot and records which guns may be chosen. SwitchGun picks one of them and starts it after the
 * cooldown, and StopShootingCurrentGun stops a gun and picks the next. OnEnable, InitEnemyGunInfo
 * and SwitchGun return at once when isBoss is set.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using SkyGameKit;

public class GalaxyEnemyShooting : MonoBehaviour
{
    public EnemyAnimation thisEnemyAnim;
    public List<UbhShotCtrl> gunList;
    public List<BulletInfoString> bulletInfoList;
    public bool isBoss;

    private float coolDown;

    private int currentGunIndex;
    private Coroutine shootCoroutine;

    /// <summary>
    /// Holds indexes into gunList. Entries are appended without clearing, and a duplicate entry
    /// makes that gun more likely to be picked.
    /// </summary>
    public List<int> gunIndexToRandom = new List<int>();

    private void OnEnable()
    {
        if (isBoss)
            return;
        StopShooting();
    }

    public void InitEnemyGunInfo(List<BulletInfoString> bulletInfoList, int[] randomBulletIndex, float coolDown)
    {
        if (isBoss)
            return;
        // Entry i of bulletInfoList configures every shot of gunList[i], so gunList needs at least
        // as many entries.
        for (int i = 0; i < bulletInfoList.Count; i++)
        {
            foreach (UbhShotCtrl.ShotInfo shotInfo in gunList[i].m_shotList)
            {
                shotInfo.m_shotObj.gameObject.GetComponent<GalaxyBaseShotSetup>().ApplyBulletInfo(bulletInfoList[i]);
                shotInfo.m_shotObj.gameObject.GetComponent<GalaxyBaseShotSetup>().RandomBullet();
                shotInfo.m_afterDelay = coolDown;
            }
        }

        foreach (int index in randomBulletIndex)
        {
            gunIndexToRandom.Add(index);
        }

        this.coolDown = coolDown;
    }

    public void SwitchGun()
    {
        if (isBoss)
            return;
        if (gunIndexToRandom.Count == 0)
            return;
        // The integer Random.Range excludes its upper bound, so every entry can be chosen.
        if (gunIndexToRandom.Count > 1)
            currentGunIndex = gunIndexToRandom[Random.Range(0, gunIndexToRandom.Count)];
        else
            currentGunIndex = gunIndexToRandom[0];
        // Only the latest coroutine is kept for StopShooting to cancel.
        shootCoroutine = StartCoroutine(StartShooting(gunList[currentGunIndex]));
    }

    IEnumerator StartShooting(UbhShotCtrl gun)
    {
        // The attack animation plays together with the gun, after the cooldown.
        yield return new WaitForSeconds(coolDown);
        gun.StartShotRoutine();
        thisEnemyAnim.EnemyAttack();
    }

    public void StopShootingCurrentGun(UbhShotCtrl gun)
    {
        gun.StopShotRoutine();
        SwitchGun();
    }

    public void StopShooting()
    {
        if (shootCoroutine != null)
        {
            StopCoroutine(shootCoroutine);
        }
        foreach (UbhShotCtrl gun in gunList)
        {
            gun.StopShotRoutine();
        }
    }

    public void PlayShootingSound()
    {
        PersistentSingleton<GalaxySoundManager>.Instance.PlaySound(SoundType.Enemy_Shoot);
    }

}
