/*
 * A singleton that persists across scenes and holds item data by category and index. Callers pass
 * (weaponClass, itemID) pairs to get prefabs, sprite prefabs, projectile stats and sell prices.
 * Each WeaponCatagorie lists WeaponAttributes entries, and each entry bundles one item's prefab,
 * stat scripts and sprite prefab.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;

public class WeaponManager : MonoBehaviour
{

    public static WeaponManager instance;

    public List<WeaponCatagorie> weapAttributes = new List<WeaponCatagorie>();

    void Awake()
    {
        // A newer manager replaces an existing one: the earlier component is destroyed, and this
        // one is kept through scene loads.
        if (instance != null)
        {
            Destroy(instance);
        }

        instance = this;
        DontDestroyOnLoad(this);
    }

    public GameObject GetWeaponPrefab(int weaponClass, int itemID)
    {
        return weapAttributes[weaponClass].weapInCat[itemID].weaponPrefab;
    }

    /// <summary>
    /// The price comes from the entry's Weapon if it is set, otherwise from its ItemScript, and is
    /// 0 when neither is set.
    /// </summary>
    public int DecidePrice(int weaponClass, GameObject item)
    {
        int tempSellPrice = 0;

        if (weapAttributes[weaponClass].weapInCat[item.GetComponent<SlotObject>().itemID].weaponStats != null)
        {
            tempSellPrice = weapAttributes[weaponClass].weapInCat[item.GetComponent<SlotObject>().itemID].weaponStats.sellPrice;
        }
        else if (weapAttributes[weaponClass].weapInCat[item.GetComponent<SlotObject>().itemID].itemScript != null)
        {
            tempSellPrice = weapAttributes[weaponClass].weapInCat[item.GetComponent<SlotObject>().itemID].itemScript.sellPrice;

        }

        return tempSellPrice;
    }
    /// <summary>
    /// Returns the slot-sprite prefab that the dealer instantiates into chests.
    /// </summary>
    public GameObject DecideSprite(int weaponClass, int itemID)
    {
        return weapAttributes[weaponClass].weapInCat[itemID].spritePrefab;
    }

    public List<GameObject> AllThirdSkinWeapons()
    {
        List<GameObject> sprites = new List<GameObject>();

        // Covers every category except the last and, starting at index 2, takes every third entry;
        // a category of 8 entries yields indices 2 and 5.
        for (int i = 0; i < weapAttributes.Count - 1; i++)
        {
            for (int j = 2; j < weapAttributes[i].weapInCat.Count; j += 3)
            {
                sprites.Add(weapAttributes[i].weapInCat[j].spritePrefab);
            }
        }

        return sprites;
    }

    public ProjectileWeapon GetWeaponStats(int cat, int index)
    {
        return weapAttributes[cat].weapInCat[index].weaponScript;
    }

    /// <summary>
    /// Fixed bundles built from hard-coded category and index pairs; every referenced index must
    /// exist in weapAttributes.
    /// </summary>
    public List<GameObject> WeaponPackTwo()
    {
        return new List<GameObject>()
        {
            weapAttributes[0].weapInCat[2].spritePrefab, weapAttributes[1].weapInCat[8].spritePrefab, weapAttributes[2].weapInCat[2].spritePrefab, weapAttributes[3].weapInCat[5].spritePrefab
        };
    }

    public List<GameObject> WeaponPackThree()
    {
        return new List<GameObject>()
        {
            weapAttributes[1].weapInCat[3].spritePrefab,weapAttributes[3].weapInCat[3].spritePrefab,
            weapAttributes[2].weapInCat[0].spritePrefab, weapAttributes[0].weapInCat[0].spritePrefab,
            weapAttributes[2].weapInCat[3].spritePrefab
        };
    }

}

[System.Serializable]
public class WeaponCatagorie
{
    public string Name;
    public List<WeaponAttributes> weapInCat = new List<WeaponAttributes>();
}

[System.Serializable]
public class WeaponAttributes
{
    public string Name;
    public GameObject weaponPrefab;
    public ProjectileWeapon weaponScript;
    public Image weaponSprite;
    public SlotObject inventoryPreffs;
    public Weapon weaponStats;
    public ItemScript itemScript;
    public GameObject spritePrefab;
}
