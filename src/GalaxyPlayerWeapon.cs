/*
 * Manages the player's guns. Init stops every gun, sets a starting WeaponInfo and a max
 * WeaponInfo, and subscribes to the game state to equip the current gun on Battle and stop it on
 * EndAnimationVictory. Picked-up items are matched to guns by the first run of digits in their
 * names. A matching number upgrades the current gun; another number switches to the first gun
 * whose name contains it. A "Max" item applies maxInfo for a configured time, during which
 * ordinary upgrades only raise the stored line count.
 */
using SkyGameKit;
using System.Collections;
using System.Collections.Generic;
using System.Text.RegularExpressions;
using UniRx;
using UnityEngine;

public class GalaxyPlayerWeapon : MonoBehaviour
{
    /// <summary>
    /// guns[0] is the starting gun, so the array must have at least one entry.
    /// </summary>
    [SerializeField] GalaxyWeapon[] guns;
    GalaxyWeapon currentWeapon;
    WeaponInfo currentWeaponInfo;
    WeaponInfo maxInfo;
    const string numberString = "0123456789";
    bool isMaxWeapon;
    Coroutine maxLineCoroutine;

    void Start()
    {
        Init();
    }

    public void Init()
    {
        foreach (GalaxyWeapon gun in guns)
        {
            gun.StopShot();
        }
        // The line count raised by upgrades lives in this field rather than in a gun, and every
        // equipped gun is given it, so it carries over across weapon switches.
        currentWeaponInfo = new WeaponInfo(1, 3, false);
        maxInfo = new WeaponInfo(5, 3, false);
        currentWeapon = guns[0];

        SgkSingleton<GalaxyGameManager>.Instance.CurrentGameState
            .Where(x => x == GameState.Battle)
            .Subscribe(state =>
            {
                EquipWeapon(currentWeapon);
            });

        SgkSingleton<GalaxyGameManager>.Instance.CurrentGameState
            .Where(x => x == GameState.EndAnimationVictory)
            .Subscribe(state =>
            {
                currentWeapon.StopShot();
            });
    }

    public void PickUpItem(string itemName)
    {
        if (!SgkSingleton<GalaxyGameManager>.Instance.inBattle) return;
        string itemNumberString = GetNumberOfName(itemName);
        string currentWeaponNumberString = GetNumberOfName(currentWeapon.name);

        // For example, item "Item2" with gun "Gun2" gives "2" on both sides and upgrades the gun.
        // Item "Item3" switches to the first listed gun whose name contains "3", which would also
        // match "Gun13".
        if (itemNumberString == currentWeaponNumberString)// same number
        {
            UpgradeWeapon(itemName);
        }
        else
        {
            foreach (GalaxyWeapon gun in guns)
            {
                // If no gun name contains the number, the current weapon is left as it is.
                if (gun.name.Contains(itemNumberString))
                {
                    SwitchWeapon(gun);
                    break;
                }
            }
        }
    }

    public void SwitchWeapon(GalaxyWeapon weapon)
    {
        if (currentWeapon != null)
        {
            currentWeapon.StopShot();
        }

        EquipWeapon(weapon);
        // Equipping is repeated one frame later, so the gun's info and shooting are set again
        // after the frame in which the switch happened.
        Observable.TimerFrame(1)
            .Subscribe(_ =>
            {
                EquipWeapon(weapon);
            });
    }

    public void UpgradeWeapon(string itemName)
    {
        // This check is repeated because UpgradeWeapon is public and can be called without going
        // through PickUpItem.
        if (!SgkSingleton<GalaxyGameManager>.Instance.inBattle) return;

        if (itemName.Contains("Max"))
        {
            // A new max item starts the period again, so the earlier one may not end it.
            if (maxLineCoroutine != null)
                StopCoroutine(maxLineCoroutine);
            maxLineCoroutine = StartCoroutine(CoroutinePlayMaxLine());
            isMaxWeapon = true;
            currentWeapon.StartShot();
        }
        else
        {
            // The count still rises during a max period and is applied when CoroutinePlayMaxLine
            // ends.
            currentWeaponInfo.shotLineCount++;
            if (!isMaxWeapon)
            {
                currentWeapon.UpdateWeaponInfo(currentWeaponInfo);
                currentWeapon.StartShot();
            }
        }
    }

    IEnumerator CoroutinePlayMaxLine()
    {
        currentWeapon.UpdateWeaponInfo(maxInfo);
        yield return new WaitForSeconds(SgkSingleton<GalaxyLevelConfig>.Instance.WeaponSMaxCoolDownTime);
        isMaxWeapon = false;
        // Once the configured time has passed, the current gun returns to the accumulated normal
        // info.
        currentWeapon.UpdateWeaponInfo(currentWeaponInfo);
        currentWeapon.StartShot();
    }

    void EquipWeapon(GalaxyWeapon weapon)
    {
        currentWeapon = weapon;
        currentWeapon.UpdateWeaponInfo(currentWeaponInfo);
        currentWeapon.StartShot();
    }

    string GetNumberOfName(string name)
    {
        // Returns the first run of digits, so "Bullet12Gun" gives "12", and a name with no digits
        // gives an empty string.
        return Regex.Match(name, @"\d+").Value;
    }

}
