using UnityEngine;
using Xunit;

// Faults found by the audit of the game code, each on a job's path.
public class AuditTests
{
	static GameScene.Objects StoryGame(System.Action<GameScene.Objects> tweak = null)
	{
		Host.Reset();
		PlayerPrefs.SetInt("Full Version", 1);
		PlayerPrefs.SetInt("Difficulty", 1);
		PlayerPrefs.SetInt("PrefsAimAbsolute", 1);
		PlayerPrefs.SetInt("DualTouch", 0);
		PlayerPrefs.SetInt("StartNumEnemies", 0);
		GameScene.Register(tweak);
		Host.LoadScene("Game");
		Host.Step();
		return GameScene.Current;
	}

	// Job 8: a wave with every shot a hit (accuracy 1) shows the middle grade's own banner,
	// not the bearzooka's restock banner (lcdNames[1]).
	[Fact]
	public void BuyMenuShowsTheMiddleGradeBanner()
	{
		GameScene.Objects s = StoryGame();
		((BuyMenu)((GameObject)Resources.Load("ALL/GUI/" + GameScene.BuyMenuName)).GetComponent("BuyMenu")).lcdNames[11] = "LCD11";
		Assert.True(Host.RunUntil(() => s.GC.wave == 1, 10));
		s.GC.numShotsFired = 4;
		s.GC.numHits = 4;
		BuyMenu bm = null;
		Assert.True(Host.RunUntil(() => (bm = (BuyMenu)System.Linq.Enumerable.FirstOrDefault(Object.FindObjectsOfType(typeof(BuyMenu)))) && bm.inputOK, 20));
		Assert.Equal("LCD11", bm.textTop.texture.name);
	}

	// Job 6: a message that comes while the wave banner shows waits its turn and then shows.
	[Fact]
	public void MessageDuringTheWaveBannerShowsAfterIt()
	{
		GameScene.Objects s = StoryGame();
		Assert.True(Host.RunUntil(() => s.IntroText.busy && s.IntroText.guiText.text == "STAGE 1 - WAVE 1", 10));
		s.IntroText.StartCoroutine(s.IntroText.DisplayText("Out of Ammo", 0.5f));
		Assert.True(Host.RunUntil(() => s.IntroText.guiText.enabled && s.IntroText.guiText.text == "Out of Ammo", 10));
	}

	// Job 7: Oliver's shotgun reload clip runs at the shotgun's own reload speed of 1.5.
	[Fact]
	public void AvatarShotgunReloadPlaysAtTheShotgunsSpeed()
	{
		GameScene.Objects s = StoryGame(g => { g.Weapons[9].animLoad = "ShotgunReload"; g.Weapons[9].animAvatarLoad = "OliverShotgunReload"; });
		Assert.Equal(1.5f, s.Weapons[9].weaponGO.animation["ShotgunReload"].speed);
		Assert.Equal(1.5f, s.Weapons[9].avatar.animation["OliverShotgunReload"].speed);
	}

	// Job 8: a counter without easing shows a new number at once.
	[Fact]
	public void CounterWithoutEasingShowsTheNewNumberAtOnce()
	{
		Host.Reset();
		GameObject go = new GameObject("Display");
		go.AddComponent(typeof(GUIText));
		DisplayNumbers d = (DisplayNumbers)go.AddComponent(typeof(DisplayNumbers));
		d.smoothTransition = false;
		Host.Step();
		d.UpdateDisplay(42);
		Assert.Equal("42", d.guiText.text);
	}

	// Job 11: a particle shot set to stay (destroyWhenDone off) stops emitting and stays.
	[Fact]
	public void ParticleShotSetToStayStays()
	{
		Host.Reset();
		GameObject go = new GameObject("Shot");
		go.AddComponent(typeof(ParticleEmitter));
		((ParticleShot)go.AddComponent(typeof(ParticleShot))).destroyWhenDone = false;
		Host.Run(3);
		Assert.True(go);
		Assert.False(go.particleEmitter.emit);
	}
}
