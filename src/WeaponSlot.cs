/*
 * Shows one weapon in a menu slot. SetSlot moves the slot's camera to the weapon's menu model
 * position and sets the new and locked badges. SetSelected and SetDeselected toggle the highlight.
 */
using UnityEngine;
using UnityEngine.UI;

public class WeaponSlot : MonoBehaviour {

    public Transform camera;

    public RawImage RawIcon;
    public Image Icon;

    public Image Selected;
    public Image Locked;
    public Image NewContent;

    public Weapon myWeapon;

    public void SetSlot(Weapon weapon){
        myWeapon = weapon;



        camera.position = myWeapon.MenuModel.SlotCameraPosition.position;
        if (RawIcon != null)
        {
            RawIcon.gameObject.SetActive(true);
        }
        if (Icon != null)
        {
            Icon.gameObject.SetActive(false);

        }

        NewContent.gameObject.SetActive(weapon.NewContent);

        Locked.gameObject.SetActive(!weapon.Unlocked);
        Selected.gameObject.SetActive(false);

    }

    public void SetSelected()
    {
        NewContent.gameObject.SetActive(false);
        // Clears the flag on the weapon itself, so later SetSlot calls keep the new-content badge
        // hidden.
        myWeapon.NewContent = false;
        Selected.gameObject.SetActive(true);
        Locked.gameObject.SetActive(!myWeapon.Unlocked);

    }

    public void SetDeselected()
    {
        Selected.gameObject.SetActive(false);
    }

}
