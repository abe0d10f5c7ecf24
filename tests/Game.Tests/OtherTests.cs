/*
 * Tests for UI fades, camera zoom, small effect components, the ad button, pause, the rate prompt,
 * push links, scene loading, timed actions, the Data Bind examples and the weapon shop slot, each
 * against a rebuilt scene. Scene.Fresh resets the scene, Build wakes components with their fields
 * already set, and Engine.Step and Engine.Run advance simulated frames. Engine.Exceptions gathers
 * errors raised during frames. Static state a test changes is put back at its end or in a finally
 * block, so later tests start from defaults.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Slash.Unity.DataBind.Core.Presentation;
using Slash.Unity.DataBind.Examples.Collection;
using Slash.Unity.DataBind.Examples.ContextProperty;
using Slash.Unity.DataBind.Examples.EnumEqualityCheck;
using Slash.Unity.DataBind.Examples.InputFieldGetter;
using Slash.Unity.DataBind.Examples.LabelSetter;
using Slash.Unity.DataBind.Examples.StringToUpperFormatter;
using UnityEngine;
using UnityEngine.Advertisements;
using VoxelBusters.NativePlugins;
using UnityEngine.UI;
using Xunit;

namespace Game.Tests
{
	/// <summary>The other parts: fades, camera and small effects, ad button, pause, rate prompt, push, loading, timed actions, Data Bind examples, shop slot.</summary>
	public class OtherTests
	{
		// An object loaded with its scene: built inactive, inspector fields set, then woken.
		static T Build<T>(string name, Action<T> setup = null, Transform parent = null) where T : Component
		{
			GameObject go = Scene.Object(name, "Untagged", parent);
			// The object is inactive while the component is added, so its wake-up callbacks wait
			// until setup has filled the fields; activating it then runs them with those values.
			go.SetActive(false);
			T c = go.AddComponent<T>();
			if (setup != null) setup(c);
			go.SetActive(true);
			return c;
		}

		/// <summary>
		/// Compares within a distance of 0.001 so rounding from interpolated movement does not fail
		/// the check; the message shows both vectors.
		/// </summary>
		static void Near(Vector3 expected, Vector3 actual) { Assert.True((expected - actual).magnitude < 1e-3f, expected + " != " + actual); }

		[Fact]
		public void FadeManagerFadesOneScreenOutAndTheNextInThenClearsTheTransition()
		{
			Scene.Fresh();
			GameObject dealer = Scene.Object("WeaponDealer");
			dealer.SetActive(false); // the dealer hides itself at the end of its Start
			// The inactive dealer never wakes, so its static instance is set here by hand; setting
			// inTransition lets the test check that the fade clears it.
			WeaponDealer.instance = dealer.AddComponent<WeaponDealer>();
			WeaponDealer.instance.inTransition = true;
			FadeManager fm = Scene.Object("FadeManager").AddComponent<FadeManager>();
			CanvasGroup menu = Scene.Object("Menu").AddComponent<CanvasGroup>(), buy = Scene.Object("Buy").AddComponent<CanvasGroup>();
			buy.gameObject.SetActive(false);
			Engine.Step(0.03f);

			FadeManager.instance.DoFade(menu, buy);
			Engine.Step(0.03f);
			Assert.True(fm.inTransition);
			// After a single 0.03 s frame the menu must be partly faded, not jumped to 0 or left
			// at 1.
			Assert.InRange(menu.alpha, 0.5f, 0.95f);
			// One second in 0.03 s frames is about 33 frames, room for the fade-out and the
			// fade-in.
			Engine.Run(1f, 0.03f);
			Assert.False(menu.gameObject.activeSelf);
			// The outgoing screen is switched off with its alpha restored to 1, so it is fully
			// visible the next time it is shown.
			Assert.Equal(1f, menu.alpha);
			Assert.True(buy.gameObject.activeSelf);
			Assert.Equal(1f, buy.alpha);
			Assert.False(fm.inTransition);
			Assert.False(WeaponDealer.instance.inTransition);

			// From no screen: only the fade in.
			fm.DoFade(null, menu);
			// With a null source the transition starts at once, and 0.6 s covers the fade-in
			// alone.
			Assert.True(fm.inTransition);
			Engine.Run(0.6f, 0.03f);
			Assert.True(menu.gameObject.activeSelf);
			Assert.Equal(1f, menu.alpha);
			Assert.False(fm.inTransition);
			Assert.Empty(Engine.Exceptions);
			// Clears the static so later tests do not see this dealer.
			WeaponDealer.instance = null;
		}

		[Fact]
		public void FaderBlocksInputWhileFadingAndMenuChildrenFadeInStaggered()
		{
			Scene.Fresh();
			GameObject fader = Scene.Object("Fader");
			fader.SetActive(false);
			CanvasGroup cg = fader.AddComponent<CanvasGroup>();
			FaderPanel panel = fader.AddComponent<FaderPanel>();
			panel.FadeInOnStart = true;
			panel.Duration = 0.5f;
			Build<FaderControl>("FaderControl", c => c.Fader = fader);
			// Waking FaderControl with its Fader field set must switch the inactive fader on,
			// which makes the panel the static Instance.
			Assert.True(fader.activeSelf);
			Assert.Same(panel, FaderPanel.Instance);
			// Halfway through the 0.5 s fade-in the overlay still blocks input and its alpha lies
			// strictly between 0 and 1.
			Engine.Run(0.25f, 0.05f);
			Assert.True(cg.blocksRaycasts);
			Assert.InRange(cg.alpha, 0.01f, 0.99f);
			Engine.Run(0.5f, 0.05f);
			// Fading in means the overlay ends transparent, at alpha 0, and stops catching
			// raycasts.
			Assert.Equal(0f, cg.alpha);
			Assert.False(cg.blocksRaycasts);

			bool called = false;
			FaderPanel.Instance.FadeOut(() => called = true);
			// FadeOut blocks input at once, before any frame runs.
			Assert.True(cg.blocksRaycasts);
			// 0.6 s is past the 0.5 s Duration, so the callback has run and the overlay is opaque.
			Engine.Run(0.6f, 0.05f);
			Assert.True(called);
			Assert.Equal(1f, cg.alpha);
			Assert.False(cg.blocksRaycasts);
			// A copy loaded with a later scene gives way to the kept one.
			FaderPanel copy = Build<FaderPanel>("Fader", p => p.gameObject.AddComponent<CanvasGroup>());
			Engine.Step(0.05f);
			// UnityEngine.Object converts to false once destroyed, so this checks the copy was
			// removed within a frame.
			Assert.False(copy);
			Assert.Same(panel, FaderPanel.Instance);

			GameObject menu = Scene.Object("Menu");
			menu.SetActive(false);
			menu.AddComponent<FadeAllChildrenIn>();
			CanvasGroup first = Scene.Object("A", "Untagged", menu.transform).AddComponent<CanvasGroup>();
			CanvasGroup second = Scene.Object("B", "Untagged", menu.transform).AddComponent<CanvasGroup>();
			Scene.Object("Gap", "Untagged", menu.transform);
			// Activating the menu starts the staggered fade; the Gap child has no CanvasGroup and
			// sits among the faded ones.
			menu.SetActive(true);
			Assert.Equal(0f, first.alpha);
			Assert.Equal(0f, second.alpha);
			Engine.Run(0.25f, 0.05f);
			Assert.Equal(1f, first.alpha);
			Assert.Equal(0f, second.alpha); // starts after 1/3 s
			// By 0.75 s in total, the second child's fade, starting after 1/3 s, has finished.
			Engine.Run(0.5f, 0.05f);
			Assert.Equal(1f, second.alpha);
		}

		[Fact]
		public void ZoomMovesTheCameraToTheSpotAndBackToWhereItWas()
		{
			Scene.Fresh();
			// isZoomed is static and outlives a test, so it is reset first.
			ZoomTo.isZoomed = false;
			Transform cam = Scene.Object("Camera", "MainCamera").AddComponent<Camera>().transform;
			cam.position = new Vector3(0, 10, -10);
			cam.eulerAngles = new Vector3(30, 0, 0);
			// The starting view direction is kept to compare against after zooming out.
			Vector3 forward = cam.rotation * Vector3.forward;
			ZoomTo zoom = Build<ZoomTo>("Facility", z => { z.Location = Scene.Object("Spot").transform; z.lookAt = Scene.Object("Target").transform; });
			zoom.Location.position = new Vector3(5, 2, 0);
			zoom.lookAt.position = new Vector3(5, 0, 5);

			zoom.ZoomIn();
			Engine.Run(0.5f, 0.05f);
			Near(zoom.Location.position, cam.position);
			// A dot product above 0.99 means the camera points within about 8 degrees of the
			// target.
			Assert.True(Vector3.Dot((zoom.lookAt.position - cam.position).normalized, cam.rotation * Vector3.forward) > 0.99f);
			zoom.ZoomIn(); // already zoomed: keeps the saved pose
			zoom.ZoomOut();
			Engine.Run(0.5f, 0.05f);
			// Zooming out restores the position and rotation saved before the first ZoomIn.
			Near(new Vector3(0, 10, -10), cam.position);
			Near(forward, cam.rotation * Vector3.forward);
			Assert.False(ZoomTo.isZoomed);
		}

		[Fact]
		public void SmallEffectsFaceTheCameraExpireResetTrailsAndPlayUpgradeParticles()
		{
			Scene.Fresh();
			// A fixed seed makes RandomDisable repeatable; the check only needs some but not all
			// ten props to stay active.
			UnityEngine.Random.InitState(7);
			Scene.Object("Camera", "MainCamera").transform.position = new Vector3(0, 0, -10);
			LootAt label = Build<LootAt>("Label"), sprite = Build<LootAt>("Sprite", l => l.ReverseFacing = true);
			DestroyTimer shot = Build<DestroyTimer>("Shot");
			List<GameObject> props = Enumerable.Range(0, 10).Select(i => Build<RandomDisable>("Prop").gameObject).ToList();
			ResetTrail trail = Build<ResetTrail>("Bullet", r => r.gameObject.AddComponent<TrailRenderer>().time = 0.3f);
			ResetTrail noTrail = Build<ResetTrail>("NoTrail");
			// Before any frame ResetTrail has set the trail time to -1; after one frame it is back
			// at 0.3.
			Assert.Equal(-1f, trail.GetComponent<TrailRenderer>().time);
			EnemySounds sounds = Build<EnemySounds>("Enemies");
			Assert.Same(sounds, EnemySounds.instance);

			ParticleSystem sparks = Scene.Object("Sparks").AddComponent<ParticleSystem>();
			FacilityController facility = Build<FacilityController>("PowerGenerator", f =>
			{
				f.UpgradePrefabs = new[] { Scene.Object("Model1"), Scene.Object("Model2") };
				f.UpgradeIndices = new[] { 1, 2 };
				// The storage and cost tables are given as empty arrays.
				f.StorageUpgrade = f.UpgradeCostTable = f.UpgradeCostTableHardCash = new int[0];
				f.gameObject.AddComponent<UpgradeFX>().Particles = new[] { sparks };
			});
			Engine.Step(0.05f);
			// With the camera at z = -10 a plain label faces -z, and ReverseFacing turns it to +z.
			Near(new Vector3(0, 0, -1), label.transform.rotation * Vector3.forward);
			Near(new Vector3(0, 0, 1), sprite.transform.rotation * Vector3.forward);
			Assert.InRange(props.Count(p => p.activeSelf), 1, 9);
			Assert.Equal(0.3f, trail.GetComponent<TrailRenderer>().time);
			// The ResetTrail on the object with no TrailRenderer is gone after one frame.
			Assert.Null(noTrail.GetComponent<ResetTrail>());
			Assert.False(sparks.isPlaying);
			facility.UpgradeFacility();
			// UpgradeFacility starts the UpgradeFX particles in the same call.
			Assert.True(sparks.isPlaying);

			// The shot has lived 1.85 s here and 2.15 s after the next run, so its timer ends
			// between the two.
			Engine.Run(1.8f, 0.05f);
			Assert.True(shot);
			Engine.Run(0.3f, 0.05f);
			Assert.False(shot);
			Assert.Empty(Engine.Exceptions);
		}

		[Fact]
		public void AdButtonFollowsConnectionAndVideoReadiness()
		{
			Scene.Fresh();
			GameObject noVideo = Scene.Object("NoVideo");
			// Builds a new button on each call; Disable chooses between hiding the object and only
			// making it non-interactable.
			Func<bool, EnableButtonOnInternet> button = disable => Build<EnableButtonOnInternet>("VideoButton", b =>
			{
				b.gameObject.AddComponent<Button>();
				b.Disable = disable;
				b.ExtraDisplayOnFail = noVideo;
			});
			try
			{
				// Connection and ad readiness start true; the finally block puts both back.
				EnableButtonOnInternet online = button(false);
				Assert.True(online.GetComponent<Button>().interactable);
				Assert.False(noVideo.activeSelf);
				Advertisement.Ready = false;
				// Toggling the object reruns the check done on enable, now with no video ready.
				online.gameObject.SetActive(false);
				online.gameObject.SetActive(true);
				Assert.False(online.GetComponent<Button>().interactable);
				Assert.True(noVideo.activeSelf);
				Advertisement.Ready = true;
				vg_banner.InternetConnected = false;
				// Offline, a button with Disable false stays visible but cannot be pressed, while
				// one with Disable true is hidden.
				EnableButtonOnInternet offline = button(false), hidden = button(true);
				Assert.True(offline.gameObject.activeSelf);
				Assert.False(offline.GetComponent<Button>().interactable);
				Assert.False(hidden.gameObject.activeSelf);
			}
			finally { vg_banner.InternetConnected = true; Advertisement.Ready = true; }
		}

		[Fact]
		public void PauseStopsTimeAndResumeRestartsIt()
		{
			Scene.Fresh();
			PauseMenu pause = Build<PauseMenu>("Pause", p => { p.pausePanel = Scene.Object("PausePanel"); p.pauseButton = Scene.Object("PauseButton"); });
			pause.pausePanel.SetActive(false);
			DestroyTimer shot = Build<DestroyTimer>("Shot");
			pause.OnPause();
			// Three seconds of paused frames must not run down the shot's timer.
			Engine.Run(3f, 0.1f);
			Assert.True(shot);
			Assert.True(pause.pausePanel.activeSelf);
			Assert.False(pause.pauseButton.activeSelf);
			pause.ExitPause();
			// After resuming, 2.2 s is past the timer's lifetime seen above, and the time scale is
			// back to 1.
			Engine.Run(2.2f, 0.1f);
			Assert.False(shot);
			Assert.Equal(1f, Time.timeScale);
			Assert.False(pause.pausePanel.activeSelf);
			Assert.True(pause.pauseButton.activeSelf);
		}

		[Fact]
		public void RatePromptEveryFourthStartUnlessOptedOut()
		{
			Scene.Fresh();
			RateMyApp rate = NPBinding.Utility.RateMyApp;
			int before = rate.PromptCount;
			int[] prompts = new int[12];
			for (int i = 0; i < 12; i++)
			{
				// The player answers the first prompt 'remind me later', the second 'don't ask again'.
				rate.NextAnswer = i < 4 ? RateMyApp.Answer.RemindMeLater : RateMyApp.Answer.DontAskAgain;
				// Each loop adds a new FastRateMe, standing for one app start; prompts come on the
				// 4th and 8th starts, and the 'don't ask again' answer on the 8th stops the one
				// due on the 12th and stores np-dont-show as 1.
				Scene.Object("RateMe").AddComponent<FastRateMe>();
				Engine.Step(0.1f);
				prompts[i] = rate.PromptCount - before;
			}
			// Puts back the default answer for other tests.
			rate.NextAnswer = RateMyApp.Answer.RemindMeLater;
			Assert.Equal(new[] { 0, 0, 0, 1, 1, 1, 1, 2, 2, 2, 2, 2 }, prompts);
			Assert.Equal(1, PlayerPrefs.GetInt("np-dont-show"));
		}

		[Fact]
		public void PushRegistersTheDeviceWithTheHouseAdsServerAndOpensOnlyStoreAndWebLinks()
		{
			Scene.Fresh();
			// Clears the recorded requests and opened links so the checks below see only this
			// test's.
			WWW.Requested.Clear();
			Application.OpenedURLs.Clear();
			GameObject push = Scene.Object("NativeGCMListener");
			push.AddComponent<NativeGCMListener>();
			push.AddComponent<NativeNotificationListener>();
			Engine.Step(0.1f);
			string id = NativeGCM.Instance().RegistrationId;
			Assert.NotNull(id);
			// One frame registers the device, and the single request carries the registration id,
			// the bundle id and the device id.
			Assert.Equal("http://127.0.0.1/houseads/androidpush.php?savedevicecode=" + id + "&bid=" + vg_interstitial.GBundleId + "&deviceid=" + SystemInfo.deviceUniqueIdentifier, Assert.Single(WWW.Requested));

			// Sends a click with the payload keys the agent reads.
			Action<string, string> click = (action, info) => NativeNotificationAgent.NotificationClicked(new Dictionary<string, string> { { "action", action }, { "actioninfo", info } });
			click("opengame", "com.vg.game&x=1");
			click("openurl", "https://example.org/news");
			click("openurl", "javascript:alert(1)");
			click("openurl", "news");
			click("openshop", "http://example.org");
			// Only the game link, turned into a store link with its id URL-escaped, and the https
			// link are opened; the other scheme, the bare word and the openshop action open
			// nothing.
			Assert.Equal(new[] { "market://details?id=com.vg.game%26x%3D1", "https://example.org/news" }, Application.OpenedURLs);
			UnityEngine.Object.Destroy(push);
			Engine.Step(0f); // unhooks the static push events
		}

		[Fact]
		public void PreloadLoadsTheCampThroughTheKeptLoadingScreen()
		{
			Scene.Fresh("Preload");
			// Clears the static so the new loader becomes the kept instance.
			LoadingScreen.Instance = null;
			LoadingScreen loader = Scene.Object("LoadingScreen").AddComponent<LoadingScreen>();
			Scene.Object("Preload").AddComponent<Preload>();
			Engine.Step(0.1f);
			// One frame is enough for Preload to load the camp, keep the loading screen alive
			// across the load, and leave no Preload object behind.
			Assert.Equal("powergen", Application.loadedLevelName);
			Assert.True(loader);
			Assert.Null(GameObject.Find("Preload"));

			LoadingScreen copy = Scene.Object("LoadingScreen").AddComponent<LoadingScreen>();
			Engine.Step(0.1f);
			// A second loading screen is destroyed and the first stays the Instance.
			Assert.False(copy);
			Assert.Same(loader, LoadingScreen.Instance);
			LoadingScreen.Instance.Load("CityHood");
			Engine.Step(0.1f);
			Assert.Equal("CityHood", Application.loadedLevelName);
			// Clears the static for later tests.
			LoadingScreen.Instance = null;
		}

		[Fact]
		public void TimedActionsFireAtTheModifiersRateAndTheScalarSpeedsTheClock()
		{
			Scene.Fresh();
			// The modifier drives a TimedActionSystem on the same object, at 4 actions per second.
			TimedActionSystem ticks = Build<TimeStepModifier>("Spawner", m => m.TicksPerSecond = 4).GetComponent<TimedActionSystem>();
			// AutoStart false keeps the slow system idle until Run is called; 0.5 s per tick gives
			// a Rate of 2.
			InverseTimeStepModifier inverse = Build<InverseTimeStepModifier>("Slow", m => { m.SecondsPerTick = 0.5f; m.AutoStart = false; });
			TimedActionSystem slow = inverse.GetComponent<TimedActionSystem>();
			int fast = 0, slowCount = 0;
			ticks.OnAction += () => fast++;
			slow.OnAction += () => slowCount++;
			Scene.Object("Clock").AddComponent<TickSchedular>();
			Ticker ticker = Build<Ticker>("Ticker", t => { t.TimePerTick = 5; t.TimerContainer = Scene.Object("Timer"); t.TimerContainer.AddComponent<ContextHolder>(); });
			int full = 0;
			ticker.OnFull += () => full++;
			try
			{
				// Scalar is static and speeds the schedule clock; the finally block restores 1.
				Build<TickSchedularScalar>("Speed").Scalar = 5;
				Engine.Run(1f, 0.125f);
				Assert.Equal(4, fast);
				Assert.Equal(4, ticks.TotalCount);
				Assert.Equal(0, slowCount);
				// One second at Scalar 5 gives 5 units, matching TimePerTick 5, so OnFull fires
				// once, while the modifier still fires 4 actions.
				Assert.Equal(1, full);
				// Started by hand, 1 s at 0.5 s per tick gives two actions.
				slow.Run();
				Engine.Run(1f, 0.125f);
				Assert.Equal(2, slowCount);
				Assert.Equal(2f, inverse.Rate);
			}
			finally { TickSchedular.Scalar = 1; }
		}

		[Fact]
		public void DataBindExamplesDoWhatTheirCodeSays()
		{
			Scene.Fresh();
			CollectionExampleContext collection = new CollectionExampleContext();
			collection.AddItem();
			// The added item's text is the list's count before the add, here 3.
			Assert.Equal(new[] { "This", "Is", "Data Bind", "3" }, collection.Items.Select(i => i.Text));
			// Five removals on four items: the extra one on an empty list must not throw.
			for (int i = 0; i < 5; i++) collection.RemoveItem();
			Assert.Equal(0, collection.Items.Count);

			LabelSetterContext label = new LabelSetterContext();
			label.OnChangeText();
			// Each change moves the first character to the end, so "Data Bind for Unity" becomes
			// "ata Bind for UnityD".
			Assert.Equal("ata Bind for UnityD", label.Text);

			Assert.Equal(TestEnum.First, new EnumEqualityCheckContext().Enum);
			DropDownUnity dropDown = Build<DropDownUnity>("DropDown", d => d.List = Scene.Object("List").AddComponent<RectTransform>());
			Engine.Step(0.1f);
			// After its first frame the drop-down list is collapsed.
			Assert.False(dropDown.List.gameObject.activeSelf);
			dropDown.ToggleExpand();
			Assert.True(dropDown.List.gameObject.activeSelf);
			dropDown.SetExpand(false);
			Assert.False(dropDown.List.gameObject.activeSelf);

			InputFieldGetterContext input = new InputFieldGetterContext { Text = "hello" };
			input.SubmitMessage(input.Text);
			Assert.Equal("hello", Assert.Single(input.Messages));
			// Submitting stores the message and empties the field.
			Assert.Equal("", input.Text);

			StringToUpperFormatter upper = Build<StringToUpperFormatter>("Upper", f => f.Argument = new DataBinding { Constant = "data bind" });
			// The formatter reads its argument at once and re-raises ValueChanged when the
			// constant changes; a null constant shows as an empty string.
			Assert.Equal("DATA BIND", upper.Value);
			object shown = null;
			upper.ValueChanged += v => shown = v;
			upper.Argument.Constant = "abc";
			Assert.Equal("ABC", shown);
			upper.Argument.Constant = null;
			Assert.Equal("", shown);

			// ToString prefixes the text with "Text: ".
			Assert.Equal("Text: Is", new ContextPropertyItemContext { Text = "Is" }.ToString());
		}

		[Fact]
		public void WeaponSlotShowsLockNewBadgeAndSelection()
		{
			Scene.Fresh();
			Transform slotCamera = Scene.Object("SlotCamera").transform;
			WeaponItem model = Scene.Object("AK47").AddComponent<WeaponItem>();
			model.SlotCameraPosition = Scene.Object("SlotCameraPosition", "Untagged", model.transform).transform;
			model.SlotCameraPosition.position = new Vector3(3, 1, 2);
			Weapon weapon = Scene.Object("AK47Data").AddComponent<Weapon>();
			weapon.MenuModel = model;
			weapon.NewContent = true;
			Func<string, Image> image = name => Scene.Object(name).AddComponent<Image>();
			WeaponSlot slot = Build<WeaponSlot>("Slot", s =>
			{
				s.camera = slotCamera;
				s.RawIcon = Scene.Object("RawIcon").AddComponent<RawImage>();
				s.Icon = image("Icon");
				s.Selected = image("Selected");
				s.Locked = image("Locked");
				s.NewContent = image("NewContent");
			});

			slot.SetSlot(weapon);
			// SetSlot moves the slot camera to the model's SlotCameraPosition and shows the
			// rendered RawIcon instead of the Icon.
			Near(new Vector3(3, 1, 2), slotCamera.position);
			Assert.True(slot.RawIcon.gameObject.activeSelf);
			Assert.False(slot.Icon.gameObject.activeSelf);
			Assert.True(slot.NewContent.gameObject.activeSelf);
			// The weapon is not Unlocked, so the lock shows.
			Assert.True(slot.Locked.gameObject.activeSelf);
			Assert.False(slot.Selected.gameObject.activeSelf);
			slot.SetSelected();
			// Selecting hides the new-content badge and shows the selection frame.
			Assert.False(slot.NewContent.gameObject.activeSelf);
			Assert.True(slot.Selected.gameObject.activeSelf);
			weapon.Unlocked = true;
			slot.SetSlot(weapon);
			Assert.False(slot.NewContent.gameObject.activeSelf); // seen once selected
			// Unlocking and calling SetSlot again hides the lock.
			Assert.False(slot.Locked.gameObject.activeSelf);
			slot.SetSelected();
			slot.SetDeselected();
			// SetDeselected hides the selection frame.
			Assert.False(slot.Selected.gameObject.activeSelf);
		}
	}
}
