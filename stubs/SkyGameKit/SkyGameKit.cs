// Stand-in for the SkyGameKit shooter kit: scene singletons, the base enemy with HP and death,
// the list of alive enemies, the wave holder, the player with its state, and explosions.
using System;
using System.Collections.Generic;
using PathologicalGames;
using UnityEngine;

namespace SkyGameKit
{
    /// <summary>The one T of the loaded scene.</summary>
    public class SgkSingleton<T> : MonoBehaviour where T : SgkSingleton<T>
    {
        static T instance;
        public static T Instance => instance != null ? instance : instance = Engine.FindObjectOfType<T>(true);
    }

    public enum EnemyKilledBy { Player, Bomb, Self }

    public static class LevelManager
    {
        public static readonly List<BaseEnemy> aliveEnemy = new List<BaseEnemy>();
    }

    /// <summary>A turn of enemies; its name is the wave's name.</summary>
    public class WaveManager : MonoBehaviour { }

    public class LevelManagerCore : SgkSingleton<LevelManagerCore>
    {
        public WaveManager currentWave;
        void Awake() => LevelManager.aliveEnemy.Clear();
        public MonoBehaviour GetCurrentWave() => currentWave;
    }

    public class BaseEnemy : MonoBehaviour
    {
        public int maxHP;
        public int currentHP;
        public SWS.splineMove M_SplineMove => GetComponent<SWS.splineMove>();

        public virtual void Restart() { }

        public virtual void OnTakeDamage(int damage)
        {
            if (currentHP <= 0) return;
            currentHP -= damage;
            Debug.Log($"[enemy] {name} takes {damage}: {Math.Max(currentHP, 0)}/{maxHP} HP");
            if (currentHP <= 0) Die(EnemyKilledBy.Player);
        }

        /// <summary>Despawns at once; leaves aliveEnemy only after the current call, so a walk over the list survives.</summary>
        public virtual void Die(EnemyKilledBy type = EnemyKilledBy.Player)
        {
            Engine.Defer(() => LevelManager.aliveEnemy.Remove(this));
            foreach (SpawnPool pool in PoolManager.Pools.All)
                if (pool.IsSpawned(transform)) { Debug.Log($"[enemy] {name} dies"); pool.Despawn(transform); return; }
            gameObject.SetActive(false);
        }
    }

    public class PlayerState
    {
        public int Star;
        public Action<int> onAddStar;
        public int maxHP, currentHP;
        public float shieldTime;
        public bool IsShieldActive => shieldTime > 0;
        public bool IsDead => currentHP <= 0;
        public event Action onDie;

        public void AddStar(int star)
        {
            Star += star;
            onAddStar?.Invoke(star);
        }

        /// <summary>Protects the player for that many seconds of game time.</summary>
        public void SetShieldActive(float seconds)
        {
            shieldTime = seconds;
            Debug.Log($"[player] shield on for {seconds} s");
        }

        // Damage while the shield is up does nothing.
        public void TakeDamage(int damage)
        {
            if (IsShieldActive || IsDead) return;
            currentHP = Math.Max(currentHP - damage, 0);
            Debug.Log($"[player] HP {currentHP}/{maxHP}");
            if (IsDead) onDie?.Invoke();
        }
    }

    public class PlayerController : MonoBehaviour
    {
        public int maxHP = 100;
        public PlayerState State = new PlayerState();

        void Awake() => State.maxHP = State.currentHP = maxHP;

        void Update()
        {
            if (!State.IsShieldActive) return;
            State.shieldTime -= Time.deltaTime;
            if (!State.IsShieldActive) Debug.Log("[player] shield off");
        }

        // What a gem pick-up and an enemy bullet send.
        public void AddStar(int star) => State.AddStar(star);
        public void TakeDamage(int damage) => State.TakeDamage(damage);
    }

    public static class QuickAccess
    {
        static PlayerController player;
        public static PlayerController Player => player != null ? player : player = Engine.FindObjectOfType<PlayerController>(true);
    }

    public static class Fu
    {
        /// <summary>Spawns an effect that goes away after a second.</summary>
        public static GameObject SpawnExplosion(GameObject prefab, Vector3 position, Quaternion rotation)
        {
            GameObject effect = UnityEngine.Object.Instantiate(prefab, position, rotation);
            Debug.Log($"[effect] {prefab.name} at {position}");
            UnityEngine.Object.Destroy(effect, 1f);
            return effect;
        }
    }
}
