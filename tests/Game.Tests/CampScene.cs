using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using Slash.Unity.DataBind.Core.Presentation;
using UnityEngine;
using UnityEngine.UI;

namespace Game.Tests
{
	/// <summary>
	/// The powergen scene's camp, built as the scene holds it: root objects made inactive, components added with
	/// their inspector fields set, then all activated at once by Open, as a scene load does.
	/// </summary>
	public sealed class CampScene
	{
		readonly List<GameObject> roots = new List<GameObject>();
		public GameObject Manager;
		public ProgressStats Stats;

		public static CampScene Fresh() { Scene.Fresh(); return new CampScene(); }

		public CampScene() { TickSchedular.Scalar = 1; }

		public GameObject Go(string name, string tag = "Untagged", GameObject parent = null, bool hidden = false)
		{
			GameObject go = Scene.Object(name, tag, parent == null ? null : parent.transform);
			if (parent == null) go.SetActive(false);
			if (parent == null && !hidden) roots.Add(go);
			if (parent != null && hidden) go.SetActive(false);
			return go;
		}

		/// <summary>Adds a component; as Unity's serializer does, its unset public arrays are empty, then the inspector sets fields.</summary>
		public static T Add<T>(GameObject go, Action<T> inspector = null) where T : Component
		{
			T c = go.AddComponent<T>();
			foreach (FieldInfo f in typeof(T).GetFields(BindingFlags.Public | BindingFlags.Instance))
				if (f.FieldType.IsArray && f.GetValue(c) == null) f.SetValue(c, Array.CreateInstance(f.FieldType.GetElementType(), 0));
			if (inspector != null) inspector(c);
			return c;
		}

		public CampScene Open()
		{
			foreach (GameObject go in roots) go.SetActive(true);
			Engine.Run(0.2f, 0.1f);
			return this;
		}

		/// <summary>GameManager with its managers, the message list and the UI's progress context.</summary>
		public CampScene Managers()
		{
			Manager = Go("GameManager", "GameManager");
			Add<GlobalGameManager>(Manager);
			Stats = Add<ProgressStats>(Manager, s => { s.WaterUser = "WaterFilter"; s.FoodUser = "FoodProcessor"; s.BatteriesUser = "PowerGenerator"; });
			Add<TickSchedular>(Manager);
			Add<XP>(Manager);
			Add<StatsManager>(Manager);
			Add<ContextHolder>(Manager);
			Add<MessageHandler>(Manager);
			Add<ContextHolder>(Go("ProgressBar", "UIProgressContext"));
			Add<VideoAdHandler>(Go("Ads"));
			return this;
		}

		public string[] Messages { get { return ((MessageCollectionContext)Manager.GetComponent<ContextHolder>().Context).Messages.Select(m => m.Text).ToArray(); } }

		public ResourcePool Pool(string name, float content, float capacity = 100, string tag = "Untagged")
		{
			return Add<ResourcePool>(Go(name, tag), p => { p.Content = content; p.Capacity = capacity; });
		}

		/// <summary>The camp's population: the HRPool-tagged pool, held by a FacilityController.</summary>
		public FacilityController People(float content, int capacity = 10)
		{
			ResourcePool rp = Pool("HRPool", content, capacity, "HRPool");
			return Add<FacilityController>(rp.gameObject, f => { f.DataBlock = "HRPool"; f.RP = rp; f.MaxUpgrade = 1; f.StorageUpgrade = new[] { capacity }; });
		}

		/// <summary>A producing facility: its own input pool (10 units) turned into its storage, one unit per tick,
		/// the tick set by its workers; burns one power per tick when given a power pool.</summary>
		public FacilityController Facility(string name, ResourcePool storage, int workers, ResourcePool power = null)
		{
			GameObject go = Go(name);
			HumanResources hr = Add<HumanResources>(go, h => { h.Count = workers; h.Max = 3; });
			TickResourceSubscriber ticker = Add<TickResourceSubscriber>(go, t => t.Tick = 10);
			Add<ResourceInOut>(go, io => { io.Output = 1; io.OutResourcePool = new[] { storage.gameObject }; });
			go.GetComponent<ResourcePool>().Content = 10;
			ResourceBurner rb = power == null ? null : Add<ResourceBurner>(go, b => b.Resources = new[] { Burn(power, 1) });
			return Add<FacilityController>(go, f =>
			{
				f.DataBlock = name; f.RP = storage; f.HR = hr; f.RB = rb; f.Ticker = ticker; f.MaxUpgrade = 4;
				f.TimeTable = new[] { 10, 8, 6 };
				f.StorageUpgrade = new[] { 100, 150, 200, 250 };
				f.UpgradeCostTable = new[] { 100, 200, 300 };
				f.UpgradeCostTableHardCash = new[] { 5, 10, 15 };
				f.QuickUI = Add<ContextHolder>(Go(name + "UI", parent: go)).gameObject;
			});
		}

		public static ResourceBurner.ResourceConsumption Burn(ResourcePool pool, float amount)
		{
			return new ResourceBurner.ResourceConsumption { ResourceHolder = pool.gameObject, Consumption = amount };
		}

		/// <summary>The radio tower: one worker, calls of 6, 4 and 2 minutes by level, each adding one to the people pool.</summary>
		public RadioTower Radio(ResourcePool people)
		{
			GameObject go = Go("RadioTower");
			HumanResources hr = Add<HumanResources>(go, h => h.Count = 1);
			RadioTower tower = Add<RadioTower>(go, r => { r.HR = people; r.TimeTable = new[] { 6, 4, 2 }; r.TimerGui = Add<ContextHolder>(Go("RadioUI", parent: go)).gameObject; });
			tower.fc = Add<FacilityController>(go, f =>
			{
				f.DataBlock = "RadioTower"; f.HR = hr; f.MaxUpgrade = 3; f.ExternalFacilties = new ExternalFacility[] { tower };
				f.TimeTable = new[] { 6, 4, 2 }; f.UpgradeCostTable = new[] { 100, 200 }; f.UpgradeCostTableHardCash = new[] { 5, 10 };
			});
			return tower;
		}

		/// <summary>The shop's dealer as the camp's scripts reach it: its object stays hidden, its Awake publishes it.</summary>
		public WeaponDealer Dealer()
		{
			GameObject go = Go("WeaponDealer", hidden: true);
			WeaponDealer dealer = Add<WeaponDealer>(go, d =>
			{
				d.progressStats = Stats; d.notEnoughGears = Go("NotEnoughGears", parent: go, hidden: true);
				d.audioPlayer = Add<AudioSource>(go); d.softCur = Add<Text>(go); d.hardCur = Add<Text>(Go("Hard", parent: go));
			});
			Add<SoundClips>(go, s => s.sounds = Enumerable.Range(0, 6).Select(i => AudioClip.Create("clip" + i, 1)).ToArray());
			return WeaponDealer.instance = dealer;
		}
	}
}
