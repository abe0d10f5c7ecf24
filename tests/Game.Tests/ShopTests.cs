/*
 * Each test launches a ShopCamp, drives the WeaponDealer and its components through public
 * methods, and checks screens, texts, chest contents and data read back through Data.
 * Launch(false) keeps saves and prefs and so models a restart of the game, which the offer counter
 * and save round-trip tests rely on. Several tests end by asserting that Engine.Exceptions is
 * empty, so errors thrown inside engine callbacks fail the test. Dispose resets the billing stub
 * after every test.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Advertisements;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

namespace Game.Tests
{
	public class ShopTests : System.IDisposable
	{
		/// <summary>
		/// xUnit creates a new instance for every test and disposes it afterwards, so purchase
		/// state never carries into the next test.
		/// </summary>
		public void Dispose() { Unibiller.ResetForTest(); }

		/// <summary>
		/// Passes null event data, as no pointer details are needed.
		/// </summary>
		static void Click(GameObject item) { item.GetComponent<SlotObject>().OnPointerClick(null); }

		/// <summary>
		/// Reads back the chest record that the dealer saves under "WeaponsInChest".
		/// </summary>
		static MainCampSave Saved() { return Data.LoadObject<MainCampSave>("WeaponsInChest"); }

		[Fact]
		public void ScreensSwitchThroughFadesOneFadeAtATime()
		{
			ShopCamp s = ShopCamp.Launch();
			GameObject rifle = s.Give(1, 0);
			s.Open();
			WeaponDealer d = s.Dealer;
			d.BuyPanel();
			// Sell comes before the BuyPanel fade has run. Expecting MenuScreen checks that the
			// second switch is dropped while a fade is running.
			d.Sell();
			ShopCamp.Fade();
			Assert.Equal("MenuScreen", s.Screens());
			d.ShowWeaponUpgradeScreen(1);
			ShopCamp.Fade();
			Assert.Equal("UpgradeScreen", s.Screens());
			d.GoBack(); ShopCamp.Fade(); d.InventorySpace(); ShopCamp.Fade();
			Assert.Equal("ResourceScreen", s.Screens());
			d.GoBack(); ShopCamp.Fade(); d.NewOfferScreen(); ShopCamp.Fade();
			Assert.Equal("OfferScreen", s.Screens());
			d.GoBack(); ShopCamp.Fade(); d.GoBack(); ShopCamp.Fade();
			Assert.Equal("BuyScreen", s.Screens());
			d.Sell();
			ShopCamp.Fade();
			Assert.Equal("ChestScreen", s.Screens());
			// Opening the chest screen moves chest items into the dealer's objects panel.
			Assert.Same(d.objectsChestPanel.transform, rifle.transform.parent);

			// Leaving with an item's menu open puts the item back and closes the menu.
			Click(rifle);
			d.OfferShortcut();
			ShopCamp.Fade();
			Assert.Equal("OfferScreen", s.Screens());
			Assert.Same(d.objectsChestPanel.transform, rifle.transform.parent);
			Assert.Same(d.chestScreen.transform, d.activeItemMenu.transform.parent);
			Assert.False(d.activeItemMenu.activeSelf);
			// The third GoBack from the buy screen hides the whole dealer, with no fade needed.
			d.GoBack(); ShopCamp.Fade(); d.GoBack(); ShopCamp.Fade(); d.GoBack();
			Assert.False(d.gameObject.activeSelf);

			// Opening the inventory brings the items back from the shop's chest to the main chest.
			d.EnableInventory();
			Assert.Same(s.Inv.objectChestScreen.transform, rifle.transform.parent);
			Assert.Empty(Engine.Exceptions);
		}

		[Fact]
		public void BuyingChargesAtExactlyThePriceAndRefusesOneGearShort()
		{
			ShopCamp s = ShopCamp.Launch();
			s.Open();
			WeaponDealer d = s.Dealer;
			d.ShowWeaponUpgradeScreen(1);
			// The second request comes before the fade, so the Rifle checks below show category 1
			// stayed.
			d.ShowWeaponUpgradeScreen(2);
			ShopCamp.Fade();
			d.SelectWeapon(4);
			// Selecting the same slot twice must leave it selected.
			d.SelectWeapon(4);
			Assert.True(d.WeaponSlots[4].Selected.gameObject.activeSelf);
			Assert.False(d.WeaponSlots[0].Selected.gameObject.activeSelf);
			// These values follow from Rifle 4's Damage 50 and ClipSize 10 set in BuildPreload.
			Assert.Equal(0.5f, d.powerImage.fillAmount, 3);
			Assert.Equal(0.2f, d.clipImage.fillAmount, 3);
			Assert.Equal("Rifle 4", d.weaponName.text);
			// The gears text shows softWeaponPrice (100 × 5) and the pills text shows
			// hardWeaponPrice (10 × 5).
			Assert.Equal("500", d.weaponGearsPrice.text);
			Assert.Equal("50", d.weaponPillsPrice.text);

			// Cash equal to the price must buy the weapon and leave exactly 0.
			GlobalGameManager.PProfile.Cash = 500;
			d.Buy(0);
			d.BuyItem();
			Assert.Equal(new[] { "Rifle 4(Clone)" }, s.Chest());
			Assert.Equal(0, Data.LoadPlayerProfile().Cash);
			Assert.Equal("0", d.softCur.text);
			Assert.True(d.boughtPanel.activeSelf);
			Assert.Equal(new List<int> { 1 }, Saved().weaponClass);
			Assert.Equal(new List<int> { 4 }, Saved().itemID);

			// 49 is one below the hard price of 50, so the purchase must be refused with nothing
			// charged or added.
			GlobalGameManager.PProfile.HardCash = 49;
			d.Buy(1);
			Assert.Equal("50", d.verificationPrice.text);
			d.BuyItem();
			Assert.True(d.NotEnoughtPanel.activeSelf);
			Assert.Same(d.gearsIcon, d.notEnoughValuta.sprite);
			Assert.Equal(49, GlobalGameManager.PProfile.HardCash);
			Assert.Single(s.Chest());
		}

		[Fact]
		public void InventoryUpgradesGrowTheGridKeepingEveryItem()
		{
			ShopCamp s = ShopCamp.Launch();
			GameObject carried = s.Give(0, 1), water = s.Give(4, 2);
			// Items are moved from the chest onto the grid panel. Water sits one 40 px row lower,
			// so it lands in a different row from the pistol's cells 0 and 1.
			carried.transform.SetParent(s.Inv.objectsPanel.transform, false);
			water.transform.SetParent(s.Inv.objectsPanel.transform, false);
			water.GetComponent<RectTransform>().anchoredPosition = new Vector2(0, -40);
			s.Inv.OnDrop(carried);
			s.Inv.OnDrop(water);
			SlotObject slot = carried.GetComponent<SlotObject>();
			Assert.Equal(new List<int> { 0, 1 }, slot.slots);
			Assert.Equal(2, s.Inv.inventoryItems.Count);
			// The herb stays in the chest, making three saved items in all.
			s.Give(4, 0);
			s.Open();
			WeaponDealer d = s.Dealer;
			d.BuyPanel(); ShopCamp.Fade(); d.InventorySpace(); ShopCamp.Fade();
			Assert.Equal("5000", s.Upgrade.priceText.text);
			// With the 5x4 grid, cells 0 to 19 are owned (green) and cell 20 onward is not (red).
			Assert.Equal(Color.green, s.Upgrade.cellGraphics[19].GetComponent<Image>().color);
			Assert.Equal(Color.red, s.Upgrade.cellGraphics[20].GetComponent<Image>().color);

			// One below the 5000 price.
			GlobalGameManager.PProfile.Cash = 4999;
			d.UpgradeInventory();
			Assert.True(d.NotEnoughtPanel.activeSelf);
			Assert.Equal(4, s.Inv.InventoryHeight);

			// 15000 covers both upgrades (5000 then 10000). Each adds two rows: 4 to 6 to 8.
			GlobalGameManager.PProfile.Cash = 15000;
			d.UpgradeInventory();
			Assert.Equal(6, s.Inv.InventoryHeight);
			Assert.Equal(30, s.Inv.cellGraphics.Length);
			Assert.Equal("10000", s.Upgrade.priceText.text);
			Assert.Equal(Color.red, s.Upgrade.cellGraphics[30].GetComponent<Image>().color);
			// An upgrade clears the grid: placed items go back to the chest and lose their slots.
			Assert.Same(s.Inv.objectChestScreen.transform, carried.transform.parent);
			Assert.Same(s.Inv.objectChestScreen.transform, water.transform.parent);
			Assert.Empty(s.Inv.inventoryItems);
			Assert.Empty(slot.slots);
			Assert.False(slot.isMoved);

			d.UpgradeInventory();
			Assert.Equal(8, s.Inv.InventoryHeight);
			Assert.Equal(0, Data.LoadPlayerProfile().Cash);
			// After the second upgrade the grid has 8 rows, the upgrade grid's full height, and
			// the button is hidden.
			Assert.False(s.Upgrade.upgradeButton.activeSelf);
			Assert.Equal(Color.green, s.Upgrade.cellGraphics[39].GetComponent<Image>().color);
			MainCampSave save = Saved();
			Assert.Equal(8, save.inventoryHeight);
			Assert.Equal(2, save.inventoryUpgradeNum);
			Assert.Equal(3, save.itemID.Count);
			Assert.Empty(Engine.Exceptions);
		}

		[Fact]
		public void SellingQueuesItemsAndStockThenPaysOrCancels()
		{
			ShopCamp s = ShopCamp.Launch();
			s.Give(0, 1);
			GameObject rifle = s.Give(1, 0);
			s.Open();
			s.Dealer.Sell();
			ShopCamp.Fade();
			// Water 2 and Food 1 give the resource seller stock to take.
			s.Stats.Water = 2;
			s.Stats.Food = 1;
			GlobalGameManager.PProfile.Cash = 0;
			Click(rifle);
			Assert.Equal("50", s.Menu.priceText.text);
			s.Menu.Sell();
			// Water sells for 15, so the queue is worth 50 for the rifle plus 15 = 65, and one
			// water leaves the stock.
			s.Resources.WaterForSale();
			Assert.Equal(1, s.Stats.Water);
			Assert.Equal("65", s.SellHolder.totalWorth.text);
			s.Menu.CancelSell();
			Assert.Equal(2, s.Stats.Water);
			Assert.True(rifle.activeSelf);
			Assert.Same(s.Dealer.objectsChestPanel.transform, rifle.transform.parent);
			// Cancelling emptied the queue, so verification must not open.
			s.Menu.SellVerification();
			Assert.False(s.Menu.SellVerificationPanel.activeSelf);

			Click(rifle);
			s.Menu.Sell();
			s.Resources.WaterForSale();
			s.Menu.SellVerification();
			Assert.True(s.Menu.SellVerificationPanel.activeSelf);
			s.Menu.SellItems();
			Assert.Equal(65, Data.LoadPlayerProfile().Cash);
			Assert.Equal(1, Data.LoadProgress().Water);
			// Only the pistol (id 1) is left in the saved chest.
			Assert.Equal(new List<int> { 1 }, Saved().itemID);
			Assert.Equal("0", s.SellHolder.totalWorth.text);

			Engine.Step(0.02f);
			// Unity's bool conversion of an object is false once it has been destroyed, which
			// happens on the step after selling.
			Assert.False(rifle);

			// The next sale of the same resource: its first row starts at the top again.
			s.Resources.WaterForSale();
			// The next water sale takes the last unit, 65 + 15 = 80 in all.
			Assert.Equal(-50, s.SellHolder.sellTexts[0].GetComponent<RectTransform>().anchoredPosition.y);
			s.Menu.SellItems();
			Engine.Step(0.02f);
			Assert.Equal(80, Data.LoadPlayerProfile().Cash);
			Assert.Equal(0, Data.LoadProgress().Water);
		}

		[Fact]
		public void SaleRefusesTheLastWeaponAZeroPriceAndAnUnsellableItem()
		{
			ShopCamp s = ShopCamp.Launch();
			GameObject pistol = s.Give(0, 1), rifle = s.Give(1, 0), junk = s.Give(4, 4), herb = s.Give(4, 0);
			herb.GetComponent<SlotObject>().canSell = false;
			s.Open();
			s.Dealer.Sell();
			ShopCamp.Fade();
			Click(rifle);
			s.Menu.Sell();
			// The rifle is already queued, so selling the pistol would leave no weapon and must be
			// refused.
			Click(pistol);
			s.Menu.Sell();
			Assert.True(s.Menu.needOneWeapon.activeSelf);
			Assert.Same(s.Dealer.activeItemMenu.transform, pistol.transform.parent);
			s.Menu.Hide();
			// Junk's sell price is 0, and the herb has canSell cleared. The warning is reset
			// before each, so both must raise it on their own.
			foreach (GameObject item in new[] { junk, herb })
			{
				s.Menu.cantSell.SetActive(false);
				Click(item);
				s.Menu.Sell();
				Assert.True(s.Menu.cantSell.activeSelf);
				Assert.Same(s.Dealer.objectsChestPanel.transform, item.transform.parent);
			}
			Assert.False(s.SellHolder.sellBut.GetComponent<Button>().interactable);
			Assert.Equal(new List<GameObject> { rifle }, s.SellHolder.sellItems);
			Assert.Equal("50", s.SellHolder.totalWorth.text);
		}

		[Fact]
		public void HardCurrencyPackChargesAndFillsTheChestOrBuysNothing()
		{
			ShopCamp s = ShopCamp.Launch();
			s.Open();
			GlobalGameManager.PProfile.HardCash = 120;
			// 120 hard cash against a price of 100 must leave 20 and add the four weapons listed.
			s.Pack.HardCurPrice(100);
			s.Pack.WhichPayment(1);
			Assert.True(s.Pack.popupPanel.activeSelf);
			s.Pack.HardCurrency();
			Assert.Equal(new[] { "Machinegun 5(Clone)", "Pistol 2(Clone)", "Rifle 8(Clone)", "Shotgun 2(Clone)" }, s.Chest());
			Assert.Equal(20, Data.LoadPlayerProfile().HardCash);
			Assert.Equal("20", s.Dealer.hardCur.text);
			Assert.Equal(4, Saved().itemID.Count);
			Assert.False(s.Pack.gameObject.activeSelf);

			s.Pack.gameObject.SetActive(true);
			// Payment option 15 must leave money and chest unchanged.
			s.Pack.WhichPayment(15);
			s.Pack.HardCurrency();
			Assert.Equal(20, GlobalGameManager.PProfile.HardCash);
			Assert.Equal(4, s.Chest().Count);
		}

		[Fact]
		public void InAppPurchasesGrantOnlyWhatACompletedPurchaseBrings()
		{
			ShopCamp s = ShopCamp.Launch();
			s.Open();
			s.Pack.WhichPayment(0);
			// Starting a purchase grants nothing. The fresh profile's 15 hard cash stays until a
			// purchase completes.
			s.Pack.Money();
			s.Iap.PurchaseItem(5);
			Assert.Empty(s.Chest());
			Assert.Equal(15, GlobalGameManager.PProfile.HardCash);

			// Completing the first product adds twelve items, and the second adds 200 hard cash
			// (15 + 200 = 215) and no items.
			Unibiller.CompletePurchaseForTest("com.vg.talspack1");
			Assert.Equal(12, s.Chest().Count);
			Assert.Equal(12, Saved().itemID.Count);
			Unibiller.CompletePurchaseForTest("com.vg.moneypack3");
			Assert.Equal(215, Data.LoadPlayerProfile().HardCash);
			Assert.Equal("215", s.Dealer.hardCur.text);
			Assert.Equal(12, s.Chest().Count);
		}

		[Fact]
		public void OfferCounterOpensTheDiscountAtTwoAndWraps()
		{
			ShopCamp s = ShopCamp.Launch();
			// The first fresh launch sets the counter to 1.
			Assert.Equal(1, PlayerPrefs.GetInt("OfferState"));
			Assert.False(s.Dealer.newOfferScreen.activeSelf);
			Assert.False(s.Offers.OfferOneDiscount.activeSelf);
			Assert.True(s.Offers.OfferOne.activeSelf);
			// Back in the camp within the same launch: not counted again.
			SceneManager.LoadScene("powergen");
			Engine.Step(0.02f);
			Engine.Step(0.02f);
			Assert.Equal(1, PlayerPrefs.GetInt("OfferState"));

			// Each restart advances the counter. At 2 the discount screen and offer appear, and
			// the next restart wraps it to 0.
			s = ShopCamp.Launch(false);
			Assert.Equal(2, PlayerPrefs.GetInt("OfferState"));
			Assert.True(s.Dealer.newOfferScreen.activeSelf);
			Assert.False(s.Offers.OfferOne.activeSelf);
			Assert.True(s.Offers.OfferTwoDiscount.activeSelf);

			s = ShopCamp.Launch(false);
			Assert.Equal(0, PlayerPrefs.GetInt("OfferState"));
			Assert.False(s.Offers.OfferOneDiscount.activeSelf);
			Assert.True(s.Offers.OfferOne.activeSelf);

			// A counter value of 3 is set by hand, and the next launch must bring it back to 0.
			PlayerPrefs.SetInt("OfferState", 3);
			ShopCamp.Launch(false);
			Assert.Equal(0, PlayerPrefs.GetInt("OfferState"));
		}

		[Fact]
		public void ChestSaveRoundTripMergesAScavangeSaveOnce()
		{
			ShopCamp s = ShopCamp.Launch();
			s.Give(1, 4);
			s.Give(4, 0);
			// Grid height and upgrades bought are changed before Save, so the restart must restore
			// them.
			s.Inv.InventoryHeight = 6;
			s.Upgrade.upgradeBought = 1;
			s.Dealer.Save();
			// The scavenge save adds class 2, id 3, which loads as "Shotgun 3".
			Data.SaveObject(new ScavangeSave { weaponClass = { 2 }, itemID = { 3 } }, "ScavangeSave");

			s = ShopCamp.Launch(false);
			Assert.Equal(new[] { "Green Herb(Clone)", "Rifle 4(Clone)", "Shotgun 3(Clone)" }, s.Chest());
			Assert.Equal(6, s.Inv.InventoryHeight);
			Assert.Equal(30, s.Inv.cellGraphics.Length);
			Assert.Equal(1, s.Upgrade.upgradeBought);
			// The scavenge save is deleted once merged, so the third launch still sees three
			// items.
			Assert.Null(Data.LoadObject<ScavangeSave>("ScavangeSave"));
			s.Dealer.Save();

			s = ShopCamp.Launch(false);
			Assert.Equal(3, s.Chest().Count);
			Assert.Empty(Engine.Exceptions);
		}

		[Fact]
		public void RewardedVideoAddsFifteenGears()
		{
			ShopCamp s = ShopCamp.Launch();
			s.Open();
			s.Video.StartVideoReward();
			// A fresh profile starts with 15 hard cash, and one finished video adds 15.
			Assert.Equal(30, Data.LoadPlayerProfile().HardCash);
			Assert.Equal("30", s.Dealer.hardCur.text);
			Advertisement.NextResult = ShowResult.Skipped;
			// NextResult is static, so finally restores Finished for the other tests, which run
			// one at a time by the assembly setting.
			try { s.Video.StartVideoReward(); }
			finally { Advertisement.NextResult = ShowResult.Finished; }
			Assert.Equal(30, GlobalGameManager.PProfile.HardCash);
		}
	}
}
