/*
 * Checks the camp inventory grid and its chest panel, driven the way a player would drive them.
 * The tests cover opening and closing with the fade and slide, dragging items from chest to grid,
 * refusing bad drops, the item action menu, using herbs, equipping weapons and starting a raid.
 * Start's trailing numbers are (class, id) pairs for the camp chest save, so (0, 0) is the pistol
 * and (1, 0) the rifle. Drag puts an item's top-left cell at (col, row), and a cell index is row *
 * 6 + col on the 6-wide grid.
 */
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using static Game.Tests.Raid;

namespace Game.Tests
{
	public class RaidInventoryTests
	{
		[Fact]
		public void InventoryOpensWithMainChestAndClosesAfterFirstClose()
		{
			Start("powergen", 0, 0);
			Assert.False(Root.activeSelf);
			Dealer.EnableInventory();
			Engine.Run(0.3f, 0.02f);
			Assert.Equal(1f, Inv.interfacePanel.GetComponent<CanvasGroup>().alpha);
			// When open, the panel is fully visible and the chest panel is slid to x -220. It
			// shows the main chest, wired to the dealer's stored items and holding the single
			// pistol from the save.
			Assert.Equal(-220f, Inv.chestPanel.transform.localPosition.x);
			Assert.Equal(ChestSort.MainChest, Inv.chestScript.chestSort);
			Assert.Same(Dealer.storedItems, Inv.storedItems);
			Assert.Single(Inv.chestScript.chestObjects);

			int closed = 0;
			System.Action count = () => closed++;
			InventoryScript.OnInventoryClosed += count;
			Inv.DisablePanel();
			Engine.Run(0.3f, 0.02f);
			Assert.False(Root.activeSelf);
			Assert.Equal(0f, Inv.interfacePanel.GetComponent<CanvasGroup>().alpha);
			Assert.Equal(0f, Inv.chestPanel.transform.localPosition.x);
			Inv.firstOpen = true;
			Dealer.EnableInventory();
			Engine.Run(0.3f, 0.02f);
			Inv.DisablePanel();
			Engine.Run(0.3f, 0.02f);
			InventoryScript.OnInventoryClosed -= count;
			// Across the two closes the event fires once. After the second close, taken with
			// firstOpen forced back on, the root stays active and firstOpen is cleared.
			Assert.Equal(1, closed);
			Assert.True(Root.activeSelf);
			Assert.False(Inv.firstOpen);
		}

		[Fact]
		public void DraggedItemIsTintedThenPlacedOnFreeCells()
		{
			Start("powergen", 1, 0);
			Dealer.EnableInventory();
			GameObject rifle = InChest("Rifle");
			// The 2x1 rifle is dragged to (2, 1). The pointer goes to x 80 + 40 + 7.5 = 127.5 and
			// y -40 - 20 + 5 = -55. The cells under it are 1 * 6 + 2 = 8 and 9, tinted green while
			// the drag lasts.
			Drag(rifle, 2, 1, false);
			Assert.Equal(Color.green, Inv.cellGraphics[8].GetComponent<Image>().color);
			Assert.Equal(Color.green, Inv.cellGraphics[9].GetComponent<Image>().color);
			rifle.GetComponent<SlotObject>().OnEndDrag(null);
			Assert.Equal(Color.white, Inv.cellGraphics[8].GetComponent<Image>().color);
			Assert.Contains(rifle, Inv.inventoryItems);
			Assert.Equal(new[] { 8, 9 }, rifle.GetComponent<SlotObject>().slots);
			Assert.True(Used(8) && Used(9));
			// A placed item sits at (40 * col, -40 * row), here (80, -40). It is parented under
			// the grid's objects panel and removed from the chest list.
			Assert.Equal(new Vector2(80, -40), rifle.GetComponent<RectTransform>().anchoredPosition);
			Assert.Same(Inv.objectsPanel.transform, rifle.transform.parent);
			Assert.Empty(Inv.chestScript.chestObjects);

			// Moving the rifle to (0, 3) takes cells 18 and 19 and frees 8 and 9. DiscardSlots
			// then frees the new pair as well.
			Drag(rifle, 0, 3);
			Assert.Equal(new[] { 18, 19 }, rifle.GetComponent<SlotObject>().slots);
			Assert.False(Used(8) || Used(9));
			Inv.DiscardSlots(rifle);
			Assert.False(Used(18) || Used(19));
		}

		[Fact]
		public void DropsOverlappingOrHangingOffTheGridAreRefusedAndTheItemGoesBack()
		{
			Start("powergen", 0, 0, 1, 0);
			Dealer.EnableInventory();
			GameObject pistol = InChest("Pistol"), rifle = InChest("Rifle");
			Drag(pistol, 1, 0);
			// Coming straight from the chest, column 0 would need cells 0 and 1, and cell 1 holds
			// the pistol. Column 5 would need a seventh column. Both drops send the rifle back to
			// the chest screen with no cell marked.
			foreach (int col in new[] { 0, 5 })
			{
				Drag(rifle, col, 0);
				Assert.Same(Inv.objectChestScreen.transform, rifle.transform.parent);
				Assert.Contains(rifle, Inv.chestScript.chestObjects);
				Assert.DoesNotContain(rifle, Inv.inventoryItems);
				Assert.False(Used(0) || Used(5));
			}
			Drag(rifle, 2, 0);
			// Once the rifle sits on cells 2 and 3, the same bad targets, plus column -1 off the
			// left edge, leave it where it was.
			foreach (int col in new[] { 0, 5, -1 })
			{
				Drag(rifle, col, 0);
				Assert.Equal(new Vector2(80, 0), rifle.GetComponent<RectTransform>().anchoredPosition);
				Assert.Equal(new[] { 2, 3 }, rifle.GetComponent<SlotObject>().slots);
				Assert.Contains(rifle, Inv.inventoryItems);
				Assert.True(Used(1) && Used(2) && Used(3));
			}
			// Dropped off the left edge on row 1, the placed rifle goes back to the chest and
			// frees its cells.
			Drag(rifle, -1, 1);
			Assert.Contains(rifle, Inv.chestScript.chestObjects);
			Assert.False(Used(2) || Used(3));
		}
		[Fact]
		public void ItemMenuOpensOnClickClosesAndDiscardsUnequippedItems()
		{
			ToRaid();
			GameObject herb = Carried("Green Herb"), rifle = Carried("Rifle");
			Text label = Menu.useEquipBut.GetComponent<Text>();
			// Clicking an item opens the menu under that item. The label reads Use for a herb and
			// Equip for a weapon. Clicking another item moves the menu there and returns the first
			// item to the objects panel.
			Click(herb);
			Assert.True(Inv.activeItemMenu.activeSelf);
			Assert.Equal("Use", label.text);
			Assert.Same(herb.transform, Inv.actionMenu.transform.parent);
			Click(rifle);
			Assert.Equal("Equip", label.text);
			Assert.Same(Inv.objectsPanel.transform, herb.transform.parent);
			Click(rifle);
			Assert.False(Inv.activeItemMenu.activeSelf);
			Assert.Same(Inv.objectsPanel.transform, rifle.transform.parent);
			// Hide, Reset and ResetPanel each close the menu, return the item to the objects panel
			// and put the action menu back under the active-item menu.
			foreach (System.Action close in new System.Action[] { Menu.Hide, Menu.Reset, Menu.ResetPanel })
			{
				Click(herb);
				close();
				Assert.False(Inv.activeItemMenu.activeSelf);
				Assert.Same(Inv.objectsPanel.transform, herb.transform.parent);
				Assert.Same(Inv.activeItemMenu.transform, Inv.actionMenu.transform.parent);
			}

			Click(rifle);
			// The rifle is the equipped weapon, so discarding it shows cantDestroy and keeps it.
			// The herb asks for verification, is destroyed on the next step, and frees cell 3.
			Menu.Discard();
			Menu.Yes();
			Assert.True(Menu.cantDestroy.activeSelf);
			Assert.Contains(rifle, Inv.inventoryItems);
			Menu.Hide();
			Click(herb);
			Menu.Discard();
			Assert.True(Menu.discardVerification.activeSelf);
			Menu.Yes();
			Engine.Step(0.02f);
			Assert.True(herb == null);
			Assert.DoesNotContain(herb, Inv.inventoryItems);
			Assert.False(Used(3));
			Assert.False(Menu.discardVerification.activeSelf || Inv.activeItemMenu.activeSelf);
		}

		[Fact]
		public void HerbsHealAndAreConsumedEquipSwapsTheWeapon()
		{
			ToRaid();
			Assert.True(Carried("Rifle").GetComponent<SlotObject>().isEquiped);
			// From 30 health the green herb gives 80, and that value is copied into the progress
			// context. The red herb then reaches the maximum of 100. Each use plays one sound, and
			// using both herbs leaves two of the four carried items, with cells 3 and 4 free.
			Hero.CurrentHealth = 30;
			Click(Carried("Green Herb"));
			Menu.Use();
			Assert.Equal(80, Hero.CurrentHealth);
			Assert.Equal(80, ProgressStats.pc.PlayerHealth);
			Click(Carried("Red Herb"));
			Menu.Use();
			Assert.Equal(100, Hero.CurrentHealth);
			Assert.Equal(2, Player.GetComponent<AudioSource>().Played.Count);
			Assert.Equal(2, Inv.inventoryItems.Count);
			Assert.False(Used(3) || Used(4));

			GameObject pistol = Carried("Pistol"), rifle = Carried("Rifle");
			GameObject oldGun = Hero.WeaponOBJ;
			// Using the pistol replaces the weapon object. The old one is destroyed on the next
			// step, and a clone of the pistol category's gun prefab is parented to the player. The
			// equipped item gets a red outline and can't be dragged, while the rifle turns white
			// and draggable again.
			Click(pistol);
			Menu.Use();
			Engine.Step(0.02f);
			Assert.True(oldGun == null);
			Assert.Equal("Pistol gun(Clone)", Hero.WeaponOBJ.name);
			Assert.Same(Player.transform, Hero.WeaponOBJ.transform.parent);
			Assert.Equal(0, Hero.Animator.GetInteger("WeaponType"));
			Assert.Same(pistol, Inv.equipedWeap);
			SlotObject p = pistol.GetComponent<SlotObject>(), r = rifle.GetComponent<SlotObject>();
			Assert.True(p.isEquiped && !p.Draggable && !r.isEquiped && r.Draggable);
			Assert.Equal(Color.red, pistol.transform.FindChild("Outline").GetComponent<Image>().color);
			Assert.Equal(Color.white, rifle.transform.FindChild("Outline").GetComponent<Image>().color);
			Assert.False(Inv.activeItemMenu.activeSelf);
		}

		[Fact]
		public void RaidStartsOnlyWithACarriedWeaponStoringTheChest()
		{
			// The chest holds a green herb (4, 0), a pistol (0, 0) and a rifle (1, 0). With only
			// the herb carried, LoadScavange refuses. Once the pistol is carried it starts the
			// raid, moves the rifle left behind into the dealer's stored items, and saves its
			// class, 1, as the chest contents.
			Start("powergen", 4, 0, 0, 0, 1, 0);
			Dealer.EnableInventory();
			Drag(InChest("Green Herb"), 0, 0);
			Inv.LoadScavange();
			Assert.True(Inv.cantScavange.activeSelf);
			GameObject rifle = InChest("Rifle");
			Drag(InChest("Pistol"), 1, 0);
			Inv.LoadScavange();
			Assert.Same(Dealer.storedItems.transform, rifle.transform.parent);
			Assert.Equal(new System.Collections.Generic.List<int> { 1 }, Data.LoadObject<MainCampSave>("WeaponsInChest").weaponClass);
			Assert.False(Inv.confirmButton.activeSelf);
			// Half a second completes the load into one of the three raid levels. The inventory is
			// hidden and its chest switched to the level's scavenge chest.
			Engine.Run(0.5f, 0.02f);
			Assert.Contains(Application.loadedLevelName, new[] { "Bridge_Level", "CityHood", "FarmHouse" });
			Assert.Equal(0f, Inv.interfacePanel.GetComponent<CanvasGroup>().alpha);
			Assert.Equal(ChestSort.ScavangeChest, Inv.chestScript.chestSort);
			Assert.Equal(2, Inv.inventoryItems.Count);
		}
	}
}
