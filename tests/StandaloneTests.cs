// The parts that stand on their own: camera image effects, small effect and sound scripts, the sheet loader.
using System;
using System.Collections.Generic;
using System.Linq;
using PathologicalGames;
using UnityEngine;
using Xunit;

/// <summary>
/// Each test resets the shared Host, builds the objects a component needs, sets its fields, drives
/// frames with Host.Frame or Host.Run, and then checks only state that can be seen from outside.
/// </summary>
public class StandaloneTests
{
	/// <summary>
	/// Every call makes a fresh GameObject, so each component added this way sits alone on an
	/// object with the given name.
	/// </summary>
	static T Add<T>(string name) where T : Component => new GameObject(name).AddComponent<T>();

	[Fact]
	public void CameraImageEffectsBlitTheFrameThroughTheirMaterialsInOrder()
	{
		// Graphics.Blits and AudioSource.Played are static logs that grow across tests, so they
		// are cleared first; otherwise the count of 180 × 5 blits below would include blits from
		// earlier runs.
		Host.Reset(); Graphics.Blits.Clear(); AudioSource.Played.Clear();
		Add<GameManager>("GameManager");
		var sm = Add<SkillManager>("SkillManager"); sm.m_SkillList = new List<Skill>();
		var sound = new GameObject("SoundManager"); sound.AddComponent<AudioSource>();
		sound.AddComponent<SoundManager>().m_SingleSounds = new[] { new AudioClip { name = "thunder" } };
		new GameObject("UI Camera").AddComponent<Camera>().gameObject.AddComponent<UICamera>();
		var hero = new GameObject("Hero"); hero.transform.position = new Vector3(2f, 0f, 0f);
		// The camera stays inactive until all its effect fields are set, so its components only
		// start once rain, wave factor and copy target are in place; the checks on rain right
		// after SetActive(true) depend on this.
		var cam = new GameObject("Main Camera"); cam.SetActive(false);
		cam.transform.position = new Vector3(0f, 1f, -10f);
		cam.AddComponent<Camera>();
		cam.AddComponent<FollowPlayer>();
		// The order in which the effects are added is the order of the blit chain checked below:
		// Retro, Storm, Wave, then Copy.
		cam.AddComponent<RetroFilmEffect>();
		var rain = new GameObject("Rain"); rain.SetActive(false);
		cam.AddComponent<StormEffect>().m_EffectRain = rain;
		cam.AddComponent<WaveScaleEffect>().m_WaveFactor = 0.25f;
		var copy = cam.AddComponent<CopyRenderTarget>();
		copy.target = new RenderTexture(); copy.m_Material = new Material(Shader.Find("Copy"));
		cam.SetActive(true);
		Assert.True(rain.activeSelf);
		Assert.Same(UICamera.mainCamera.transform, rain.transform.parent);

		var camY = new List<float>();
		// Y is recorded every frame so that the short retro stutter can be caught, since it may
		// last only one frame.
		for (int i = 0; i < 180; i++) { Host.Frame(); camY.Add(cam.transform.position.y); }

		// Five blits a frame, chained: Retro → Storm → Wave → Copy (to its target with its material, then the frame to the screen).
		Assert.Equal(180 * 5, Graphics.Blits.Count);
		// Blits 500 to 504 belong to frame 100, taken from the middle of the run.
		var frame = Graphics.Blits.Skip(5 * 100).Take(5).ToArray();
		Assert.IsType<RenderTexture>(frame[0].source);
		// The first four blits form a chain: each effect writes where the next one reads.
		for (int i = 1; i < 4; i++) Assert.Same(frame[i - 1].destination, frame[i].source);
		// Copy reads the same source twice, once into its own target and once to the screen.
		Assert.Same(frame[3].source, frame[4].source);
		Assert.Same(copy.target, frame[3].destination);
		Assert.Same(copy.m_Material, frame[3].material);
		Assert.Null(frame[4].destination);
		Assert.Null(frame[4].material);
		Assert.Equal(0.25f, frame[2].values["_WaveFactor"]);
		// Every fifth blit, starting at index 0, is the retro effect's blit.
		var retro = Graphics.Blits.Where((b, i) => i % 5 == 0).ToArray();
		Assert.All(retro, b => Assert.All(new[] { "_Light", "_Scratch1", "_Scratch2" }, k => Assert.InRange((float)b.values[k], 0f, 1f)));
		// Across 180 frames the scratch value must be both zero and positive at least once.
		Assert.Contains(retro, b => (float)b.values["_Scratch1"] == 0f);
		Assert.Contains(retro, b => (float)b.values["_Scratch1"] > 0f);
		// The storm flickers for 2/3 s and thunders once at 0.5 s, then stays dark for 3 to 6 s.
		var storm = Graphics.Blits.Where((b, i) => i % 5 == 1).Select(b => (int)b.values["_Lightning"]).ToArray();
		// Lightning must show within the first 20 storm blits, and blits 21 to 105 must all be
		// dark.
		Assert.Contains(1, storm.Take(20));
		Assert.All(storm.Skip(21).Take(85), l => Assert.Equal(0, l));
		Assert.Equal("thunder", AudioSource.Played.First());
		// The camera follows the hero's x; a retro stutter (within 5 s) drops it by 0.05 to 0.2 for a frame or few.
		Assert.Equal(2f, cam.transform.position.x);
		// A drop from 1 by 0.05 to 0.2 gives y between 0.8 and 0.95; the bounds are widened
		// slightly to allow for float error.
		Assert.Contains(camY, y => y < 0.951f && y > 0.799f);
		Assert.All(camY, y => Assert.True(y == 1f || y < 0.951f && y > 0.799f));
	}

	[Fact]
	public void HUDFPSShowsTheRealTimeFrameRate()
	{
		Host.Reset();
		// FrameTime is static and shared, so it is saved here and put back in finally.
		float step = Host.FrameTime;
		try
		{
			Host.FrameTime = 0.02f;
			// At 0.02 s per real frame the true rate is 50 FPS; with time scaled by 0.5 a scaled
			// count would show 100, so "50.00" proves real time is used.
			Time.timeScale = 0.5f;
			var text = Add<GUIText>("FPS");
			text.gameObject.AddComponent<HUDFPS>();
			// 1.1 s is 55 frames; the reading comes from the second half-second, 25 frames over
			// 0.5 s.
			Host.Run(1.1f);   // the second half-second interval (the first counts Start's frame with no time)
			Assert.Equal("50.00 FPS", text.text);
			Assert.Equal(Color.green, text.material.color);
		}
		finally { Host.FrameTime = step; }
	}

	[Fact]
	public void MobileShaderTestSpawnsABloodAndAFistEveryTenthOfASecond()
	{
		Host.Reset();
		var pool = Add<SpawnPool>("EffectPool");
		var test = Add<MobileShaderTest>("MobileShaderTest");
		test.m_blood = Host.Prefab("Blood", typeof(SpriteRenderer));
		test.m_fistNoAnimator = Host.Prefab("Fist", typeof(SpriteRenderer));
		test.m_fist = Host.Prefab("FistAnimated", typeof(SpriteRenderer));
		// vSyncCount starts at 1, so the later check for 0 shows that the script cleared it.
		QualitySettings.vSyncCount = 1;
		// One second at one spawn per tenth gives 10 of each; the "Fist(Clone)" count comes from
		// the m_fistNoAnimator prefab.
		Host.Run(1f);
		Assert.Equal(0, QualitySettings.vSyncCount);
		Assert.Equal(-1, Application.targetFrameRate);
		var spawned = pool.GetComponentsInChildren<Transform>().Where(t => t != pool.transform).ToArray();
		Assert.Equal(10, spawned.Count(t => t.name == "Blood(Clone)"));
		Assert.Equal(10, spawned.Count(t => t.name == "Fist(Clone)"));
		// Every spawn stays within one unit of the origin.
		Assert.All(spawned, t => Assert.True(t.position.magnitude <= 1f));
	}

	[Fact]
	public void SpriteAnimatorPlaysItsClipAndShowsTheNextSprite()
	{
		Host.Reset();
		var anim = Add<SpriteAnimator>("Sprite");
		var sprite = new Sprite { name = "frame2" };
		anim.Play("Walk");
		anim.SetNextSprite(sprite);
		Assert.True(anim.GetComponent<Animation>().IsPlaying("Walk"));
		Assert.Same(sprite, anim.GetComponent<SpriteRenderer>().sprite);
	}

	[Fact]
	public void SortingScriptsSetLayerAndOrderOnStart()
	{
		Host.Reset();
		var p2d = Add<ParticleSystem>("Sparks"); p2d.gameObject.AddComponent<ParticleFor2D>();
		var ps = Add<ParticleSystem>("Dust"); var setPs = ps.gameObject.AddComponent<SetParticleSortingLayer>();
		setPs.sortingLayerName = "Effect"; setPs.sortingLayerNum = 3;
		var sr = Add<SpriteRenderer>("Shadow"); var setSr = sr.gameObject.AddComponent<SetParticleSortingLayer>();
		setSr.sortingLayerName = "Background"; setSr.sortingLayerNum = -2;
		var order = Add<SpriteOrder>("Body"); order.order = 7;
		// The child is inactive, yet it must still get layer and order from SpriteOrder.
		var child = Add<SpriteRenderer>("Arm"); child.transform.parent = order.transform; child.gameObject.SetActive(false);
		// One frame is enough for every Start to run.
		Host.Frame();
		Assert.Equal("Foreground", p2d.renderer.sortingLayerName);
		Assert.Equal(("Effect", 3), (ps.renderer.sortingLayerName, ps.renderer.sortingOrder));
		Assert.Equal(("Background", -2), (sr.sortingLayerName, sr.sortingOrder));
		Assert.Equal(("Foreground", 7), (child.sortingLayerName, child.sortingOrder));
	}

	[Fact]
	public void DestroyerRemovesItsObjectAfterItsTime()
	{
		Host.Reset();
		var d = Add<Destroyer>("Smoke"); d.m_fDestroyTime = 0.5f;
		Host.Run(0.4f);
		Assert.True(d.gameObject != null);
		// At 0.6 s the 0.5 s timer has passed; Unity's overloaded == makes the destroyed object
		// compare equal to null.
		Host.Run(0.2f);
		Assert.True(d.gameObject == null);
	}

	[Fact]
	public void PlayRandomSoundPlaysOneOfItsClips()
	{
		Host.Reset(); AudioSource.Played.Clear();
		var p = Add<PlayRandomSound>("Voice"); p.gameObject.AddComponent<AudioSource>();
		p.clips = new[] { new AudioClip { name = "yell1" }, new AudioClip { name = "yell2" } };
		// The frame lets Start run before Play is called; with two clips, 20 random plays both hit
		// the same clip with a chance of only 2 × 2⁻²⁰.
		Host.Frame();
		for (int i = 0; i < 20; i++) p.Play();
		Assert.True(p.GetComponent<AudioSource>().isPlaying);
		Assert.Equal(new[] { "yell1", "yell2" }, AudioSource.Played.Distinct().OrderBy(n => n));
	}

	[Fact]
	public void SelectBGMPlayerSwitchesToTheSelectTrackAndInGameBGMPlayerLeavesIt()
	{
		Host.Reset();
		var bgm = Add<AudioSource>("BGMManager"); var mgr = bgm.gameObject.AddComponent<BGMManager>();
		mgr.m_BGMAudioSource = bgm;
		mgr.m_bgms = new[] { new AudioClip { name = "title" }, new AudioClip { name = "select" } };
		Host.Frame();
		mgr.SetBGM("title");
		var select = new GameObject("Select"); select.SetActive(false); select.AddComponent<SelectBGMPlayer>();
		var inGame = new GameObject("InGame"); inGame.SetActive(false); inGame.AddComponent<InGameBGMPlayer>();
		// Enabling the in-game player first must leave "title" playing; only the select player
		// switches the track.
		inGame.SetActive(true);
		Assert.Equal("title", bgm.clip.name);
		select.SetActive(true);
		Assert.Equal("select", bgm.clip.name);
		Assert.True(bgm.isPlaying);
	}

	[Fact]
	public void JokerEffectCirclesTheAtlasMask()
	{
		Host.Reset();
		var atlas = Add<UIAtlas>("Atlas");
		var joker = Add<UISprite>("Joker"); joker.atlas = atlas;
		joker.gameObject.AddComponent<JokerEffect>().mPanel = Add<UIPanel>("Panel");
		Host.Run(1f);
		// The mask was last set by the previous Update, one deltaTime before Time.time, so t is
		// that earlier time; the offset then traces a circle of radius 0.5 at 2 rad/s.
		float t = Time.time - Time.deltaTime;
		var offset = (Vector2)atlas.spriteMaterial.Values["_Mask_Offset"];
		Assert.Equal(Mathf.Cos(t * 2f) * 0.5f, offset.x, 5);
		Assert.Equal(Mathf.Sin(t * 2f) * 0.5f, offset.y, 5);
	}

	[Fact]
	public void AfterimagesFadeAndGoBackToTheEffectPool()
	{
		Host.Reset();
		Add<SpawnPool>("EffectPool");
		var ghost = EffectPool.Instantiate(Host.Prefab("Ghost", typeof(SpriteRenderer), typeof(Ghost))).GetComponent<Ghost>();
		ghost.Init(new Sprite(), Color.red); ghost.Drop = true;
		var aura = EffectPool.Instantiate(Host.Prefab("Aura", typeof(SpriteRenderer), typeof(GhostAura))).GetComponent<GhostAura>();
		aura.Init(new Sprite(), Color.blue, 2f);
		// At timeScale 0.5 the ghost, which runs on unscaled time, moves twice as fast as game
		// time, while the aura follows game time.
		Time.timeScale = 0.5f;
		Host.Run(0.2f);
		// Ghost, in unscaled time: alpha 0.5 → 0.1 and 0.6/s lower; aura, in game time seen by its last Update: t of 2 s.
		Assert.Equal(0.1f, ghost.MyRenderer.color.a, 4);
		Assert.Equal(-0.12f, ghost.transform.position.y, 4);
		float seen = Time.time - Time.deltaTime;
		// With a 2 s aura length, alpha goes from 1 down to 0 and scale from 1 up to 1.5 over t/2.
		Assert.Equal(1f - seen / 2f, aura.MyRenderer.color.a, 4);
		Assert.Equal(1f + 0.5f * seen / 2f, aura.transform.localScale.x, 4);
		Assert.Equal(seen, (float)aura.MyRenderer.material.Values["_AuraTexOffsetX"], 4);
		// After 0.3 s of real time the ghost has faded out and gone back to the pool, while the 2
		// s aura is still active.
		Host.Run(0.1f);
		Assert.False(ghost.gameObject.activeSelf);
		Assert.True(aura.gameObject.activeSelf);
		Host.Run(4f);
		Assert.False(aura.gameObject.activeSelf);
	}

	[Fact]
	public void CoinUnderTheHeroAddsItsTimeOnceAndGoesAfterASecond()
	{
		Host.Reset();
		Add<SpawnPool>("EffectPool");
		var gm = Add<GameManager>("GameManager");
		// The hero is disabled so it stays at x = 1, 0.2 from the coin at 1.2, which counts as
		// under it.
		var hero = Add<Hero>("Hero"); hero.enabled = false; hero.transform.position = new Vector3(1f, 0f, 0f);
		gm.m_Hero = hero; gm.remainTime = 10f;
		var prefab = Host.Prefab("Coin", typeof(Coin), typeof(Animation));
		Host.Prefab("Sprite", typeof(SpriteRenderer)).transform.SetParent(prefab.transform, false);
		// The sprites for the three coin types are indexed in order, so the TIME coin shows
		// "clock".
		prefab.GetComponent<Coin>().m_spriteTemplate = new[] { new Sprite { name = "coin" }, new Sprite { name = "heart" }, new Sprite { name = "clock" } };
		var coin = EffectPool.Instantiate(prefab, new Vector3(1.2f, 0f, 0f), Quaternion.identity);
		coin.GetComponent<Coin>().SetType(Coin.TYPE.TIME);
		Assert.Equal("clock", coin.GetComponentInChildren<SpriteRenderer>().sprite.name);
		Assert.Equal("CoinIdle", coin.animation.lastPlayed);
		Host.Run(0.5f);
		// remainTime goes from 10 to 15, so a TIME coin adds 5 seconds, and only once.
		Assert.Equal(15f, gm.remainTime);
		Assert.Equal("Coin", coin.animation.lastPlayed);
		Host.Run(0.6f);
		// At 1.1 s, past the one-second mark, the coin is inactive, that is, back in the pool.
		Assert.False(coin.activeSelf);
	}

	[Fact]
	public void LocalizationLoaderLoadsTheSheetItDownloads()
	{
		Host.Reset();
		// GameServer.Start returns a port, and WWW_HOST points the loader's download at this local
		// server.
		Environment.SetEnvironmentVariable("WWW_HOST", "127.0.0.1:" + GameServer.Start());
		// A sheet with only a header means "ActiveCount" has no text until the download loads.
		Localization.LoadCSV(System.Text.Encoding.UTF8.GetBytes("KEY,English\n"));
		var label = Add<UILabel>("Label"); label.gameObject.AddComponent<UILocalize>().key = "ActiveCount";
		var loader = Add<LocalizationLoader>("Localization");
		loader.googleDriveSheetKey = "sheet"; loader.googleDriveSheetID = 14;
		// The loop allows up to 30 frames for the download to finish.
		for (int i = 0; i < 30 && !loader.isDone(); i++) Host.Frame();
		Assert.True(loader.isDone());
		Assert.Equal("Turns", Localization.Get("ActiveCount"));
		// The label is refreshed by the loaded sheet without being touched directly.
		Assert.Equal("Turns", label.text);
	}
}
