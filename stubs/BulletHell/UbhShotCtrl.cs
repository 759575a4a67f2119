// Stand-in for the bullet-pattern plug-in: a shot controller fires its shots in turn, waiting
// each shot's delay, until stopped. No bullets fly here: each shot is counted.
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class UbhShotCtrl : MonoBehaviour
{
    [Serializable]
    public class ShotInfo
    {
        public UbhBaseShot m_shotObj;
        public float m_afterDelay;
    }

    public List<ShotInfo> m_shotList = new List<ShotInfo>();
    Coroutine routine;
    public bool shooting { get; private set; }

    public void StartShotRoutine()
    {
        if (shooting || !gameObject.activeInHierarchy) return;
        shooting = true;
        Debug.Log($"[gun] {name} fires");
        routine = StartCoroutine(ShotRoutine());
    }

    public void StopShotRoutine()
    {
        if (!shooting) return;
        shooting = false;
        StopCoroutine(routine);
        Debug.Log($"[gun] {name} stops");
    }

    IEnumerator ShotRoutine()
    {
        while (true)
            foreach (ShotInfo shot in m_shotList.ToArray())
            {
                shot.m_shotObj.Shot();
                yield return new WaitForSeconds(Math.Max(shot.m_afterDelay, Engine.Step60));
            }
    }

    void OnDisable() => shooting = false;
}

public class UbhBaseShot : MonoBehaviour
{
    public int m_bulletNum = 1;
    public float m_bulletSpeed = 5;
    public float m_angle;
    public GameObject m_bulletPrefab;
    public int shotCount;

    public void Shot() => shotCount++;
}
