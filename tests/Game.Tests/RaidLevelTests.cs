/*
 * Covers a raid level's chests: how the generator places and fills them, looting open and empty
 * chests, and the lock-pick minigame on locked ones. The minigame tests cover pins pushed in
 * order, a wrong pin, snapped picks and the try limit, bad pins per difficulty, and opening by a
 * finished video. The fixed random seed set in Start makes a level generate the same chests on
 * every run, so FindChest can pick a chest by whether it is locked and how many items it holds.
 * Snap and Tags are local helpers for breaking a pick and reading a lock's pin tags.
 */
using System.Collections.Generic;
using UnityEngine;
using Xunit;
using static Game.Tests.Raid;

namespace Game.Tests
{
	public class RaidLevelTests
	{
		/// <summary>
		/// Returns the items a level chest holds, read from its ChestScript list.
		/// </summary>
		static List<GameObject> Items(GameObject chest) { return chest.GetComponent<ChestScript>().chestObjects; }

		/// <summary>
		/// Returns the first chest that matches both conditions, or null when none does. A chest
		/// counts as locked when it carries a ChestLockPickScript.
		/// </summary>
		static GameObject FindChest(bool locked, int items)
		{
			return Chests.AllChests.Find(c => (c.GetComponent<ChestLockPickScript>() != null) == locked && Items(c).Count == items);
		}

		[Fact]
		public void LevelSetupRegistersGeneratedChestsSavesCarriedItemsAndFillsChests()
		{
			ToRaid();
			ScavangeSave carried = Data.LoadObject<ScavangeSave>("ScavangeSave");
			// The carried pistol, rifle and two herbs are saved as parallel class and id lists, in
			// the order they were placed in the grid.
			Assert.Equal(new List<int> { 0, 1, 4, 4 }, carried.weaponClass);
			Assert.Equal(new List<int> { 0, 0, 0, 1 }, carried.itemID);
			// There is one chest per spawn point, six in all. Each sits under the generated holder
			// as a scavenge chest whose items are flagged new and outlined.
			Assert.Equal(6, Chests.AllChests.Count);
			foreach (GameObject chest in Chests.AllChests)
			{
				Assert.Same(GameObject.Find("GeneratedSecondaryPrefabs").transform, chest.transform.parent);
				Assert.Equal(ChestSort.ScavangeChest, chest.GetComponent<ChestScript>().chestSort);
				foreach (GameObject item in Items(chest))
				{
					Assert.Same(chest.transform, item.transform.parent);
					Assert.True(item.GetComponent<SlotObject>().newItem);
					Assert.NotNull(item.GetComponent<SlotObject>().outLine);
				}
			}
			Assert.NotEmpty(Chests.AllChests.FindAll(c => Items(c).Count > 0));
			Assert.False(Root.activeSelf);
		}

		[Fact]
		public void ChestsFillByLevelNameWithAtMostOneWeaponAndDifficultyFromItems()
		{
			int allWeapons = 0;
			foreach (string level in new[] { "Bridge_Level", "CityHood", "FarmHouse" })
			{
				// Each pass starts a fresh game, so the open and weapon counts don't carry from
				// one level to the next.
				Start(level);
				int open = 0, weapons = 0;
				foreach (GameObject chest in Chests.AllChests)
				{
					ChestLockPickScript lockPick = chest.GetComponent<ChestLockPickScript>();
					int w = Items(chest).FindAll(i => i.tag == "Weapon").Count;
					weapons += w;
					// Unlocked chests hold at most one item besides weapons. Locked ones hold one
					// to three, with a lock difficulty of 4 when a weapon is inside and otherwise
					// equal to the item count.
					if (lockPick == null)
					{
						open += Items(chest).Count;
						Assert.InRange(Items(chest).Count - w, 0, 1);
					}
					else
					{
						Assert.InRange(Items(chest).Count - w, 1, 3);
						Assert.Equal(w == 1 ? 4 : Items(chest).Count, lockPick.difInt);
					}
				}
				// Total items in unlocked chests by level: none on Bridge_Level, 1 to 4 on
				// CityHood, and 1 to 2 on FarmHouse.
				Assert.InRange(open, level == "Bridge_Level" ? 0 : 1, level == "Bridge_Level" ? 0 : level == "CityHood" ? 4 : 2);
				// Each level has at most one weapon, and the three levels together have at least
				// one.
				Assert.InRange(weapons, 0, 1);
				allWeapons += weapons;
			}
			Assert.NotEqual(0, allWeapons);
		}

		[Fact]
		public void LootOpensUnlockedChestsSoundsEmptyOnesAndLockPicksLockedOnes()
		{
			Start("FarmHouse");
			// On FarmHouse the test picks an unlocked chest with one item, an unlocked empty
			// chest, and a locked chest with two items.
			GameObject full = FindChest(false, 1), empty = FindChest(false, 0), locked = FindChest(true, 2);
			GameObject food = Items(full)[0];
			int opened = 0;
			System.Action count = () => opened++;
			PlayerGUI.ChestOpened += count;
			// Entering the trigger shows the loot button. Looting the full chest opens the
			// inventory with its item moved to the chest screen, marks the chest opened, swaps in
			// the open mesh, and plays the open sound once.
			Reach(full);
			Assert.True(Gui.LootButton.gameObject.activeSelf);
			Gui.Loot();
			Assert.True(Root.activeSelf);
			Assert.Same(Inv.objectChestScreen.transform, food.transform.parent);
			Assert.Contains(food, Inv.chestScript.chestObjects);
			Assert.Empty(Items(full));
			Assert.True(full.GetComponent<ChestScript>().isOpened);
			Assert.Same(Gui.openChestPref.GetComponent<MeshFilter>().sharedMesh, full.GetComponent<MeshFilter>().mesh);
			Assert.Equal(new[] { Chests.openChestSound }, Chests.audioPlayer.Played);
			// FromUIToChest puts the item back under the level chest.
			Inv.chestScript.FromUIToChest();
			Assert.Same(full.transform, food.transform.parent);
			Assert.Contains(food, Items(full));

			// Looting the empty chest plays the empty sound after a delay; by 1.1 s it is the
			// third clip played.
			Reach(empty);
			Gui.Loot();
			Engine.Run(1.1f, 0.02f);
			Assert.Same(Chests.emptyChestSound, Chests.audioPlayer.Played[2]);
			// Looting the locked chest shows the lock-pick panel without opening the chest, and
			// leaving its trigger hides the loot button. ChestOpened has fired for all three
			// loots.
			Reach(locked);
			Gui.Loot();
			Player.SendMessage("OnTriggerExit", locked.GetComponent<Collider>());
			Assert.False(Gui.LootButton.gameObject.activeSelf);
			PlayerGUI.ChestOpened -= count;
			Assert.Equal(3, opened);
			Assert.True(Inv.lockPickPanel.activeSelf);
			Assert.False(locked.GetComponent<ChestScript>().isOpened);
			Assert.Empty(Engine.Exceptions);
		}

		[Fact]
		public void TutorialChestGrantsXPOnce()
		{
			// A hand-built tutorial chest, marked as already picked, opens on loot. Looting it
			// twice still grants its 5 XP and one opened box only once, and the close button stays
			// hidden.
			Start("Tutorial_Level");
			GameObject chest = Scene.Object("TutorialChest");
			chest.AddComponent<MeshFilter>();
			chest.AddComponent<Collider>();
			chest.AddComponent<ChestScript>();
			chest.AddComponent<ChestLockPickScript>().hasWon = true;
			GameObject herb = Object.Instantiate(Herb);
			chest.AddComponent<TutorialChestScript>().chestObjects.Add(herb);
			Reach(chest);
			Gui.Loot();
			Gui.Loot();
			Assert.Same(Inv.objectChestScreen.transform, herb.transform.parent);
			Assert.False(Inv.closeButton.activeSelf);
			Assert.Equal(5, GlobalGameManager.PData.XP);
			Assert.Equal(1, StatsManager.Instance.BoxesOpened);
		}

		/// <summary>
		/// Sends three hits from a Lockpick-tagged collider to the lock, which the tests expect to
		/// snap the pick. It then steps once so the system's removal is seen.
		/// </summary>
		static void Snap(GameObject system)
		{
			Collider2D pick = Scene.Object("Pick", "Lockpick").AddComponent<Collider2D>();
			for (int i = 0; i < 3; i++) system.transform.Find("Lock").gameObject.SendMessage("OnTriggerEnter2D", pick);
			Engine.Step(0.02f);
		}

		/// <summary>
		/// Returns the pin tags in the lock manager's order, so two locks can be compared.
		/// </summary>
		static string[] Tags(GameObject system)
		{
			return system.GetComponent<LockManagerScript>().Pins.ConvertAll(p => p.tag).ToArray();
		}

		[Fact]
		public void PinsInOrderWinTheLockABrokenPickEndsTheAttemptAndAFinishedVideoOpensIt()
		{
			Start("FarmHouse");
			GameObject chest = FindChest(true, 2);
			List<GameObject> loot = new List<GameObject>(Items(chest));
			GameObject system = OpenLock(chest);
			// The chest's two items give difficulty 2, Pioneer, with three bad pins and three
			// tries.
			Assert.Equal("Pioneer", Inv.diffText.text);
			Assert.Equal("3", Inv.triesLeft.text);
			string[] tags = Tags(system);
			Assert.Equal(3, System.Array.FindAll(tags, t => t.StartsWith("BadPin")).Length);
			Assert.Equal(Color.red, system.GetComponent<LockManagerScript>().Pins.Find(p => p.tag == "BadPin1").GetComponent<SpriteRenderer>().color);
			AudioSource snap = system.transform.Find("Snap").GetComponent<AudioSource>();
			// The snapped pick counts as one try, plays the snap sound once, and closes both the
			// system and the panel.
			Snap(system);
			Assert.Single(snap.Played);
			Assert.Equal(1, chest.GetComponent<ChestScript>().timesTried);
			Assert.True(system == null);
			Assert.False(Inv.lockPickPanel.activeSelf);

			// The retry shows two tries left and keeps the same pin layout. Pushing all five pins
			// in picking order wins, opens the chest and moves both items to the chest screen.
			system = OpenLock(chest);
			Assert.Equal("2", Inv.triesLeft.text);
			Assert.Equal(tags, Tags(system));
			Push(system, PickingOrder(system).ToArray());
			Engine.Run(0.4f, 0.02f);
			Assert.True(chest.GetComponent<ChestLockPickScript>().hasWon);
			Assert.True(system == null);
			Assert.False(Inv.lockPickPanel.activeSelf);
			Assert.Same(Gui.openChestPref.GetComponent<MeshFilter>().sharedMesh, chest.GetComponent<MeshFilter>().mesh);
			Assert.All(loot, i => Assert.Same(Inv.objectChestScreen.transform, i.transform.parent));

			GameObject other = FindChest(true, 3);
			system = OpenLock(other);
			// A skipped video leaves the other locked chest closed with its system still up. A
			// finished video wins the lock.
			UnityEngine.Advertisements.Advertisement.NextResult = UnityEngine.Advertisements.ShowResult.Skipped;
			Inv.NewLockSystem.OnClick();
			Engine.Step(0.02f);
			Assert.False(other.GetComponent<ChestLockPickScript>().hasWon);
			Assert.True(Inv.lockPickPanel.activeSelf && system != null);
			UnityEngine.Advertisements.Advertisement.NextResult = UnityEngine.Advertisements.ShowResult.Finished;
			Inv.NewLockSystem.OnClick();
			Engine.Run(0.4f, 0.02f);
			Assert.True(other.GetComponent<ChestLockPickScript>().hasWon);
			Assert.True(system == null);
			Assert.Same(Gui.openChestPref.GetComponent<MeshFilter>().sharedMesh, other.GetComponent<MeshFilter>().mesh);
			Assert.Empty(Engine.Exceptions);
		}

		[Fact]
		public void AWrongPinDropsTheSetPinsAndDamagesThePick()
		{
			Start("FarmHouse");
			GameObject chest = FindChest(true, 2);
			GameObject system = OpenLock(chest);
			// With three bad pins the order is good, good, BadPin3, BadPin2, BadPin1. Pushing
			// order[4] after three set pins skips BadPin2, so the pins drop with one reset sound
			// and the pick takes one point of damage.
			List<GameObject> order = PickingOrder(system);
			Push(system, order[0], order[1], order[2], order[4]);
			Assert.Single(system.transform.Find("PinReset").GetComponent<AudioSource>().Played);
			Assert.Equal(1, system.GetComponent<VariableManager>().lockpickDamage);
			// These two would finish the lock had the three set pins stayed.
			Push(system, order[3], order[4]);
			// The two later pushes each play the reset sound again, three in all, and the lock
			// stays unwon.
			Assert.False(chest.GetComponent<ChestLockPickScript>().hasWon);
			Assert.Equal(3, system.transform.Find("PinReset").GetComponent<AudioSource>().Played.Count);
		}

		[Fact]
		public void TheLastBrokenPickEndsTheAttemptAndTheNextLootShowsMaxTries()
		{
			Start("FarmHouse");
			GameObject chest = FindChest(true, 2);
			// Each of three snapped picks adds a try and removes the system. The fourth loot opens
			// no system and shows the max-tries panel instead.
			for (int tries = 1; tries <= 3; tries++)
			{
				Snap(OpenLock(chest));
				Assert.Equal(tries, chest.GetComponent<ChestScript>().timesTried);
				Assert.Null(GameObject.FindGameObjectWithTag("VariableManager"));
			}
			Assert.False(Gui.MaxTriedPanel.activeSelf);
			Assert.Null(OpenLock(chest));
			Assert.True(Gui.MaxTriedPanel.activeSelf);
			Assert.Empty(Engine.Exceptions);
		}

		[Fact]
		public void BadPinsAreDistinctForEachDifficultyAndReusedOnARetry()
		{
			Start("FarmHouse");
			GameObject chest = FindChest(true, 2);
			// difInt d shows names[d] and gives the bad pins BadPin1 to BadPin(d + 1), one of
			// each. For example, Pioneer at d = 2 has BadPin1 to BadPin3.
			string[] names = { "Newbie", "Apprentice", "Pioneer", "Professional", "Master" };
			for (int d = 0; d < 5; d++)
			{
				chest.GetComponent<ChestLockPickScript>().difInt = d;
				// timesTried is reset so each difficulty starts with tries left.
				chest.GetComponent<ChestScript>().timesTried = 0;
				GameObject system = OpenLock(chest);
				Assert.Equal(names[d], Inv.diffText.text);
				string[] first = Tags(system);
				for (int b = 1; b <= 5; b++) Assert.Equal(b <= d + 1 ? 1 : 0, System.Array.FindAll(first, t => t == "BadPin" + b).Length);
				Snap(system);
				// After a snapped pick, NewLockPickSystem builds the next attempt. Its pins carry
				// the same tags in the same order.
				Gui.NewLockPickSystem();
				Engine.Run(0.4f, 0.02f);
				Assert.Equal(first, Tags(GameObject.FindGameObjectWithTag("VariableManager")));
			}
			Assert.Empty(Engine.Exceptions);
		}
	}
}
