/*
 * Serializable level layout data with no behaviour. Each level holds a list of turns, each turn
 * holds miniturns, and each miniturn names an enemy index, its end positions, tuning parameters
 * and items.
 */
using System.Collections.Generic;
using UnityEngine;
public class LevelManagerPrefab : MonoBehaviour {
    public List<TurnManagerString> turnManagers = new List<TurnManagerString>();
}
[System.Serializable]
public class TurnManagerString
{
    public MiniturnInfoString[] miniturnInfoString;
}
[System.Serializable]
public class MiniturnInfoString
{
    public int enemyIndex;
    public List<Vector2> EndPosition;
    public MiniturnParamsInfoString miniTurnParams;
    public ItemInfoString[] itemInfoList;
}
[System.Serializable]
public class MiniturnParamsInfoString
{
    public int enemyHP;
    public float enemyShootCoolDown;
    public float splineMoveSpeed;
    public bool isTurnBoss;
    public List<BulletInfoString> BulletInfoList;
    public int[] RandomPathIndex;
    public int[] RandomBulletIndex;
    public string[] ListPath;
    /// <summary>
    /// These four values default to -1 unless the serialized data sets them.
    /// </summary>
    public float speedOfEnemyAfterFinishPath = -1f;
    public float radiusAroundEndPosition = -1f;
    public float timeDelayToMoveRandom = -1f;
    public float timeDelayToMoveByPath = -1f;
}
[System.Serializable]
public class BulletInfoString
{
    public int bulletNumber;
    public float bulletSpeed;
    public float bulletAngle;
}
[System.Serializable]
public class ItemInfoString
{
    public int index;
}
