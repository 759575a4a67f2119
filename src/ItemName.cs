/// <summary>
/// Item prefab names in ItemPool. A weapon item carries the number of the gun it gives; a Max one
/// powers up the gun of that number.
/// </summary>
public enum ItemName
{
    None,
    ItemWeapon1,
    ItemWeapon2,
    ItemWeapon3,
    ItemWeapon1Max,
    ItemWeapon2Max,
    ItemWeapon3Max
}
