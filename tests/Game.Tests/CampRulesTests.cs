using System;
using System.Linq;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
	/// <summary>The rules the camp's jobs rest on: pools, tick subscriptions, upgrade limits, worker moves.</summary>
	public class CampRulesTests : IDisposable
	{
		/// <summary>Puts the camp's clock back; Unity logs an exception thrown in a message and goes on: none may have been thrown.</summary>
		public void Dispose() { TickSchedular.Scalar = 1; Assert.Empty(Engine.Exceptions); }

		[Fact]
		public void PoolsClampReportOverflowAndRefuseWhenInactiveEmptyOrFull()
		{
			CampScene camp = CampScene.Fresh();
			ResourcePool tank = camp.Pool("Tank", 90), well = camp.Pool("Well", 0), cup = camp.Pool("Cup", 0);
			well.Infinite = true;
			CampScene.Add<ShowHR>(camp.People(1).gameObject); // no progress context here: nothing is shown
			camp.Open();
			int changes = 0;
			tank.OnResourceChange += () => changes++;

			Assert.Equal(15, tank.In(25)); // overflow past the capacity is handed back
			Assert.True(tank.IsFull);
			tank.In(-150);
			Assert.True(tank.IsEmpty);
			tank.Content = 3;
			Assert.Equal(3, tank.Out(5)); // only what it held
			Assert.Equal(new[] { 7f, 0 }, new[] { well.Out(7), well.Content });
			Assert.Equal(3, changes);

			Assert.False(cup.ApplyOut(tank, 1)); // empty
			Assert.True(cup.ApplyIn(well, 2));
			Assert.True(cup.ApplyOut(tank, 5));
			Assert.Equal(new[] { 0, 2f }, new[] { cup.Content, tank.Content });
			tank.Content = 100;
			Assert.False(tank.ApplyIn(well, 1)); // full
			tank.IsActive = false;
			Assert.False(tank.ApplyOut(cup, 1));
			Assert.Equal(new[] { 0, 100f }, new[] { cup.Content, tank.Content });

			tank.IsActive = true;
			tank.Content = 95;
			Assert.True(well.ApplyOut(cup, 10)); // an infinite pool gives from an empty Content
			Assert.True(cup.ApplyOut(tank, 10)); // what the tank can't hold stays in the cup
			Assert.Equal(new[] { 5, 100f }, new[] { cup.Content, tank.Content });
			tank.Content = 98;
			Assert.True(tank.ApplyIn(cup, 5)); // and what it can't take goes back
			Assert.Equal(new[] { 3, 100f, 0 }, new[] { cup.Content, tank.Content, well.Content });
		}

		[Fact]
		public void MoreWorkersMoveTheFacilityToAShorterTick()
		{
			CampScene camp = CampScene.Fresh().Managers();
			FacilityController people = camp.People(1);
			FacilityController filter = camp.Facility("WaterFilter", camp.Pool("WaterStorage", 0), 1);
			FacilityController pump = camp.Facility("Pump", camp.Pool("Tank", 0), 0);
			pump.HR = null; // a facility without workers keeps its own tick
			camp.Open();
			camp.Stats.SoftCash = camp.Stats.HardCash = 0;
			pump.UIContext.UpgradeSoft(); // no money and no shop in this scene: nothing happens
			pump.UIContext.UpgradeHard();
			Assert.Equal(1, pump.Level);
			Engine.Run(10, 1);
			Assert.Equal(1, filter.RP.Content);

			filter.AddHR(); // two workers: 8 s instead of 10
			Assert.Equal(8, filter.Ticker.Tick);
			Engine.Run(18, 1); // the 10 s interval would have fired too on the 10th frame
			Assert.Equal(3, filter.RP.Content);
			Assert.Equal("1/8s", filter.UIContext.HrTime);
		}

		[Fact]
		public void UpgradeStopsAtTheCapAndWithoutMoneyAndLevelsStayInRange()
		{
			CampScene camp = CampScene.Fresh().Managers();
			WeaponDealer dealer = camp.Dealer();
			FacilityController filter = camp.Facility("WaterFilter", camp.Pool("WaterStorage", 0), 1, camp.Pool("PowerStorage", 50));
			GameObject[] models = { camp.Go("Tent", parent: filter.gameObject), camp.Go("Plant", parent: filter.gameObject, hidden: true) };
			filter.UpgradePrefabs = models;
			filter.UpgradeIndices = new[] { 1, 3 };
			filter.ProductionRB = new[] { 1, 3 }.Select(l => new ResourceBurnerUpgradeTable { level = l, RBC = new[] { new ResourceBurnerController { Name = "PowerStorage", Consumption = l } } }).ToArray();
			RadioTower tower = camp.Radio(camp.People(0).RP);
			camp.Open();
			ResourceGeneratorContext ui = filter.UIContext;

			camp.Stats.SoftCash = 350;
			ui.UpgradeSoft();
			ui.UpgradeSoft();
			ui.UpgradeSoft(); // 300 with 50 left
			Assert.Equal(new[] { 3, 50 }, new[] { filter.Level, camp.Stats.SoftCash });
			Assert.True(dealer.notEnoughGears.activeSelf);

			dealer.notEnoughGears.SetActive(false);
			ui.UpgradeHard();
			ui.UpgradeHard(); // at the cap: nothing
			ui.UpgradeSoft();
			Assert.Equal(new[] { 4, 0, 50, 250 }, new[] { filter.Level, camp.Stats.HardCash, camp.Stats.SoftCash, (int)filter.RP.Capacity });
			Assert.Equal(new[] { "4/4", "-", "-", "-" }, new[] { ui.Level, ui.UpgradePrice, ui.UpgradeHardPrice, ui.NextCapacity });
			Assert.False(dealer.notEnoughGears.activeSelf);
			Assert.True(models[1].activeSelf); // past the last milestone the last model stays
			Assert.False(models[0].activeSelf);

			filter.Level = 9;
			filter.LevelInit();
			Assert.Equal(4, filter.Level);
			for (int i = 0; i < 4; i++) filter.DownGradeFacility();
			Assert.Equal(1, filter.Level);
			Assert.True(models[0].activeSelf);
			Assert.Equal(new[] { "1", "1" }, new[] { filter.RB.Resources[0].Consumption.ToString(), filter.UIContext.PowerProductionLoss }); // back to the first table's burn
			filter.Level = 4;
			filter.LevelInit(); // a saved level loads with its own table
			Assert.Equal("3", filter.UIContext.PowerProductionLoss);

			tower.fc.UpgradeFacility(); // the radio's call shortens to 4 minutes at once
			Engine.Step(1);
			Assert.Equal(new[] { "4m", "2m", "239" }, new[] { tower.fc.UIContext.Input, tower.fc.UIContext.NextCapacity, tower.fc.UIContext.Capacity });
			tower.fc.DownGradeFacility(); // a longer call waits for the running one to end
			Engine.Step(1);
			Assert.Equal(new[] { "6m", "238" }, new[] { tower.fc.UIContext.Input, tower.fc.UIContext.Capacity });
		}

		[Fact]
		public void WorkerIsRefusedByAnEmptyOrFullPoolOrFacility()
		{
			CampScene camp = CampScene.Fresh().Managers();
			FacilityController people = camp.People(1, 2);
			FacilityController filter = camp.Facility("WaterFilter", camp.Pool("WaterStorage", 0), 0);
			camp.Open();

			filter.RemoveHR(); // nobody to send back
			filter.AddHR();
			filter.AddHR(); // the pool is empty
			Assert.Equal(new[] { 1, 0 }, new[] { filter.HR.Count, (int)people.RP.Content });

			people.RP.Content = 2;
			filter.RemoveHR(); // the pool is full
			Assert.Equal(new[] { 1, 2 }, new[] { filter.HR.Count, (int)people.RP.Content });

			people.RP.Content = 1;
			filter.HR.Count = 3;
			filter.AddHR(); // the facility is full
			Assert.Equal(new[] { 3, 1 }, new[] { filter.HR.Count, (int)people.RP.Content });

			filter.HR.Count = 1;
			filter.RemoveHR(); // without workers the facility stops
			Assert.False(filter.GetComponent<ResourcePool>().IsActive);
			Assert.Equal(2, people.RP.Content);
		}
	}
}
