/*
 * Sets the Animator's Attack trigger when EnemyAttack is called.
 */
using UnityEngine;

public class EnemyAnimation : MonoBehaviour
{
    [SerializeField] private Animator animator;

    public void EnemyAttack()
    {
        animator.SetTrigger("Attack");
    }
}
