/*
 * Follows the trip back from a raid: the recall countdown, going home by BackToCamp after death,
 * the reward screen's totals with video doubling and HR points, and sorting new items at camp.
 * Most tests start with ToRaid, so the player carries a pistol, a rifle and two herbs, with the
 * rifle equipped.
 */
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using Xunit;
using static Game.Tests.Raid;

namespace Game.Tests
{
	public class RaidReturnTests
	{
		[Fact]
		public void RecallCountsDownUnequipsSavesAndGoesHome()
		{
			ToRaid();
			GameObject rifle = Carried("Rifle");
			Recaller.SetActive(true);
			// The recall counter starts at 5. After 4.8 s the game is still away from camp, and by
			// 5.2 s it is at powergen with 5 hours passed, the rifle unequipped and the scavenge
			// save cleared.
			Engine.Run(4.8f, 0.02f);
			Assert.NotEqual("powergen", Application.loadedLevelName);
			Engine.Run(0.4f, 0.02f);
			Assert.Equal("powergen", Application.loadedLevelName);
			Assert.Equal(5, PlayerPrefs.GetInt("HoursPassed"));
			Assert.False(rifle.GetComponent<SlotObject>().isEquiped);
			Assert.Null(Inv.equipedWeap);
			Assert.Null(Data.LoadObject<ScavangeSave>("ScavangeSave"));
		}

		[Fact]
		public void BackToCampSetsThePenaltyAndDeathDropsTheCarriedItems()
		{
			ToRaid();
			List<GameObject> carried = new List<GameObject>(Inv.inventoryItems);
			BackToCamp back = Scene.Object("Back").AddComponent<BackToCamp>();
			// 100 damage kills the player, and the next step shows GameOver. PlayerDead then
			// empties the grid, and GoToCamp(6) sets 6 hours passed; by the time camp loads, the
			// carried items are destroyed.
			Hero.Damage(100);
			Engine.Step(0.02f);
			Assert.True(Gui.GameOver.activeSelf);
			back.PlayerDead();
			back.GoToCamp(6);
			Assert.Empty(Inv.inventoryItems);
			Assert.True(Inv.firstOpen);
			Engine.Run(0.2f, 0.02f);
			Assert.Equal("powergen", Application.loadedLevelName);
			Assert.Equal(6, PlayerPrefs.GetInt("HoursPassed"));
			Assert.All(carried, i => Assert.True(i == null));
		}

		[Fact]
		public void RewardScreenTotalsPaysDoublesAfterTheVideoAndAwardsHR()
		{
			ToRaid();
			Actor enemy = Enemy(0, 10);
			Engine.Run(0.3f, 0.02f);
			Hero.ContinuesShooting = true;
			Gui.Shoot();
			Engine.Run(1f, 0.02f);
			Gui.StopShoot();
			Assert.False(enemy.IsAlive());
			// Every chest opened: the first locked one by its pins, the other locked ones by the video.
			GameObject system = OpenLock(Chests.AllChests[0]);
			Push(system, PickingOrder(system).ToArray());
			Engine.Run(0.4f, 0.02f);
			// The test visits chests 1 to 5 in turn. Before each one the previous chest's items
			// are put back, and locked chests are opened through the video.
			foreach (GameObject chest in Chests.AllChests.GetRange(1, 5))
			{
				Inv.chestScript.FromUIToChest();
				Reach(chest);
				Gui.Loot();
				if (chest.GetComponent<ChestLockPickScript>()) Gui.VideoAdOpenChest();
			}
			// The food is taken from the chest screen after the loop. It is dragged into the grid
			// twice, yet it counts as only one item found.
			GameObject food = Inv.chestScript.chestObjects.Find(o => o.name == "Food(Clone)");
			Drag(food, 0, 1);
			Drag(food, 0, 2);
			Assert.Equal(1, StatsManager.Instance.KillCount);
			Assert.Equal(1, StatsManager.Instance.ItemsFound);
			// With 90 progress before the reward, the HR bar crosses 100 once, leaving 52 and one
			// new HR.
			GlobalGameManager.PData.HRProgress = 90;
			Recaller.SetActive(true);
			Engine.Run(5.2f, 0.02f);
			RewardScreen r = Reward.GetComponent<RewardScreen>();
			Assert.True(Reward.activeSelf);
			File.Delete(Application.persistentDataPath + "/PlayerProfile.dat");
			Engine.Step(0.02f);
			Assert.False(File.Exists(Application.persistentDataPath + "/PlayerProfile.dat")); // the recall saved once
			Assert.Equal("62", r.TotalXP.text);
			Assert.Equal("50", r.LevelClearedXP.text);
			Assert.Equal(593, GlobalGameManager.PProfile.Cash);
			r.StartVideoAdd();
			// The video doubles the total XP, from 62 to 124.
			Assert.Equal("124", r.TotalXP.text);
			Assert.Equal("186", r.SoftCurrencyBonus.text);
			Assert.Equal(686, GlobalGameManager.PProfile.Cash);
			// The first ShowHRBar starts the bar with the Next button hidden. After 4 s the button
			// shows and the progress is saved, and the second call goes to camp.
			r.ShowHRBar();
			Assert.Equal("CAMP", r.NextText.text);
			Assert.False(r.NextButton.activeSelf);
			Engine.Run(4f, 0.02f);
			Assert.True(r.NextButton.activeSelf);
			Assert.Equal(52, Data.LoadProgress().HRProgress);
			Assert.Equal(1, PlayerPrefs.GetInt("NewHRCount"));
			r.ShowHRBar();
			Engine.Run(0.2f, 0.02f);
			Assert.Equal("powergen", Application.loadedLevelName);
		}

		[Fact]
		public void RewardPointsAwardOneHRPer100KeepingTheRemainder()
		{
			Start("CityHood");
			Reward.SetActive(true);
			Engine.Step(0.02f);
			RewardScreen r = Reward.GetComponent<RewardScreen>();
			Assert.Equal("-", r.LevelClearedXP.text);
			// Each case is { starting HR progress, total experience, new HR count, progress left
			// }.
			foreach (int[] c in new[] { new[] { 70, 520, 3, 30 }, new[] { 10, 80, 0, 50 }, new[] { 0, 200, 1, 0 } })
			{
				GlobalGameManager.PData.HRProgress = c[0];
				StatsManager.Instance.TotalExperience = c[1];
				r.VisualizeHRbar();
				Engine.Run(10f, 0.05f);
				Assert.Equal(c[3], GlobalGameManager.PData.HRProgress);
				Assert.Equal(c[2], PlayerPrefs.GetInt("NewHRCount"));
			}
			// The cases award 3 + 0 + 1 = 4 HR in all.
			Assert.Equal(4, GameObject.FindWithTag("GameManager").GetComponent<ProgressStats>().HumanResources);
		}
		[Fact]
		public void BackAtCampNewItemsAreListedStockedAndThePanelCloses()
		{
			ToRaid();
			// The first locked chest, opened by video, holds food. The food goes to cell 1 * 6 + 0
			// = 6.
			Reach(Chests.AllChests.Find(c => c.GetComponent<ChestLockPickScript>()));
			Gui.Loot();
			Gui.VideoAdOpenChest();
			GameObject food = Inv.chestScript.chestObjects.Find(o => o.name == "Food(Clone)");
			Drag(food, 0, 1);
			Gui.Inventory();
			Drag(food, -1, 2); // left of the grid with the item list hidden: back to its cell
			Assert.Equal(new[] { 6 }, food.GetComponent<SlotObject>().slots);
			// Back at camp the new-items panel lists only the food, the pistol is in the camp
			// chest, and the grid is empty. BackToChest stocks the food as a resource instead of
			// storing it, so the object is gone and the chest save has no class 4, id 2 entry.
			Scene.Object("Back").AddComponent<BackToCamp>().GoToCamp(3);
			Engine.Run(0.2f, 0.02f);
			NewItemsScript items = Inv.newItemItemPanel.GetComponent<NewItemsScript>();
			Assert.True(Inv.newItemItemPanel.activeSelf);
			Assert.Equal(new[] { food }, items.newItems);
			Assert.Same(items.itemPanel.transform, food.transform.parent);
			Assert.Same(Inv.objectChestScreen.transform, InChest("Pistol").transform.parent);
			Assert.Empty(Inv.inventoryItems);
			items.BackToChest();
			Engine.Run(0.5f, 0.02f);
			Assert.True(food == null);
			Assert.DoesNotContain(food, Inv.chestScript.chestObjects);
			Assert.Equal(11, Data.LoadProgress().Food);
			MainCampSave save = Data.LoadObject<MainCampSave>("WeaponsInChest");
			// There is one save entry for each item left in the chest screen.
			Assert.Equal(Inv.objectChestScreen.transform.childCount, save.weaponClass.Count);
			for (int i = 0; i < save.itemID.Count; i++) Assert.False(save.weaponClass[i] == 4 && save.itemID[i] == 2);
			Assert.False(Root.activeSelf);
			Assert.True(Dealer.WaitTimer.OverLay.activeSelf);
			Assert.Empty(Engine.Exceptions);
		}
	}
}
