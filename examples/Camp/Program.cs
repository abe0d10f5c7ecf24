// The camp's start: a console program doing Unity's part for the powergen scene. It builds the camp's objects as
// the scene holds them (made inactive, inspector fields set, then all activated, as a scene load does), runs the
// engine's frame loop for the game hours given on the command line (default 12; an hour is 60 s of the camp's
// clock, run at TickSchedular.Scalar 20), quits as Unity does, so the loaders save, then prints what the game's
// code computed. The next run loads that save and goes on from it.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Reflection;
using Slash.Unity.DataBind.Core.Presentation;
using UnityEngine;

/// <summary>
/// Every object below is built inactive by Go, given its components and inspector values, and only
/// then activated together, so no Awake or Start sees a half-set object.
/// </summary>
static class Program
{
	/// <summary>
	/// Holds each object made by Go, in creation order, for the one activation pass in Main; Flames
	/// is made with new GameObject directly, so it is not in this list and stays off.
	/// </summary>
	static readonly List<GameObject> scene = new List<GameObject>();

	static GameObject Go(string name, string tag = "Untagged")
	{
		GameObject go = new GameObject(name) { tag = tag };
		// Deactivated before any component is added, so the components' Awake waits until the
		// activation pass, after the inspector values are in.
		go.SetActive(false);
		scene.Add(go);
		return go;
	}

	// A component as the scene holds it: unset public arrays empty, as Unity's serializer leaves them, then the inspector's values.
	static T Add<T>(GameObject go, Action<T> inspector = null) where T : Component
	{
		T c = go.AddComponent<T>();
		// Only public instance array fields still null get an empty array of their element type,
		// so code reading .Length never meets null; arrays a constructor or initializer already
		// set are left alone.
		foreach (FieldInfo f in typeof(T).GetFields(BindingFlags.Public | BindingFlags.Instance))
			if (f.FieldType.IsArray && f.GetValue(c) == null) f.SetValue(c, Array.CreateInstance(f.FieldType.GetElementType(), 0));
		// Runs after the empty arrays, so any array the inspector sets replaces the empty one.
		if (inspector != null) inspector(c);
		return c;
	}

	static ResourcePool Pool(string name, float content, float capacity, string tag = "Untagged")
	{
		// The pool's values are set before PoolLoader is added on the same object.
		ResourcePool pool = Add<ResourcePool>(Go(name, tag), p => { p.Content = content; p.Capacity = capacity; });
		Add<PoolLoader>(pool.gameObject);
		return pool;
	}

	static ResourceBurner.ResourceConsumption Burn(ResourcePool pool, float amount)
	{
		return new ResourceBurner.ResourceConsumption { ResourceHolder = pool.gameObject, Consumption = amount };
	}

	// A facility turning its own input pool into its storage, one unit a tick, the tick set by its workers.
	static FacilityController Facility(string name, float input, ResourcePool storage, ResourcePool power)
	{
		GameObject go = Go(name);
		HumanResources hr = Add<HumanResources>(go, h => { h.Count = 1; h.Max = 3; });
		TickResourceSubscriber tick = Add<TickResourceSubscriber>(go, t => t.Tick = 30);
		Add<ResourceInOut>(go, io => { io.Output = 1; io.OutResourcePool = new[] { storage.gameObject }; });
		// The facility's input is its own ResourcePool, read back from the object; the input
		// argument is its starting content, for example 24 for the PowerGenerator.
		go.GetComponent<ResourcePool>().Content = input;
		// With no power pool, as for the PowerGenerator, the facility gets no ResourceBurner and
		// RB stays null; the others burn 0.5 from the power pool.
		ResourceBurner rb = power == null ? null : Add<ResourceBurner>(go, b => b.Resources = new[] { Burn(power, 0.5f) });
		Add<FacilityLoader>(go);
		return Add<FacilityController>(go, f =>
		{
			f.DataBlock = name; f.RP = storage; f.HR = hr; f.RB = rb; f.Ticker = tick; f.MaxUpgrade = 4; f.TimeTable = new[] { 30, 20, 15 };
			// Four storage sizes match MaxUpgrade 4, while the time and cost tables hold three
			// entries each.
			f.StorageUpgrade = new[] { 100, 150, 200, 250 }; f.UpgradeCostTable = new[] { 100, 200, 300 }; f.UpgradeCostTableHardCash = new[] { 5, 10, 15 };
		});
	}

	static void Main(string[] args)
	{
		// Parsed with the invariant culture so "1.5" reads the same on any locale; text that is
		// not a number throws FormatException.
		float hours = args.Length > 0 ? float.Parse(args[0], CultureInfo.InvariantCulture) : 12;
		string local = Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData);
		// An empty local application data path falls back to the temp folder.
		Application.persistentDataPath = Path.Combine(local == "" ? Path.GetTempPath() : local, "CampSurvival");
		Directory.CreateDirectory(Application.persistentDataPath);
		// Checked before the run, because quitting writes the profile, so afterwards it would
		// always exist.
		bool loaded = File.Exists(Path.Combine(Application.persistentDataPath, "PlayerProfile.dat"));
		Engine.Reset("powergen");

		GameObject manager = Go("GameManager", "GameManager");
		Add<GlobalGameManager>(manager);
		ProgressStats stats = Add<ProgressStats>(manager, s => { s.WaterUser = "WaterFilter"; s.FoodUser = "FoodProcessor"; s.BatteriesUser = "PowerGenerator"; });
		Add<TickSchedular>(manager);
		Add<XP>(manager);
		Add<StatsManager>(manager);
		ContextHolder messages = Add<ContextHolder>(manager);
		Add<MessageHandler>(manager);
		Add<ContextHolder>(Go("ProgressBar", "UIProgressContext"));

		ResourcePool people = Pool("HRPool", 4, 10, "HRPool"), power = Pool("PowerStorage", 4, 100), water = Pool("WaterStorage", 5, 100), food = Pool("FoodStorage", 5, 100);
		FacilityController camp = Add<FacilityController>(people.gameObject, f => { f.DataBlock = "Population"; f.RP = people; f.MaxUpgrade = 1; f.StorageUpgrade = new[] { 10 }; });
		Add<HRResourceAdder>(people.gameObject);
		Add<ShowHR>(people.gameObject);
		Add<ResourceBurner>(people.gameObject, b => b.Resources = new[] { Burn(food, 0), Burn(water, 0) });
		Add<PopulationRBController>(people.gameObject, p => { p.RP = people; p.Consumption = 0.1f; });
		Add<TickResourceSubscriber>(people.gameObject, t => t.Tick = 60);

		// Slot 3 starts null and is filled by the radio's controller below, before PowerController
		// and HRKiller read this array.
		FacilityController[] facilities = { Facility("PowerGenerator", 24, power, null), Facility("WaterFilter", 20, water, power), Facility("FoodProcessor", 20, food, power), null };
		GameObject radio = Go("RadioTower");
		HumanResources operators = Add<HumanResources>(radio, h => { h.Count = 1; h.Max = 3; });
		RadioTower tower = Add<RadioTower>(radio, r => { r.HR = people; r.TimeTable = new[] { 3, 2, 1 }; });
		Add<FacilityLoader>(radio);
		// The radio tower and the array share one controller, so facilities[3] and tower.fc are
		// the same object.
		tower.fc = facilities[3] = Add<FacilityController>(radio, f =>
		{
			f.DataBlock = "RadioTower"; f.HR = operators; f.MaxUpgrade = 3; f.ExternalFacilties = new ExternalFacility[] { tower };
			f.TimeTable = new[] { 3, 2, 1 }; f.UpgradeCostTable = new[] { 100, 200 }; f.UpgradeCostTableHardCash = new[] { 5, 10 };
		});
		Add<PowerController>(power.gameObject, p => p.FacilityControllers = new[] { facilities[1], facilities[2], facilities[3] });
		Add<HRKiller>(Go("HRKiller"), k => { k.HRPool = camp; k.HRUsers = facilities; k.Dependencies = new[] { food, water }; });
		Add<Sun>(Go("Sun"));
		GameObject fire = Go("CampFire"), flames = new GameObject("Flames");
		flames.transform.SetParent(fire.transform, false);
		flames.SetActive(false);
		Add<Light>(fire, l => l.intensity = 2);
		Add<CampFire>(fire, c => c.ToEnable = new[] { flames });

		// Activation follows creation order, the GameManager first.
		foreach (GameObject go in scene) go.SetActive(true);
		// Set before Run, since the run length below is divided by it.
		TickSchedular.Scalar = 20;
		// 12 hours give 12 × 60 = 720 clock seconds, and 720 / 20 = 36 seconds passed to Run, with
		// 0.1 as the second argument.
		Engine.Run(hours * 60 / TickSchedular.Scalar, 0.1f);
		// The report comes after Quit, so it shows the values that were saved.
		Engine.Quit();

		Console.WriteLine();
		Console.WriteLine("{0} camp, {1} game hours at TickSchedular.Scalar {2}:", loaded ? "Saved" : "New", hours, TickSchedular.Scalar);
		foreach (FacilityController f in facilities)
			Console.WriteLine("  {0,-15} level {1,-4} storage {2,-10} HR {3}", f.name, f.UIContext.Level, f.UIContext.Storage, f.UIContext.HrContent);
		Console.WriteLine("  Population {0}, the radio's next call in {1} s", ProgressStats.pc.HrCount, facilities[3].UIContext.Capacity);
		Console.WriteLine("  Player level {0}, cash {1}, gears {2}; water {3}, food {4}, batteries {5}", stats.Level, stats.SoftCash, stats.HardCash, stats.Water, stats.Food, stats.Batteries);
		Console.WriteLine("  Time of day {0:0.00} (0.5 is noon), camp fire lit: {1}", Sun.Instance.TimeOfDay, flames.activeSelf);
		Console.WriteLine("Messages:");
		// The holder's context is cast to MessageCollectionContext to list each message's text.
		foreach (var message in ((MessageCollectionContext)messages.Context).Messages) Console.WriteLine("  " + message.Text);
		Console.WriteLine("Saved in " + Application.persistentDataPath);
	}
}
