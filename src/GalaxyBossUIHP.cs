using SkyGameKit;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The boss HP bar: filled when a boss turn starts, lowered by each hit.
/// </summary>
public class GalaxyBossUIHP : SgkSingleton<GalaxyBossUIHP>
{
    [SerializeField] private Image fillImage;
    public int MaxHP { get; private set; }
    public int CurrentHP { get; private set; }

    public void SetUpHP(int hp)
    {
        MaxHP = hp;
        CurrentHP = hp;
        fillImage.fillAmount = 1;
        gameObject.SetActive(true);
    }

    public void UpdateHP(int damage)
    {
        CurrentHP = Mathf.Max(CurrentHP - damage, 0);
        fillImage.fillAmount = (float)CurrentHP / MaxHP;
    }

    public void DeactiveGameObject()
    {
        gameObject.SetActive(false);
    }
}
