/*
 * Drives one pooled enemy. Restart resets hit points from the turn parameters, scaled by play
 * mode. It then either drops a boss from above into a side-to-side patrol, or runs a spline path
 * that ends in a tween to endPoint followed by a random wander around that spot. The collider and
 * GalaxyEnemyShooting are switched on only when path movement really starts. OnTakeDamage turns
 * negative damage codes into real amounts before passing them to BaseEnemy, and Die scores, plays
 * a sound and drops gems and items only while the transform is still spawned in the enemy pool.
 * Timers and the wander loop are held in compositeDisposable, which Die clears and OnDestroy
 * disposes.
 */
using UnityEngine;
using System;
using SkyGameKit;
using UniRx;
using UniRx.Triggers;
using DG.Tweening;
using PathologicalGames;
using Random = UnityEngine.Random;

public class GalaxyEnemy : BaseEnemy
{
    /// <summary>
    /// Gem prefabs are looked up in the item pool by this prefix plus a one-based index.
    /// </summary>
    private const string GEM_PREFIX_NAME = "Itemgem_";
    public MiniturnParamsInfoString miniturnParams;
    public GalaxyEnemyShooting enemyShooting;
    public SWS.PathManager path;
    public Vector2 endPoint;
    public ItemName itemName;
    /// <summary>
    /// Assigning a new subscription to this disposes the one it held, so calling MoveRandom again
    /// leaves only one wander loop running.
    /// </summary>
    private UniRx.SerialDisposable moveRandomDisposable = new SerialDisposable();
    public CompositeDisposable compositeDisposable = new CompositeDisposable();

    private Vector3 stopPathPosition;
    private Transform thisTrans;
    /// <summary>
    /// Each entry of zero or more spawns one gem on death; negative entries are skipped.
    /// </summary>
    public int[] gemList;
    public float speed = 1.5f;
    public float radius = 1.5f;

    private int wingmanBulletDame;
    private int startingPlayerBulletPower;
    private BoxCollider2D thisCollider;
    private Tweener moveToEnd;

    private void Awake()
    {
        enemyShooting = GetComponent<GalaxyEnemyShooting>();
        thisTrans = transform;
        startingPlayerBulletPower = SgkSingleton<GalaxyLevelConfig>.Instance.StartingPlayerBulletPower[PersistentSingleton<GameStatistics>.Instance.playerKind];
        // Wingman damage is the base power plus 10% of it per wingman level, truncated: a base of
        // 20 at level 3 gives 20 + (int)(20 * 0.1 * 3) = 26. It is computed once in Awake, so a
        // pooled instance keeps the value from its creation.
        wingmanBulletDame = SgkSingleton<GalaxyLevelConfig>.Instance.StartingWingmanBulletPower[PersistentSingleton<GameStatistics>.Instance.playerKind] + (int)(SgkSingleton<GalaxyLevelConfig>.Instance.StartingWingmanBulletPower[PersistentSingleton<GameStatistics>.Instance.playerKind] * 0.1 * SgkSingleton<GalaxyLevelConfig>.Instance.WingmanCurrentLevel);
        thisCollider = GetComponent<BoxCollider2D>();
    }

    public override void Restart()
    {
        // Kills the end-point tween left from a previous life, so a reused enemy is not still
        // pulled toward the old endPoint.
        if (moveToEnd != null)
        {
            moveToEnd.Kill();
        }
        maxHP = miniturnParams.enemyHP;
        // Mode 1 doubles and mode 2 quadruples the configured HP, so enemyHP 100 becomes 200 or
        // 400; any other mode keeps it as is.
        if (PersistentSingleton<GameStatistics>.Instance.gamePlayMode == 1)
        {
            maxHP = maxHP * 2;
        }
        else if(PersistentSingleton<GameStatistics>.Instance.gamePlayMode == 2)
        {
            maxHP = maxHP * 4;
        }
        currentHP = maxHP;
        base.Restart();
        if (thisCollider != null)
        {
            // The collider stays off until path movement starts, here or in DelayMoveByPath, or until
            // the boss ends its descent. This keeps the enemy from being hit while it waits.
            thisCollider.enabled = false;
        }
        // A negative parameter keeps whatever speed or radius the component already has.
        if (miniturnParams.speedOfEnemyAfterFinishPath >= 0)
            speed = miniturnParams.speedOfEnemyAfterFinishPath;
        if (miniturnParams.radiusAroundEndPosition >= 0)
            radius = miniturnParams.radiusAroundEndPosition;
        if (miniturnParams.isTurnBoss)
        {
            // The boss starts at y = 8 above its end point and tweens down in one second; only
            // when that tween completes does it become hittable and start patrolling.
            thisTrans.position = new Vector3(endPoint.x, 8, 0);
            Vector3 endPos = new Vector3(endPoint.x, endPoint.y, 0);
            thisTrans.DOMove(endPos, 1).OnComplete(() =>
            {
                if (thisCollider != null)
                {
                    thisCollider.enabled = true;
                }
                MovePatrol();
            });
        }
        else
        {
            #region spline
            M_SplineMove.speed = miniturnParams.splineMoveSpeed;
            M_SplineMove.SetPath(path);
            if (miniturnParams.timeDelayToMoveByPath > 0)
            {
                // A near-zero speed holds the enemy almost still at the start of the path until
                // the timer calls DelayMoveByPath.
                M_SplineMove.ChangeSpeed(0.001f);
                // The timer is added to compositeDisposable, so a Die before it fires cancels it.
                Observable.Timer(TimeSpan.FromSeconds(miniturnParams.timeDelayToMoveByPath))
                    .Subscribe(_ => DelayMoveByPath())
                    .AddTo(compositeDisposable);
            }
            else
            {
                M_SplineMove.ChangeSpeed(miniturnParams.splineMoveSpeed);
                if (thisCollider != null)
                {
                    thisCollider.enabled = true;
                }
                enemyShooting.SwitchGun();
            }
            // When the last waypoint is reached, the enemy tweens to endPoint in two seconds and
            // then starts wandering, after timeDelayToMoveRandom seconds if that is positive. The
            // tween is kept in moveToEnd so the next Restart can kill it.
            M_SplineMove.events[path.GetWaypointCount() - 1].AddListener(() =>
            {
                moveToEnd = thisTrans.DOMove(endPoint, 2).OnComplete(() =>
                {
                    if (miniturnParams.timeDelayToMoveRandom > 0)
                    {
                        Observable.Timer(TimeSpan.FromSeconds(miniturnParams.timeDelayToMoveRandom))
                            .Subscribe(_ => MoveRandom())
                            .AddTo(compositeDisposable);
                    }
                    else
                    {
                        MoveRandom();
                    }
                });
            });
            #endregion
        }
    }

    /// <summary>
    /// Does the same as the no-delay branch of Restart: restores the spline speed, enables the
    /// collider and starts the guns.
    /// </summary>
    private void DelayMoveByPath()
    {
        M_SplineMove.ChangeSpeed(miniturnParams.splineMoveSpeed);
        if (thisCollider != null)
        {
            thisCollider.enabled = true;
        }
        enemyShooting.SwitchGun();
    }

    /// <summary>
    /// Each frame moves toward a target at speed units per second. Within 0.1 units of it, a new
    /// target is drawn around the spot where wandering began. The first target is the current
    /// position, so a real target is picked on the first frame.
    /// </summary>
    public void MoveRandom()
    {
        stopPathPosition = thisTrans.position;
        Vector3 targetPosition = stopPathPosition;
        moveRandomDisposable.Disposable = this.UpdateAsObservable()
            .Subscribe(x =>
            {
                if (Vector3.Distance(thisTrans.position, targetPosition) < 0.1f)
                {
                    targetPosition = GetRandomTargetValue(stopPathPosition);
                    // The round trip through viewport space clamps the target to the middle 80% of
                    // the main camera's view, so a viewport x of 0.95 becomes 0.9 before
                    // converting back to world space.
                    targetPosition = Camera.main.WorldToViewportPoint(targetPosition);
                    targetPosition.x = Mathf.Clamp(targetPosition.x, 0.1f, 0.9f);
                    targetPosition.y = Mathf.Clamp(targetPosition.y, 0.1f, 0.9f);
                    targetPosition = Camera.main.ViewportToWorldPoint(targetPosition);
                }
                thisTrans.position = Vector3.MoveTowards(thisTrans.position, targetPosition, speed * Time.deltaTime);
            })
            .AddTo(compositeDisposable);
    }

    /// <summary>
    /// Stops the spline, moves left by radius in half the duration, then yoyos between xPos -
    /// radius and xPos + radius with no end. Duration is the full width over the spline speed:
    /// radius 1.5 and speed 3 give 1 second per sweep and 0.5 seconds for the first move.
    /// </summary>
    public void MovePatrol()
    {
        M_SplineMove.Stop();
        float duration = 2 * radius / miniturnParams.splineMoveSpeed;
        float xPos = thisTrans.position.x;
        thisTrans.DOMoveX(xPos - radius, duration * 0.5f)
            .OnComplete(() =>
            {
                thisTrans.DOMoveX(xPos + radius, duration)
                        .SetLoops(-1, LoopType.Yoyo);
            });
    }

    /// <summary>
    /// Draws a random angle and a distance between 0 and radius, so the points are denser near the
    /// centre than at the edge.
    /// </summary>
    private Vector2 GetRandomTargetValue(Vector2 stopPathPosition)
    {
        float t = Random.Range(0, 2 * Mathf.PI);
        float r = Random.Range(0, radius);
        return stopPathPosition + new Vector2(r * Mathf.Cos(t), r * Mathf.Sin(t));
    }

    public override void Die(EnemyKilledBy type = EnemyKilledBy.Player)
    {
        // In endless mode a boss adds 50 and any other enemy adds 10. The IsSpawned check means a
        // Die on an instance already returned to the pool adds nothing.
        if (PersistentSingleton<GameStatistics>.Instance.mode == ModeState.ENDLESS && PoolManager.Pools["EnemyPool"].IsSpawned(thisTrans))
        {
            if (miniturnParams.isTurnBoss)
            {
                PersistentSingleton<GameStatistics>.Instance.scoreOfEndless += 50;
            }
            else
            {
                PersistentSingleton<GameStatistics>.Instance.scoreOfEndless += 10;
            }
        }

        if (PoolManager.Pools["EnemyPool"].IsSpawned(thisTrans))
        {
            if (miniturnParams.isTurnBoss)
            {
                PersistentSingleton<GalaxySoundManager>.Instance.PlaySound(SoundType.Boss_Explosion);
            }
            else
            {
                PersistentSingleton<GalaxySoundManager>.Instance.PlaySound(SoundType.Enemy_Explosion);
            }
            GenerateGem();
            GenerateItem();
            // Stops pending timers and the wander loop before BaseEnemy handles the death.
            compositeDisposable.Clear();
        }
        base.Die(type);
    }

    /// <summary>
    /// Generate gem that equals to score bar gained
    /// </summary>
    private void GenerateGem()
    {
        // gemList {0, 2, -1} spawns Itemgem_1 and Itemgem_3 at the enemy's position.
        for (int i = 0; i < gemList.Length; i++)
        {
            if (gemList[i] >= 0)
            {
                Transform gem = PoolManager.Pools["ItemPool"].prefabs[GEM_PREFIX_NAME + (gemList[i] + 1).ToString()];
                PoolManager.Pools["ItemPool"].Spawn(gem, thisTrans.position, Quaternion.identity);
            }
        }
    }

    private void GenerateItem()
    {
        if (itemName == ItemName.None)
        {
            return;
        }

        // The enum name is used as the prefab name in the item pool.
        PoolManager.Pools["ItemPool"].Spawn(itemName.ToString(), thisTrans.position, Quaternion.identity);
    }

    /// <summary>
    /// Damage arrives as a negative code: -1 is the big bomb, -2 a wingman bullet and -3 a player
    /// bullet. Any other value reduces HP by 0.
    /// </summary>
    public override void OnTakeDamage(int damage)
    {
        if (damage > 0)
        {
            Debug.LogError("Damage should not >= 0");
        }
        int damageToReduce = 0;
        if (damage == -1)
        {
            damageToReduce = SgkSingleton<GalaxyLevelConfig>.Instance.BigBombTakeDamage;
        }
        else
        if (damage == -2)
        {
            damageToReduce = wingmanBulletDame;
        }
        else
        if (damage == -3)
        {
            float increaseBulletPower = 0.5f;
            if (SgkSingleton<GalaxyLevelConfig>.Instance.PlayerCurrentLevel > 3)
            {
                increaseBulletPower = 0.4f;
            }
            // Player bullet power grows by 50% of its base per level above 1, or by 40% once the
            // level is above 3. A base of 10 gives 10 + (int)(10 * 0.5 * 2) = 20 at level 3 and 10
            // + (int)(10 * 0.4 * 4) = 26 at level 5.
            int bulletPower = startingPlayerBulletPower + (int)(startingPlayerBulletPower * increaseBulletPower * (SgkSingleton<GalaxyLevelConfig>.Instance.PlayerCurrentLevel - 1));
            // Averaged over weapon lines, each extra line counts at half power: power 20 with 3
            // lines gives (20 + 2 * 10) / 3 = 13 after integer division.
            damageToReduce = (bulletPower + (SgkSingleton<GalaxyLevelConfig>.Instance.CurrentPlayerWeaponLine - 1) * (int)(bulletPower * 0.5))/ SgkSingleton<GalaxyLevelConfig>.Instance.CurrentPlayerWeaponLine;
        }

        // The boss HP bar keeps its own count, so it is reduced by the same amount and hidden once
        // it reaches zero.
        if (miniturnParams.isTurnBoss)
        {
            SgkSingleton<GalaxyBossUIHP>.Instance.UpdateHP(damageToReduce);
            if (SgkSingleton<GalaxyBossUIHP>.Instance.CurrentHP <= 0)
            {
                SgkSingleton<GalaxyBossUIHP>.Instance.DeactiveGameObject();
            }
        }
        base.OnTakeDamage(damageToReduce);
    }

    private void OnDestroy()
    {
        compositeDisposable.Dispose();
    }
}
