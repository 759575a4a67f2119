using UnityEngine;

/// <summary>
/// Sits on an enemy's shot object and applies the level's bullet values to it.
/// </summary>
public class GalaxyBaseShotSetup : MonoBehaviour
{
    [SerializeField] private GameObject[] bulletPrefabs;

    public void ApplyBulletInfo(BulletInfoString bulletInfo)
    {
        UbhBaseShot shot = GetComponent<UbhBaseShot>();
        shot.m_bulletNum = bulletInfo.bulletNumber;
        shot.m_bulletSpeed = bulletInfo.bulletSpeed;
        shot.m_angle = bulletInfo.bulletAngle;
    }

    public void RandomBullet()
    {
        GetComponent<UbhBaseShot>().m_bulletPrefab = bulletPrefabs[Random.Range(0, bulletPrefabs.Length)];
    }
}
