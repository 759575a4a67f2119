// Stand-in for the bullet-pattern plug-in: a shot controller fires its shots in turn, waiting
// each shot's delay, until stopped, or once when it does not loop. No bullets fly here: each shot
// is counted.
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

    /// <summary>A method set in the inspector, sent by name to its object.</summary>
    [Serializable]
    public class Listener
    {
        public GameObject m_receiver;
        public string m_method;

        public void Send(object value = null)
        {
            if (m_receiver != null) m_receiver.SendMessage(m_method, value);
        }
    }

    public List<ShotInfo> m_shotList = new List<ShotInfo>();
    // A looping controller fires its shot list until stopped; one that does not loop fires it once,
    // then tells m_shotRoutineFinished, passing itself.
    public bool m_loop = true;
    public Listener m_shotFired = new Listener();
    public Listener m_shotRoutineFinished = new Listener();
    Coroutine routine;
    public bool shooting { get; private set; }

    public void StartShotRoutine()
    {
        if (shooting || !gameObject.activeInHierarchy) return;
        shooting = true;
        Debug.Log($"[gun] {Owner}{name} fires");
        routine = StartCoroutine(ShotRoutine());
    }

    public void StopShotRoutine()
    {
        if (!shooting) return;
        shooting = false;
        StopCoroutine(routine);
        Debug.Log($"[gun] {Owner}{name} stops");
    }

    IEnumerator ShotRoutine()
    {
        do
            foreach (ShotInfo shot in m_shotList.ToArray())
            {
                shot.m_shotObj.Shot();
                m_shotFired.Send();
                yield return new WaitForSeconds(Math.Max(shot.m_afterDelay, Engine.Step60));
            }
        while (m_loop);
        shooting = false;
        Debug.Log($"[gun] {Owner}{name} done");
        m_shotRoutineFinished.Send(this);
    }

    void OnDisable() => shooting = false;

    // The object that holds the gun, so that the guns of two enemies can be told apart.
    string Owner => transform.parent != null ? transform.parent.name + "/" : "";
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
