/*
 * Wingman singleton. On Start it caches the player's transform, stops its guns and, after 0.5 s,
 * tweens its y to the player's. From then on, each frame it eases toward a point offset from the
 * player by offsetX and offsetY. Every gun starts when the game state becomes Battle and stops on
 * EndAnimationVictory.
 */
using DG.Tweening;
using SkyGameKit;
using UniRx;
using UnityEngine;

public class GalaxyWingMan : SgkSingleton<GalaxyWingMan>
{
    [Range(10f, 50f)]
    [SerializeField] private float wingmanSpeed = 20f;
    [SerializeField] private float offsetY;
    [SerializeField] private float offsetX;
    [SerializeField] private UbhShotCtrl[] wingManGuns;

    private Transform playerTransform;
    bool isFollowPlayer;

    private void Start()
    {
        playerTransform = QuickAccess.Player.transform;
        StopShooting();

        SgkSingleton<GalaxyGameManager>.Instance.CurrentGameState
            .Where(x => x == GameState.Battle)
            .Subscribe(x =>
            {
                StartShooting();
            });

        // Invoke finds the method by its name string, so renaming DoMoveWhenStartGame would stop
        // it from running without a compile error.
        Invoke("DoMoveWhenStartGame", 0.5f);

        SgkSingleton<GalaxyGameManager>.Instance.CurrentGameState
            .Where(x => x == GameState.EndAnimationVictory)
            .Subscribe(state =>
            {
                StopShooting();
            });
    }

    private void Update()
    {
        if (!isFollowPlayer) return;
        var newPos = QuickAccess.Player.transform.position;
        newPos.y -= offsetY;
        newPos.x -= offsetX;
        // The blend factor is deltaTime times speed: at 60 fps and speed 20, about a third of the
        // remaining distance is covered each frame. Lerp clamps factors above 1, so on a long
        // frame the wingman snaps straight to the target.
        transform.position = Vector3.Lerp(transform.position, newPos, Time.deltaTime * wingmanSpeed);
    }

    void DoMoveWhenStartGame()
    {
        // The target y is read once when the tween starts, and following begins only after the
        // tween completes.
        transform.DOMoveY(playerTransform.position.y, 0.8f).SetEase(Ease.OutBack).OnComplete(() =>
        {
            isFollowPlayer = true;
        });
    }

    public void StartShooting()
    {
        foreach (UbhShotCtrl weapon in wingManGuns)
        {
            weapon.StartShotRoutine();
        }
    }

    public void StopShooting()
    {
        foreach (UbhShotCtrl weapon in wingManGuns)
        {
            weapon.StopShotRoutine();
        }
    }
}
