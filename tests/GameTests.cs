using System;
using System.Linq;
using System.Reflection;
using UnityEngine;
using Xunit;

// The scene, the engine and the scripts' counters are static, as in one game process: one class, run in order.
public class GameTests
{
	Host host;

	Host Play(string mode, bool guest = false)
	{
		// Every non-constant static field of the three scripts is cleared, so one test's counters
		// do not leak into the next.
		foreach (var type in new[] { typeof(Player1), typeof(Player1Alone), typeof(ScorePlayer) })
			foreach (var field in type.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic).Where(f => !f.IsLiteral))
				field.SetValue(null, null);
		// A fixed seed makes spawn positions and pickup replacements repeat from run to run.
		UnityEngine.Random.seed = 7;
		host = new Host(mode, guest);
		// One frame lets the level's start-up logic run before any assertion.
		Do("step");
		return host;
	}

	void Do(params string[] commands)
	{
		// A reply containing the usage text fails the test. A null reply, from a blank line, is
		// treated as empty.
		foreach (var c in commands) Assert.DoesNotContain("commands:", host.Run(c) ?? "");
	}

	static GameObject[] Tagged(string tag) => GameObject.FindGameObjectsWithTag(tag);
	static string Text(string name) => GameObject.Find(name).guiText.text;
	static int Anim(GameObject g) => g.GetComponent<Animator>().GetInteger("P1AnimState");
	static string Sent(GameObject g) => string.Join(" ", g.GetComponent<PhotonView>().sent ?? new System.Collections.Generic.List<string>());
	static string Played(GameObject g) => string.Join(" ", g.GetComponent<AudioSource>().played ?? new System.Collections.Generic.List<string>());
	static bool Gone(GameObject g) => !Tagged("skyrace").Contains(g);

	static GameObject Put(string prefab, float x = 5, float y = 5) =>
		(GameObject)UnityEngine.Object.Instantiate(PhotonNetwork.prefabs[prefab], new Vector3(x, y, 0), Quaternion.identity);

	[Theory]
	[InlineData("solo", false, "", 2)]
	[InlineData("duo", false, "WAITING FOR OTHER PLAYER", 2)]
	[InlineData("duo", true, "WAITING FOR OTHER PLAYER", 0)]
	public void LevelStartBindsTheHudAndSpawns(string mode, bool guest, string info, int spawned)
	{
		Play(mode, guest);
		Assert.Equal(("SCORE : 000000", "00", "00", info), (Text("ScoreLabel"), Text("BombNumber"), Text("BulletNumber"), Text("MAINCMD")));
		Assert.Equal(spawned, Tagged("Enemy").Length);
		Assert.Equal(spawned, Tagged("Bomb").Length);
		// Spawns fall within x -3..11 and y -1..5.
		Assert.All(Tagged("Enemy").Concat(Tagged("Bomb")), g => Assert.True(g.transform.position.x is >= -3 and <= 11 && g.transform.position.y is >= -1 and <= 5));
	}

	// The single-player game.

	[Fact]
	public void SoloButtonsMoveTheHeroAndReleaseStopsIt()
	{
		Play("solo");
		// Each tuple holds the button, the expected animation state, the sign of localScale.x and
		// the velocity.
		foreach (var (button, anim, scale, vx, vy) in new[] { ("right", 1, -1, 2, 0), ("left", 1, 1, -2, 0), ("up", 3, 1, 0, 2), ("down", 4, 1, 0, -2) })
		{
			var before = host.hero.transform.position;
			Do("press " + button, "step");
			Assert.Equal((anim, scale, vx, vy), (Anim(host.hero), (int)host.hero.transform.localScale.x, (int)host.hero.rigidbody2D.velocity.x, (int)host.hero.rigidbody2D.velocity.y));
			// One 0.02 s frame at speed 2 moves the hero 0.04 units.
			Assert.Equal(before.x + vx * 0.02f, host.hero.transform.position.x, 3);
			Do("release");
			Assert.Equal((0, 0f), (Anim(host.hero), host.hero.rigidbody2D.velocity.x + host.hero.rigidbody2D.velocity.y));
		}
	}

	[Fact]
	public void SoloBombDropsOnlyFromStock()
	{
		Play("solo");
		// With an empty stock the bomb button drops nothing; the pickup then raises the stock to
		// 01.
		Do("press BombButton", "release", "touch Bomb", "step");
		Assert.Empty(Tagged("BombObject"));
		Assert.Equal("01", Text("BombNumber"));
		Do("press BombButton", "release");
		Assert.Single(Tagged("BombObject"));
		Assert.Equal(host.hero.transform.position.x, Tagged("BombObject")[0].transform.position.x);
		Assert.Equal("00", Text("BombNumber"));
	}

	[Fact]
	public void SoloFiresOneBulletRightAfterRight()
	{
		Play("solo");
		Put("BulletPickup");
		Do("touch Bullet", "press right", "release", "press BulletButton", "release");
		var shot = Assert.Single(Tagged("BulletT"));
		Assert.True(shot.rigidbody2D.velocity.x > 0);
		// The shot starts one unit right of the hero. One frame of its travel is subtracted before
		// comparing.
		Assert.Equal(host.hero.transform.position.x + 1, shot.transform.position.x - shot.rigidbody2D.velocity.x * 0.02f, 3);
		Assert.Equal("00", Text("BulletNumber"));
	}

	[Fact]
	public void SoloFiresLeftMirroredAndNotAfterUpOrWhenEmpty()
	{
		Play("solo");
		Put("BulletPickup");
		Do("touch Bullet", "press up", "release", "press BulletButton", "release");
		Assert.Empty(Tagged("BulletT"));
		Assert.Equal("01", Text("BulletNumber"));
		Do("press left", "release", "press BulletButton", "release");
		var shot = Assert.Single(Tagged("BulletT"));
		Assert.True(shot.rigidbody2D.velocity.x < 0 && shot.transform.localScale.x == -1);
		Do("press BulletButton", "release");
		Assert.Single(Tagged("BulletT"));
	}

	[Fact]
	public void SoloPickupsScoreAndPlay()
	{
		Play("solo");
		Put("BulletPickup");
		Put("Heart");
		Do("touch Bomb", "touch Bullet", "touch Star", "contact Enemy 30", "touch Heart");
		Assert.Equal(("SCORE : 000220", "01", "01"), (Text("ScoreLabel"), Text("BombNumber"), Text("BulletNumber")));
		Assert.Equal(220, ScorePlayer.score);
		Assert.Equal("Bombbonus Moneybonus Moneybonus HurtSound Bombbonus", Played(host.hero));
		Assert.Equal(4, Tagged("DestructionEffect").Length);
		// The heart resets the filled bar to zero after the 30 hits.
		Assert.Equal(0, GUI.boxes[1].shown.width);
	}

	[Fact]
	public void SoloPickupIsReplacedByEnemyOrOneInSixByBulletUntilTheDoorOpens()
	{
		Play("solo");
		Do("destroy Bomb", "destroy Bomb");
		for (int i = 0; i < 30; i++)
		{
			Put("BombPickup");
			Do("touch Bomb");
		}
		// Each touched pickup is replaced by an enemy or a bullet pickup. The 2 starting enemies
		// are subtracted.
		Assert.Equal(30, Tagged("Enemy").Length - 2 + Tagged("Bullet").Length);
		Assert.InRange(Tagged("Bullet").Length, 1, 15);
		// Once no enemy is left, touched pickups are not replaced by enemies.
		foreach (var enemy in Tagged("Enemy")) Do("destroy Enemy");
		Put("BombPickup");
		Do("touch Bomb");
		Assert.Empty(Tagged("Enemy"));
	}

	[Fact]
	public void SoloEnemyContactFillsTheBarUntilDeathThenHome()
	{
		Play("solo");
		Do("contact Enemy 50");
		// 50 hits fill half of the 400-wide bar: 4 per hit. The 101st hit in total kills the hero.
		Assert.Equal(200, GUI.boxes[1].shown.width, 0);
		Assert.Equal(400, GUI.boxes[0].shown.width);
		Do("contact Enemy 51");
		Assert.Equal(("GAME OVER", 20), (Text("MAINCMD"), Anim(host.hero)));
		Assert.Equal(2, Played(host.hero).Split(' ').Length);
		Do("press right");
		Assert.Equal(20, Anim(host.hero));
		// Home loads about 10 s after death: 9.9 s is not enough, and 5 more frames reach it.
		Do("wait 9.9");
		Assert.False(Gone(host.hero));
		Do("step 5");
		Assert.Equal("Home", Application.loadedLevelName);
		Assert.True(Gone(host.hero));
	}

	[Fact]
	public void SoloLastEnemiesBringOneHeartThenOneDoor()
	{
		Play("solo");
		Do("destroy Enemy");
		Assert.Single(Tagged("Heart"));
		Do("destroy Enemy", "step");
		var door = Assert.Single(Tagged("DoorEx"));
		Assert.True(door.transform.position.y == 6 && door.transform.position.x is >= 0 and <= 10);
		Assert.Single(Tagged("DoorEffect"));
		Assert.Single(Tagged("Heart"));
		// newLVL spawns one more door beside the first.
		Do("send newLVL");
		Assert.Equal(2, Tagged("DoorEx").Length);
	}

	[Fact]
	public void SoloDoorLoadsTheNextLevelKeepingScoreAndStock()
	{
		Play("solo");
		Do("touch Bomb", "touch Star", "press right", "step 10", "release", "destroy Enemy");
		foreach (var enemy in Tagged("Enemy")) Do("destroy Enemy");
		Do("touch DoorEx");
		// 110 is 10 for the bomb pickup plus 100 for the star.
		Assert.Equal(("Level2", 110, 110), (Application.loadedLevelName, PlayerPrefs.GetInt("Score"), ScorePlayer.score));
		Do("step");
		Assert.Equal(("SCORE : 000110", "01", 0f), (Text("ScoreLabel"), Text("BombNumber"), host.hero.transform.position.x));
		Assert.Equal((2, 2, 0), (Tagged("Enemy").Length, Tagged("Bomb").Length, Tagged("DoorEx").Length));
		Do("destroy Enemy", "destroy Enemy", "touch DoorEx");
		Assert.Equal("Credits", Application.loadedLevelName);
	}

	[Fact]
	public void SoloCloseLeavesForHome()
	{
		Play("solo");
		Do("press close", "step");
		Assert.Equal("Home", Application.loadedLevelName);
		Assert.True(Gone(host.hero));
		Assert.Equal(0, Player1Alone.rein);
	}

	[Fact]
	public void SoloRespawnReturnsToTheSpawnPoint()
	{
		Play("solo");
		Do("press up", "step 10", "release", "send Respawn");
		Assert.Equal(0, host.hero.transform.position.y);
	}

	// The two-player game.

	[Fact]
	public void DuoPartnerJoiningStartsTheGameAndLeavingEndsIt()
	{
		Play("duo");
		Do("press right");
		Assert.Equal(("WAITING FOR OTHER PLAYER", 0, ""), (Text("MAINCMD"), Anim(host.hero), Sent(host.hero)));
		Do("join");
		Assert.Equal(("", 9, 40f), (Text("MAINCMD"), Anim(host.partner), host.partner.GetComponent<SpriteRenderer>().color.r));
		Do("leave", "step 3");
		Assert.Equal(("GAME OVER", 20), (Text("MAINCMD"), Anim(host.hero)));
		// State 66 is sent exactly once when the partner leaves.
		Assert.Single(Sent(host.hero).Split(' '), "PlayerAnimState(66)");
		Do("wait 10");
		Assert.Equal(("Home", null, false), (Application.loadedLevelName, PhotonNetwork.room, PhotonNetwork.connected));
		Assert.True(Gone(host.hero));
	}

	[Fact]
	public void DuoOwnerSendsEachMove()
	{
		Play("duo");
		Do("join", "press left", "release", "press right", "release", "press up", "release", "press down", "release");
		Assert.Equal("PlayerAnimState(1) PlayerAnimState(0) PlayerAnimState(2) PlayerAnimState(0) PlayerAnimState(3) PlayerAnimState(0) PlayerAnimState(4) PlayerAnimState(0)", Sent(host.hero));
	}

	[Fact]
	public void DuoPartnerFollowsWhatItsOwnerSends()
	{
		Play("duo");
		Do("join");
		// Each tuple holds the owner's state, the partner's resulting animation and the partner's
		// velocity.
		foreach (var (state, anim, vx, vy) in new[] { (1, 5, -2, 0), (0, 9, 0, 0), (2, 5, 2, 0), (0, 9, 0, 0), (3, 7, 0, 2), (0, 9, 0, 0), (4, 8, 0, -2), (20, 30, 0, 0) })
		{
			Do("rpc PlayerAnimState " + state, "step");
			Assert.Equal((anim, vx, vy), (Anim(host.partner), (int)host.partner.rigidbody2D.velocity.x, (int)host.partner.rigidbody2D.velocity.y));
		}
		var log = new System.IO.StringWriter();
		var stdout = Console.Out;
		// Console output is captured to check that "THE GAME IS OVER" is printed exactly once.
		Console.SetOut(log);
		Do("rpc PlayerAnimState 66", "step 3");
		Console.SetOut(stdout);
		Assert.Single(log.ToString().Split(Environment.NewLine), "THE GAME IS OVER");
		Assert.Equal("GAME OVER", Text("MAINCMD"));
		Do("wait 5");
		Assert.Equal("Home", Application.loadedLevelName);
	}

	[Fact]
	public void DuoBombsAreNetworkedAndBulletsReachThePartnerOnce()
	{
		Play("duo");
		Put("BulletPickup");
		Do("join", "touch Bomb", "touch Bullet", "press BombButton", "release", "press right", "release", "press BulletButton", "release");
		Assert.True(Assert.Single(Tagged("BombObject")).GetComponent<PhotonView>().isMine);
		Assert.Contains("BulletAnimState(1)", Sent(host.hero));
		Assert.Single(Tagged("BulletT"));
		Do("rpc BulletAnimState 2", "step 3");
		Assert.Equal(2, Tagged("BulletT").Length);
		Assert.True(Tagged("BulletT")[1].rigidbody2D.velocity.x < 0);
		Assert.Equal("BulletAnimState(2) BulletAnimState(0)", Sent(host.partner));
	}

	[Fact]
	public void DuoMasterRemovesPickupsAndPublishesTheScore()
	{
		Play("duo");
		Do("touch Bomb");
		Assert.Single(Tagged("Bomb"));
		Assert.NotNull(Tagged("DestructionEffect").Single().GetComponent<PhotonView>());
		Assert.Equal(3, Tagged("Enemy").Length + Tagged("Bullet").Length);
		Assert.Equal(("SCORE : 000010", "01", 10), (Text("ScoreLabel"), Text("BombNumber"), PhotonNetwork.player.customProperties["Score"]));
		Assert.Equal("Bombbonus", Played(host.hero));
	}

	[Fact]
	public void DuoGuestCountsTheScoreButLeavesThePickup()
	{
		Play("duo", guest: true);
		Do("touch Star");
		Assert.Equal(2, Tagged("Star").Length);
		Assert.Empty(Tagged("DestructionEffect"));
		Assert.Equal(("SCORE : 000100", 100), (Text("ScoreLabel"), PhotonNetwork.player.customProperties["Score"]));
	}

	[Fact]
	public void DuoOnlyTheOwnerTakesDamageAndDies()
	{
		Play("duo");
		Do("join");
		var enemy = Tagged("Enemy")[0];
		// These collisions hit the partner, not the owner, so no damage follows.
		for (int i = 0; i < 101; i++) Engine.Frame(() => Engine.Collide(host.partner, enemy));
		Assert.Equal(("", 9), (Text("MAINCMD"), Anim(host.partner)));
		Do("contact Enemy 110");
		Assert.Equal(("GAME OVER", 20), (Text("MAINCMD"), Anim(host.hero)));
		Assert.Single(Sent(host.hero).Split(' '), "PlayerAnimState(20)");
		Do("wait 10");
		Assert.Equal(("Home", null), (Application.loadedLevelName, PhotonNetwork.room));
		Assert.True(Gone(host.hero));
	}

	[Fact]
	public void DuoMasterOpensTheDoorOnceAndLoadsTheNextLevel()
	{
		Play("duo");
		Do("join", "destroy Enemy");
		Assert.Single(Tagged("Heart"));
		Do("destroy Enemy", "step");
		Assert.True(Assert.Single(Tagged("DoorEx")).GetComponent<PhotonView>().isMine);
		Assert.Single(Tagged("DoorEffect"));
		Do("touch DoorEx");
		Assert.Equal("Level2", Application.loadedLevelName);
		Do("step");
		Assert.Same(GameObject.Find("MAINCMD").guiText, host.partner.GetComponent<Player1>().MainInfo);
		// Deploy with 0 spawns another pair of enemies and bombs on Level2, making 4 of each.
		Do("send Deploy 0");
		Assert.Equal((4, 4), (Tagged("Enemy").Length, Tagged("Bomb").Length));
		Do("send PlayerDoor1 0");
		Assert.Equal(("Credits", null, false), (Application.loadedLevelName, PhotonNetwork.room, PhotonNetwork.connected));
		Assert.True(Gone(host.hero));
	}

	[Fact]
	public void DuoGuestOpensNoDoorAndLoadsNothingOnPlayerDoor1()
	{
		Play("duo", guest: true);
		Do("send Deploy 0", "destroy Enemy", "destroy Enemy", "step", "send PlayerDoor1 0");
		Assert.Empty(Tagged("DoorEx"));
		Assert.Equal("Level1", Application.loadedLevelName);
	}

	[Fact]
	public void DuoCloseBeforeTheGameStartsLeavesTheRoomForHome()
	{
		Play("duo");
		Do("press close");
		Assert.Equal(("Home", null, false), (Application.loadedLevelName, PhotonNetwork.room, PhotonNetwork.connected));
		Assert.True(Gone(host.hero));
	}

	[Fact]
	public void DuoRespawnReturnsToTheSpawnPoint()
	{
		Play("duo");
		Do("join", "press right", "step 10", "release", "send Respawn");
		Assert.Equal(0, host.hero.transform.position.x);
	}
}
