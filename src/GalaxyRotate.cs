using UnityEngine;

/// <summary>
/// Spins its transform while enabled.
/// </summary>
public class GalaxyRotate : MonoBehaviour
{
    [SerializeField] private float speed = 30f;

    void Update()
    {
        transform.Rotate(0, 0, speed * Time.deltaTime);
    }
}
