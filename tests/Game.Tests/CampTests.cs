/*
 * Each test builds part of the camp from the game's own components, either through CampScene or,
 * for the daily reward, on top of ShopCamp.Launch, and opens it the way a scene load does. It then
 * drives time with Engine.Run and Engine.Step and checks pools, levels, saves, messages and UI
 * contexts. Engine.Run(seconds, step) advances in frames of step seconds, and TickSchedular.Scalar
 * turns each of those seconds into that many clock seconds; the worked numbers below come from
 * this. Some state is static and outlives a test, so Dispose puts the scalar back to 1 and
 * requires that no exception was logged. Calling Engine.Reset("powergen") and then building the
 * objects again stands for the game's next start, and the save files stay in the directory that
 * Scene.Fresh returned.
 */
using System;
using System.IO;
using System.Reflection;
using Slash.Unity.DataBind.Core.Presentation;
using UnityEngine;
using UnityEngine.Advertisements;
using UnityEngine.UI;
using Xunit;

namespace Game.Tests
{
	/// <summary>The camp's jobs, each started where the game starts it.</summary>
	public class CampTests : IDisposable
	{
		/// <summary>Puts the camp's clock back; Unity logs an exception thrown in a message and goes on: none may have been thrown.</summary>
		public void Dispose() { TickSchedular.Scalar = 1; Assert.Empty(Engine.Exceptions); }

		/// <summary>
		/// Only a GlobalGameManager is made, in a fresh save directory. Starting it writes both
		/// save files with the default profile (500 soft, 15 hard cash) and the default progress
		/// (level 1, health 100). A second start then reads back the values saved in between.
		/// </summary>
		[Fact]
		public void GameStartCreatesDefaultSavesThenLoadsThem()
		{
			string dir = Scene.Fresh();
			Scene.Object("GameManager", "GameManager").AddComponent<GlobalGameManager>();

			Assert.True(File.Exists(Path.Combine(dir, "PlayerProfile.dat")));
			Assert.True(File.Exists(Path.Combine(dir, "ProgressData.dat")));
			Assert.Equal(500, GlobalGameManager.PProfile.Cash);
			Assert.Equal(15, GlobalGameManager.PProfile.HardCash);
			Assert.Equal(1, GlobalGameManager.PData.Level);
			Assert.Equal(100, GlobalGameManager.PData.Health);

			GlobalGameManager.PProfile.Cash = 123;
			GlobalGameManager.PData.Level = 4;
			Data.SavePlayerProfile(GlobalGameManager.PProfile);
			Data.SaveProgress(GlobalGameManager.PData);
			// The files stay in dir across the reset, so the new manager loads 123 cash and level
			// 4 instead of the defaults.
			Engine.Reset("powergen");
			Scene.Object("GameManager", "GameManager").AddComponent<GlobalGameManager>();

			Assert.Equal(123, GlobalGameManager.PProfile.Cash);
			Assert.Equal(4, GlobalGameManager.PData.Level);

			// DeleteData removes only the named file, while DeleteAllFiles leaves the directory
			// empty.
			Data.DeleteData("ProgressData");
			Assert.False(File.Exists(Path.Combine(dir, "ProgressData.dat")));
			Assert.True(File.Exists(Path.Combine(dir, "PlayerProfile.dat")));
			Data.DeleteAllFiles();
			Assert.Empty(Directory.GetFiles(dir));
		}

		/// <summary>
		/// A single plant is wired as the camp wires it: two workers, a 10 s tick, a burn of 1
		/// power a tick, a food burn taken from a table of three entries, and 2 in and 1.5 out
		/// between an infinite well and the tank. A separate 5 s ticker keeps count.
		/// </summary>
		[Fact]
		public void ResourceTicksMovePoolsAndFeedTickers()
		{
			CampScene camp = CampScene.Fresh().Managers();
			ResourcePool well = camp.Pool("Well", 0), tank = camp.Pool("WaterStorage", 0), power = camp.Pool("PowerStorage", 1.5f), food = camp.Pool("FoodStorage", 10);
			well.Infinite = true;
			GameObject plant = camp.Go("WaterFilter");
			HumanResources hr = CampScene.Add<HumanResources>(plant, h => h.Count = 2);
			TickResourceSubscriber tick = CampScene.Add<TickResourceSubscriber>(plant, t => t.Tick = 10);
			CampScene.Add<ResourceBurner>(plant, b => b.Resources = new[] { CampScene.Burn(power, 1) });
			CampScene.Add<HRResourceBurner>(plant, b => { b.HR = hr; b.ConsumptionTable = new[] { 0f, 1, 2 }; b.Resources = new[] { food.gameObject }; });
			CampScene.Add<ResourceInOut>(plant, io => { io.Input = 2; io.Output = 1.5f; io.InResourcePool = new[] { well.gameObject }; io.OutResourcePool = new[] { tank.gameObject }; });
			ContextHolder clock = CampScene.Add<ContextHolder>(camp.Go("ClockUI"));
			CampScene.Add<Ticker>(camp.Go("Clock"), t => { t.TimePerTick = 5; t.KeepCount = true; t.TimerContainer = clock.gameObject; });
			camp.Open();
			// The scalar is set after Open, so the opening frames run at normal speed and only the
			// frames below are doubled.
			TickSchedular.Scalar = 2;

			Engine.Run(16, 1); // 32 clock seconds: ticks at 12, 22, 32

			// The three ticks put 3 × 1.5 = 4.5 into the tank and use up the 1.5 power. Food falls
			// by 10 − 3 × 2 = 4, two a tick, which is the table's entry at index 2 for the two
			// workers.
			Assert.Equal(new[] { 0, 1.5f, 4.5f, 0, 4 }, new[] { well.Content, plant.GetComponent<ResourcePool>().Content, tank.Content, power.Content, food.Content });
			// The 5 s clock counts whole ticks in about 32 clock seconds: 32 / 5 = 6.4, so the
			// count is 6.
			Assert.Equal(6, ((TimerContext)clock.Context).Count);

			tick.Tick = 4;
			Engine.Run(8, 1); // moved to 4 s: fires on the 4th, 6th and 8th frame
			// Three more outputs of 1.5 take the tank from 4.5 to 9.
			Assert.Equal(9, tank.Content);
		}

		[Fact]
		public void FacilityPanelShowsTheFacilityAndMovesWorkersAndInput()
		{
			CampScene camp = CampScene.Fresh().Managers();
			FacilityController people = camp.People(1);
			// The filter starts with no workers and holds 20 of its 100 storage. Facility's 10
			// starting units fill the processor's input pool to its capacity of 10.
			FacilityController filter = camp.Facility("WaterFilter", camp.Pool("WaterStorage", 20), 0);
			FacilityController processor = camp.Facility("FoodProcessor", camp.Pool("FoodStorage", 0), 0);
			processor.GetComponent<ResourcePool>().Capacity = 10;
			ContextHolder panel = CampScene.Add<ContextHolder>(camp.Go("FacilityPanel", hidden: true));
			CampScene.Add<ShowFacilityUI>(filter.gameObject, s => s.UI = panel.gameObject);
			camp.Open();
			FacilityController clicked = null;
			FacilityClickAction onClick = f => clicked = f;

			ShowFacilityUI.OnFacilityClick += onClick;
			filter.GetComponent<ShowFacilityUI>().OnClick();
			ShowFacilityUI.OnFacilityClick -= onClick;

			ResourceGeneratorContext ui = (ResourceGeneratorContext)panel.Context;
			Assert.Same(filter.UIContext, ui);
			Assert.True(panel.gameObject.activeSelf);
			Assert.Same(filter, clicked);
			// These values are read from CampScene's tables at level 1 of 4. Storage shows 20/100,
			// and a facility with no workers shows "-". The next capacity is StorageUpgrade[1] =
			// 150, the prices 100 and 5 are the first cost entries, and the input of 10 is the
			// input pool's starting content.
			Assert.Equal(new[] { "1/4", "20/100", "-", "-", "150", "100", "5", "10" }, new[] { ui.Level, ui.Storage, ui.HrContent, ui.HrTime, ui.NextCapacity, ui.UpgradePrice, ui.UpgradeHardPrice, ui.Input });

			ui.AddHR();
			// The camp's only person moves in as one of Max 3 workers, on TimeTable's first tick
			// of 10 s, and the people pool drops to 0. RemoveHR then sends that person back.
			Assert.Equal(new[] { "1/3", "1/10s" }, new[] { ui.HrContent, ui.HrTime });
			Assert.Equal(0, people.RP.Content);
			ui.RemoveHR();
			Assert.Equal(1, people.RP.Content);
			Assert.Equal(0, filter.HR.Count);

			// One unit of the camp's water stock goes into the filter's input pool, taking it from
			// 10 to 11, because the stats name the filter as WaterUser. Progress is saved at once,
			// which is why the reload already shows 9.
			ui.AddInput();
			Assert.Equal(9, camp.Stats.Water);
			Assert.Equal("11", ui.Input);
			Assert.Equal(9, Data.LoadProgress().Water);
			camp.Stats.Water = 0;
			// With no water left, nothing moves and a red message is posted instead.
			ui.AddInput();
			Assert.Equal("11", ui.Input);
			Assert.Equal(new[] { "<color=red>Out of input resources!</color>" }, camp.Messages);
			int food = camp.Stats.Food;
			processor.UIContext.AddInput(); // its input pool is full: the stock keeps its unit
			Assert.Equal(food, camp.Stats.Food);
		}

		[Fact]
		public void UpgradeChargesRaisesLevelSwitchesModelAndGrantsXp()
		{
			CampScene camp = CampScene.Fresh().Managers();
			// A dealer is put in the scene because an upgrade does nothing without the shop's
			// dealer. Cash comes from the default profile of 500 soft and 15 hard.
			camp.Dealer();
			FacilityController filter = camp.Facility("WaterFilter", camp.Pool("WaterStorage", 0), 1);
			GameObject[] models = { camp.Go("Tent", parent: filter.gameObject), camp.Go("Plant", parent: filter.gameObject, hidden: true) };
			filter.UpgradePrefabs = models;
			// The milestones are at levels 1 and 3. Levels 1 and 2 show the tent, and level 3 and
			// above show the plant.
			filter.UpgradeIndices = new[] { 1, 3 };
			ParticleSystem sparks = CampScene.Add<ParticleSystem>(filter.gameObject);
			CampScene.Add<UpgradeFX>(filter.gameObject, u => u.Particles = new[] { sparks });
			camp.Open();

			filter.UIContext.UpgradeSoft();
			// Level 2 costs the first soft price, 500 − 100 = 400, and raises capacity to
			// StorageUpgrade[1] = 150. Level 2 is no milestone, so the tent stays and no sparks
			// play.
			Assert.Equal(new[] { 2, 400, 150 }, new[] { filter.Level, camp.Stats.SoftCash, (int)filter.RP.Capacity });
			Assert.True(models[0].activeSelf);
			Assert.False(sparks.isPlaying);

			filter.UIContext.UpgradeHard();
			// Level 3 bought with hard cash costs the second hard price, 15 − 10 = 5. The saved
			// profile holds both the 400 soft and the 5 hard.
			Assert.Equal(new[] { 3, 5, 400, 5 }, new[] { filter.Level, camp.Stats.HardCash, Data.LoadPlayerProfile().Cash, Data.LoadPlayerProfile().HardCash });
			Assert.Equal(new[] { false, true, true }, new[] { models[0].activeSelf, models[1].activeSelf, sparks.isPlaying });
			// Each upgrade posts its XP: the plain message for level 2 and the milestone message
			// for level 3.
			Assert.Equal(new[] { "<color=green>Facility upgrade 100 XP</color>", "<color=green>Facility milestone 300 XP</color>" }, camp.Messages);
			Assert.Equal("3/4", filter.UIContext.Level);
		}

		[Fact]
		public void EmptyPowerStopsFacilitiesUntilPowerComesBack()
		{
			CampScene camp = CampScene.Fresh().Managers();
			ResourcePool power = camp.Pool("PowerStorage", 1), water = camp.Pool("WaterStorage", 0);
			// The filter has one unit of power and burns one each tick. The radio tower sits on
			// the same PowerController.
			FacilityController filter = camp.Facility("WaterFilter", water, 1, power);
			RadioTower tower = camp.Radio(camp.People(0).RP);
			CampScene.Add<PowerController>(power.gameObject, p => p.FacilityControllers = new[] { filter, tower.fc });
			camp.Open();
			Assert.True(filter.HasPower);

			Engine.Run(11, 1); // the first tick burns the last power before the filter would pour
			// The radio's timer ratio is read after the power is gone. It must stay the same over
			// the next five seconds, which shows the tower stops along with the filter.
			float radio = tower.UITimerContext.Ratio;
			Engine.Run(5, 1);

			// Both the filter's input pool and its storage turn inactive, and its panel context
			// flags the loss of power.
			Assert.Equal(new[] { false, false, false, true }, new[] { filter.HasPower, filter.GetComponent<ResourcePool>().IsActive, water.IsActive, filter.UIContext.PowerInActive });
			Assert.Equal(0, water.Content);
			Assert.Equal(radio, tower.UITimerContext.Ratio);
			Assert.Equal(new[] { "<color=yellow>No Power!!!</color>", "<color=yellow>No Power!!!</color>" }, camp.Messages);

			// Power coming back restarts them at once, without a frame being stepped.
			power.In(5);
			Assert.True(filter.HasPower);
			Assert.True(water.IsActive);
		}

		[Fact]
		public void PopulationIsLostToHungerGainedByRadioAndRaidsAndShown()
		{
			CampScene camp = CampScene.Fresh().Managers();
			// NewHRCount 1 is one newcomer waiting to join the camp.
			PlayerPrefs.SetInt("NewHRCount", 1);
			FacilityController people = camp.People(0);
			ResourcePool food = camp.Pool("FoodStorage", 0), water = camp.Pool("WaterStorage", 50);
			CampScene.Add<HRResourceAdder>(people.gameObject);
			CampScene.Add<ShowHR>(people.gameObject);
			ResourceBurner thirst = CampScene.Add<ResourceBurner>(people.gameObject, b => b.Resources = new[] { CampScene.Burn(water, 0) });
			CampScene.Add<PopulationRBController>(people.gameObject, p => { p.RP = people.RP; p.Consumption = 0.5f; });
			CampScene.Add<TickResourceSubscriber>(people.gameObject, t => t.Tick = 60);
			FacilityController filter = camp.Facility("WaterFilter", camp.Pool("Filtered", 0), 1);
			HRKiller killer = CampScene.Add<HRKiller>(camp.Go("HRKiller"), k => { k.HRPool = people; k.HRUsers = new[] { filter }; k.Dependencies = new[] { food, water }; });
			RadioTower tower = camp.Radio(people.RP);
			TickSchedular.Scalar = 100; // 10 clock seconds a frame while opening, then 100 a frame: a population tick each frame
			camp.Open();
			// Opening adds the waiting newcomer and clears the count. The water burn, created as
			// 0, takes the 0.5 given to PopulationRBController.
			Assert.Equal(new[] { 1f, 0, 1, 0.5f }, new[] { people.RP.Content, PlayerPrefs.GetInt("NewHRCount"), ProgressStats.pc.HrCount, thirst.Resources[0].Consumption });

			Engine.Step(1); // hunger takes the idle worker
			// One population tick burns 0.5 water, taking it from 50 to 49.5.
			Assert.Equal(new[] { 0, 0, 49.5f }, new[] { people.RP.Content, ProgressStats.pc.HrCount, water.Content });
			Engine.Step(1); // then one from the filter, back into the pool
			Assert.Equal(new[] { 0, 1f }, new[] { filter.HR.Count, people.RP.Content });
			Engine.Step(1);
			Engine.Step(1); // nobody is left; the radio's 6-minute call brings one
			Assert.Equal(new[] { 1f, 1 }, new[] { people.RP.Content, ProgressStats.pc.HrCount });
			Assert.Equal(60 / 360f, tower.UITimerContext.Ratio, 4);
			Assert.Equal("300", tower.fc.UIContext.Capacity);
			string died = "<color=red> Population -1</color>";
			// Three losses to hunger are posted, then the notice that the population is zero.
			Assert.Equal(new[] { died, died, died, "<color=red>Population count = zero</color>" }, camp.Messages);

			UnityEngine.Object.Destroy(killer.gameObject);
			Engine.Step(0); // the killer's last tick, then it is destroyed at the frame's end
			Engine.Step(1);
			// The killer's last tick posts a fifth message. After it is destroyed, a full tick
			// adds none.
			Assert.Equal(5, camp.Messages.Length); // and is ticked no more
		}

		/// <summary>
		/// Builds the same filter on every start, with two workers, a FacilityLoader on the
		/// facility and a PoolLoader on its storage. Callers pass a plain CampScene, not
		/// CampScene.Fresh, so the save directory is not started over.
		/// </summary>
		static FacilityController SavedFilter(CampScene camp)
		{
			camp.Managers();
			FacilityController filter = camp.Facility("WaterFilter", camp.Pool("WaterStorage", 0), 2);
			CampScene.Add<FacilityLoader>(filter.gameObject);
			CampScene.Add<PoolLoader>(filter.RP.gameObject);
			camp.Open();
			return filter;
		}

		[Fact]
		public void LoadersSaveTheCampOnQuitAndLoadItNextStart()
		{
			string dir = Scene.Fresh();
			FacilityController filter = SavedFilter(new CampScene());
			// Two upgrades take the filter to level 3, and sending one worker back leaves 1. The
			// storage holds 42 and the input pool holds 7.
			filter.UpgradeFacility();
			filter.UpgradeFacility();
			filter.RemoveHR();
			filter.RP.Content = 42;
			filter.GetComponent<ResourcePool>().Content = 7;

			Engine.Quit();
			// Quitting writes one file for each loader, named after the loader's object.
			Assert.True(File.Exists(Path.Combine(dir, "WaterFilter.dat")));
			Assert.True(File.Exists(Path.Combine(dir, "WaterStorage.dat")));
			Engine.Reset("powergen");
			filter = SavedFilter(new CampScene());

			Assert.Equal(new[] { 3, 1 }, new[] { filter.Level, filter.HR.Count });
			// A capacity of 200 is StorageUpgrade[2], the entry for level 3.
			Assert.Equal(new[] { 42f, 7, 200 }, new[] { filter.RP.Content, filter.GetComponent<ResourcePool>().Content, filter.RP.Capacity });
			Assert.Equal("3/4", filter.UIContext.Level);

			// A saved level above the cap starts at the cap.
			FacilityData saved = Data.LoadObject<FacilityData>("WaterFilter");
			saved.Level = 9;
			Data.SaveObject(saved, "WaterFilter");
			Engine.Reset("powergen");
			filter = SavedFilter(new CampScene());
			// MaxUpgrade is 4, so the capacity is StorageUpgrade[3] = 250.
			Assert.Equal(new[] { 4, 250 }, new[] { filter.Level, (int)filter.RP.Capacity });
			Assert.Equal("4/4", filter.UIContext.Level);
		}

		[Fact]
		public void TimeSkipSpinsTheHoursAwayAndMedBayHeals()
		{
			CampScene camp = CampScene.Fresh().Managers();
			// HoursPassed 3 is three hours owed to the clock, which the spinner's overlay offers
			// as spins.
			PlayerPrefs.SetInt("HoursPassed", 3);
			GameObject eco = camp.Go("EcoSystem", "EcoSystem");
			ContextHolder overlay = CampScene.Add<ContextHolder>(camp.Go("Overlay", parent: eco, hidden: true));
			TimeSpinner spinner = CampScene.Add<TimeSpinner>(eco, s => { s.OverLay = overlay.gameObject; s.Message = camp.Go("Message", parent: overlay.gameObject); s.Processor = camp.Go("Processor", parent: overlay.gameObject); });
			eco.GetComponent<Ticker>().TimerContainer = CampScene.Add<ContextHolder>(camp.Go("HourUI")).gameObject;
			GameObject popup = camp.Go("HealPopUp", hidden: true);
			MedBay bay = CampScene.Add<MedBay>(camp.Go("MedBay"), m => m.HealPopUp = popup);
			camp.Open();
			Func<int> spins = () => ((TimeSpinnerContext)overlay.Context).Spins;

			Engine.Run(0.4f, 0.1f); // the backlog is offered half a second in
			Assert.Equal(new[] { true, true, false }, new[] { overlay.gameObject.activeSelf, spinner.Message.activeSelf, spinner.Processor.activeSelf });
			Assert.Equal(3, spins());
			spinner.StartSpinning();
			// A second press does not raise the speed again, so the scalar stays at 100.
			spinner.StartSpinning(); // the button pressed again
			Assert.Equal(100, TickSchedular.Scalar);
			// Three hours of 60 clock seconds each make 180 clock seconds, which is 1.8 s at 100x.
			// So 2 s clears the backlog, resets HoursPassed and the scalar, and hides the overlay.
			Engine.Run(2, 0.1f); // an hour is 60 clock seconds: 0.6 s at 100x
			Assert.Equal(new[] { 0, 0 }, new[] { spins(), PlayerPrefs.GetInt("HoursPassed", -1) });
			Assert.Equal(1, TickSchedular.Scalar);
			Assert.False(overlay.gameObject.activeSelf);

			GlobalGameManager.PData.Health = 40;
			// A normal heal fills health to 100, saves it, and costs six hours of spinning, shown
			// with the processor. Six hours take 6 × 0.6 = 3.6 s, so 4 s ends them.
			bay.OnNormalHeal();
			Assert.Equal(new[] { 100f, 100, 100 }, new[] { ProgressStats.pc.PlayerHealth, GlobalGameManager.PData.Health, Data.LoadProgress().Health });
			Assert.Equal(6, spins());
			Assert.True(spinner.Processor.activeSelf);
			Engine.Run(4, 0.1f);
			Assert.Equal(1, TickSchedular.Scalar);

			GlobalGameManager.PData.Health = 40;
			// The ad stub reports Finished for the next show. The video heal costs only two spins
			// and uses the "rewardedVideo" placement.
			Advertisement.NextResult = ShowResult.Finished;
			bay.OnShowVidAd();
			Assert.Equal(new[] { 100f, 2 }, new[] { GlobalGameManager.PData.Health, spins() });
			Assert.Equal("rewardedVideo", Advertisement.Shown[Advertisement.Shown.Count - 1]);
		}

		[Fact]
		public void SunTurnsTheDayAndTheCampFireFollows()
		{
			CampScene camp = CampScene.Fresh().Managers();
			GameObject sky = camp.Go("Sun"), lamps = camp.Go("Lamps", parent: sky, hidden: true), daylight = camp.Go("Daylight", parent: sky, hidden: true);
			// The lamps and the daylight start hidden under the sun object. DayNightSwitch turns
			// them on at dusk and at dawn.
			CampScene.Add<Sun>(sky, s => s.TimeOfDay = 0.2f);
			CampScene.Add<DayNightSwitch>(sky, d => { d.EnableOnDusk = new[] { lamps }; d.EnableOnDawn = new[] { daylight }; });
			GameObject fire = camp.Go("CampFire"), flames = camp.Go("Flames", parent: fire);
			Light glow = CampScene.Add<Light>(fire, l => l.intensity = 2);
			CampScene.Add<CampFire>(fire, c => c.ToEnable = new[] { flames });
			camp.Open();
			// The scalar is set after Open, so each 1 s frame below is 100 clock seconds.
			TickSchedular.Scalar = 100;

			Engine.Run(3, 1); // dawn is 72 clock seconds away
			// Three frames are 300 clock seconds, which is past dawn at 72 and before dusk at 72 +
			// 720 = 792. So the day's objects are on, the fire is out and its light is 0.
			Assert.Equal(new[] { false, true, false }, new[] { lamps.activeSelf, daylight.activeSelf, flames.activeSelf });
			Assert.Equal(0, glow.intensity);

			Engine.Run(8, 1); // dusk is 720 clock seconds after dawn
			// Eight more frames reach 1100 clock seconds, past 792. The fire's light returns to
			// the 2 it was given.
			Assert.Equal(new[] { true, false, true }, new[] { lamps.activeSelf, daylight.activeSelf, flames.activeSelf });
			Assert.Equal(2, glow.intensity);
		}

		[Fact]
		public void XpLevelsUpPastEachTargetAndMessagesComeAndGo()
		{
			CampScene camp = CampScene.Fresh().Managers();
			GameObject line = Scene.Object("FeedbackText");
			line.AddComponent<RectTransform>();
			line.AddComponent<Text>();
			// The feedback line is marked as a prefab asset, so each message shows a clone of it,
			// and a Destroy aimed at the line itself would be refused.
			Engine.MarkPrefab(line);
			MessageCenter feedback = CampScene.Add<MessageCenter>(camp.Go("Feedback"), m => { m.messageGO = line; m.transform.position = new Vector3(0, 100, 0); });
			camp.Open();

			Assert.True(XP.Instance.AddExp(500, "Raid")); // 122 + 146 + 183 to level 4, 49 over
			Assert.Equal(new[] { 4, 49, 4 }, new[] { GlobalGameManager.PData.Level, GlobalGameManager.PData.XP, camp.Stats.Level });
			Assert.Equal(new[] { 4, 49 }, new[] { Data.LoadProgress().Level, Data.LoadProgress().XP });
			Engine.Run(0.6f, 0.1f);
			// Level 4's target is 243 XP, so the bar shows 49 of it.
			Assert.Equal(49f / 243, ProgressStats.pc.Xp, 4);
			// Ten more XP stay below the target, so there is no level up, AddExp returns false,
			// and 49 + 10 = 59 is saved.
			Assert.False(XP.Instance.AddExp(10, "Kill"));
			Assert.Equal(59, Data.LoadProgress().XP);

			MessageCollectionContext messages = (MessageCollectionContext)camp.Manager.GetComponent<ContextHolder>().Context;
			Assert.Equal(new[] { "<color=white>Raid 500 XP</color>", "<color=white>Kill 10 XP</color>" }, camp.Messages);
			MessageHandler.Instance.RemoveMessage(messages.Messages[0]);
			Assert.Equal(new[] { "<color=white>Kill 10 XP</color>" }, camp.Messages);

			feedback.ShowFeedbackMessage("Saved", 4);
			Assert.Equal("Saved", feedback.transform.GetChild(0).GetComponent<Text>().text);
			// The message lasts 4 s, so by 4.2 s its clone is gone from under the feedback object.
			Engine.Run(4.2f, 0.1f);
			Assert.Equal(0, feedback.transform.childCount);
			feedback.ShowFeedbackMessage("Up", 4, true);
			Engine.Run(2, 0.1f);
			Assert.InRange(feedback.transform.GetChild(0).localPosition.y, 0, 5); // rises 5 from where it starts

			// However much XP arrives, the level stops at 25.
			XP.Instance.AddExp(100000, "Raid");
			Assert.Equal(new[] { 25, 25 }, new[] { GlobalGameManager.PData.Level, camp.Stats.Level }); // the last level
		}

		[Fact]
		public void TutorialPagesOnAndTheFirstChoiceGrantsXpOnce()
		{
			// FirstScavange keeps the choice in a static field, which outlives earlier tests run
			// in the same process. It is cleared through reflection so that the XP is granted
			// here.
			typeof(FirstScavange).GetField("HasSelected", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, false);
			CampScene camp = CampScene.Fresh().Managers();
			GameObject hud = camp.Go("Hud"), book = camp.Go("Tutorial");
			GameObject[] pages = { camp.Go("Page0", parent: book, hidden: true), camp.Go("Page1", parent: book, hidden: true), camp.Go("Page2", parent: book, hidden: true) };
			GameObject help = camp.Go("HelpPannel", parent: pages[2]);
			CampScene.Add<NameChecker>(pages[1], n => n.Name = "WaterFilter");
			TutorialNextOnClick next = CampScene.Add<TutorialNextOnClick>(camp.Go("Next", parent: book));
			TutorialCampHandler tutorial = CampScene.Add<TutorialCampHandler>(book, t => { t.DisableOnInit = new[] { hud }; t.PageOrder = pages; });
			GameObject panel = CampScene.Add<ContextHolder>(camp.Go("FacilityPanel", hidden: true)).gameObject;
			ShowFacilityUI food = CampScene.Add<ShowFacilityUI>(camp.Facility("FoodProcessor", camp.Pool("FoodStorage", 0), 1).gameObject, s => s.UI = panel);
			ShowFacilityUI water = CampScene.Add<ShowFacilityUI>(camp.Facility("WaterFilter", camp.Pool("WaterStorage", 0), 1).gameObject, s => s.UI = panel);
			FirstScavange choice = CampScene.Add<FirstScavange>(camp.Go("FirstScavange"));
			camp.Open();

			// Init hides the HUD, shows the first page and stops the clock by setting the scalar
			// to 0.
			tutorial.Init();
			Assert.Equal(new[] { false, true }, new[] { hud.activeSelf, pages[0].activeSelf });
			Assert.Equal(0, TickSchedular.Scalar);
			next.OnPointerClick(null);
			food.OnClick(); // page 1 waits for the water filter
			Assert.True(pages[1].activeSelf);
			water.OnClick();
			Assert.True(pages[2].activeSelf);
			next.OnPointerClick(null);
			// Leaving the last page hides it together with its help panel, and the clock runs
			// again.
			Assert.Equal(new[] { false, false }, new[] { pages[2].activeSelf, help.activeSelf });
			Assert.Equal(1, TickSchedular.Scalar);
			// Clicks after the tutorial has ended must change nothing and throw nothing, which
			// Dispose checks.
			next.OnPointerClick(null);
			water.OnClick();

			choice.Scavenge();
			choice.Settle();
			Assert.Equal(new[] { "<color=white>xp 50 XP</color>", "<color=white>Adventurer 75 XP</color>" }, camp.Messages);
			// A FirstScavange made after a choice was taken turns its own object off within a
			// frame.
			GameObject later = Scene.Object("FirstScavange");
			later.AddComponent<FirstScavange>();
			Engine.Step(0.1f);
			Assert.False(later.activeSelf);
		}

		/// <summary>The camp's shop with the daily reward panel: 5 hard cash, 100 soft cash, then a rifle.</summary>
		static ConsecutiveDays DailyReward(bool fresh)
		{
			ShopCamp shop = ShopCamp.Launch(fresh);
			// The camp is built with a plain CampScene, not CampScene.Fresh, so the shop just
			// launched is kept.
			CampScene camp = new CampScene();
			GameObject daily = camp.Go("DailyReward");
			Transform days = camp.Go("Days", parent: daily).transform;
			// Three days, each with an outline and three labels. Label 2 is read as the day's
			// reward amount.
			for (int i = 0; i < 3; i++)
			{
				GameObject day = camp.Go("Day" + i, parent: days.gameObject);
				CampScene.Add<Outline>(day);
				for (int j = 0; j < 3; j++) CampScene.Add<Text>(camp.Go("Label" + j, parent: day));
			}
			GameObject claim = CampScene.Add<Button>(camp.Go("Claim", parent: daily)).gameObject;
			CampScene.Add<ContextHolder>(daily);
			RewardCouple[] rewards = { new RewardCouple { CashType = Currency.Hard, Amount = 5 }, new RewardCouple { CashType = Currency.Soft, Amount = 100 }, new RewardCouple { CashType = Currency.Weapon } };
			ConsecutiveDays reward = CampScene.Add<ConsecutiveDays>(daily, c => { c.claimButt = claim; c.Panel = days; c.isActive = Color.green; c.notActive = Color.red; c.videoRewards = rewards; c.weaponReward = shop.Manager.DecideSprite(1, 0); });
			camp.Open();
			return reward;
		}

		[Fact]
		public void DailyRewardPaysAfterTheVideoAndWaitsADay()
		{
			ConsecutiveDays daily = DailyReward(true);
			Button claim = daily.claimButt.GetComponent<Button>();
			Assert.True(claim.interactable); // the first claim needs no wait
			Assert.Equal("5", daily.Panel.GetChild(0).GetChild(2).GetComponent<Text>().text);
			Assert.Equal(Color.green, daily.Panel.GetChild(0).GetComponent<Outline>().effectColor);

			daily.StartVideoAdd();
			// Claiming after the video adds day 0's 5 hard cash, 15 + 5 = 20, and saves it. It
			// also moves the day counter and its saved copy to 1.
			Assert.Equal(new[] { 20, 20, 1, 1 }, new[] { GlobalGameManager.PProfile.HardCash, Data.LoadPlayerProfile().HardCash, daily.dayCounter, PlayerPrefs.GetInt("DayCount") });
			Assert.Equal("20", WeaponDealer.instance.hardCur.text);
			Assert.False(claim.interactable);
			Assert.Equal(Color.red, daily.Panel.GetChild(0).GetComponent<Outline>().effectColor);

			// With DayCount at 2 and the last claim 25 hours back, the next start is the third day
			// and is past a day's wait.
			PlayerPrefs.SetInt("DayCount", 2);
			GlobalGameManager.PProfile.TimeStamp = DateTime.Now.AddHours(-25);
			Data.SavePlayerProfile(GlobalGameManager.PProfile);
			daily = DailyReward(false); // the next day's start
			Assert.True(daily.claimButt.GetComponent<Button>().interactable);
			daily.StartVideoAdd();
			// Claiming the last day wraps the count back to 0.
			Assert.Equal(0, PlayerPrefs.GetInt("DayCount"));
			Assert.False(DailyReward(false).claimButt.GetComponent<Button>().interactable); // after the wrap a restart waits too
			// The weapon reward lands in the chest as a clone of the rifle, and it is still there
			// after the shop is launched again.
			Assert.Equal(new[] { "Rifle 0(Clone)" }, ShopCamp.Launch(false).Chest()); // the weapon is still there after a restart
		}
	}
}
