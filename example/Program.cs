// The start: it plays the host's part that the engine and the level scenes play for the heroes. It
// builds each level's scene, presses the HUD buttons, reports the hero's contacts, and prints a
// status line after each command read from standard input.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class Host
{
	const string Usage = "commands: press NAME | release | step [N] | wait S | touch TAG | contact TAG N | destroy TAG | send NAME [N] | join | leave | rpc NAME N (the last three in duo)";
	/// <summary>
	/// HudNames and HudFields pair up by index: the scene object named HudNames[i] is bound to the
	/// script field HudFields[i]. Both arrays must keep the same length and order.
	/// </summary>
	static readonly string[] HudNames = { "LEVELNUMBER", "BombNumber", "BulletNumber", "ScoreLabel", "left", "right", "up", "down", "BombButton", "BulletButton", "close", "MAINCMD" };
	static readonly string[] HudFields = { "LevelNBR", "BombNumber", "BulletNumber", "Highscore", "Left", "Right", "Up", "Down", "BombButton", "BulletButton", "Close", "MainInfo" };
	/// <summary>
	/// A HUD name with a Rect here gets a GUITexture placed at that pixelInset. Every other name
	/// gets a GUIText.
	/// </summary>
	static readonly Dictionary<string, Rect> Buttons = new Dictionary<string, Rect>
	{
		["left"] = new Rect(20, 120, 100, 100), ["right"] = new Rect(240, 120, 100, 100),
		["up"] = new Rect(130, 230, 100, 100), ["down"] = new Rect(130, 10, 100, 100),
		["BombButton"] = new Rect(960, 60, 100, 100), ["BulletButton"] = new Rect(1080, 60, 100, 100),
		["close"] = new Rect(1120, 640, 60, 60),
	};
	/// <summary>
	/// Status lists these tags in this order. For tags ending in "Effect" it prints only the count.
	/// </summary>
	static readonly string[] Shown = { "Enemy", "Bomb", "Bullet", "Star", "Heart", "DoorEx", "BulletT", "BombObject", "DestructionEffect", "DoorEffect" };

	public readonly bool duo;
	public GameObject hero, partner;
	readonly GameObject heroPrefab;
	/// <summary>
	/// dynamic lets the same field assignments below work for either Player1 or Player1Alone.
	/// </summary>
	readonly dynamic script;
	int heard, told;

	/// <summary>mode "solo" plays Player1Alone; "duo" plays Player1 in a room, as master unless guest.</summary>
	public Host(string mode, bool guest = false)
	{
		duo = mode == "duo";
		// Engine.Reset and the PhotonNetwork setup come first, so an earlier Host in the same
		// process leaves nothing behind.
		Engine.Reset();
		Screen.width = 1200;
		Screen.height = 720;
		PhotonNetwork.prefabs.Clear();
		PhotonNetwork.isMasterClient = !guest;
		PhotonNetwork.connected = duo;
		PhotonNetwork.room = duo ? new Room() : null;
		PhotonNetwork.player = new PhotonPlayer();

		heroPrefab = Prefab("Hero", "skyrace");
		heroPrefab.AddComponent<Rigidbody2D>();
		heroPrefab.AddComponent<Animator>();
		heroPrefab.AddComponent<AudioSource>();
		heroPrefab.AddComponent<SpriteRenderer>();
		heroPrefab.AddComponent<PhotonView>();
		// The cast gives both branches of the conditional the common type Character.
		script = duo ? heroPrefab.AddComponent<Player1>() : (Character)heroPrefab.AddComponent<Player1Alone>();
		script.spawnObject = Prefab("Monster", "Enemy");
		script.BonusObject = Prefab("BombPickup", "Bomb");
		script.BulletObject = Prefab("BulletPickup", "Bullet");
		script.BonusHeart = Prefab("Heart", "Heart");
		script.spawnDoor = Prefab("Door", "DoorEx");
		script.BombObject = Prefab("BombObject", "BombObject");
		var shot = Prefab("Shot", "Untagged");
		shot.AddComponent<Rigidbody2D>();
		script.throwProjectile = shot;
		script.DestructionEffect = Effect("DestructionEffect");
		script.DoorEffect = Effect("DoorEffect");
		script.Bombbonus = new AudioClip { name = "Bombbonus" };
		script.Moneybonus = new AudioClip { name = "Moneybonus" };
		script.HurtSound = new AudioClip { name = "HurtSound" };
		script.progressBarEmpty = new Texture2D();
		script.progressBarFull = new Texture2D();

		// The builder must be set before Load, or Level1 would get no HUD, Stars or hero.
		Engine.levelBuilder = Build;
		Engine.Load("Level1");
	}

	static GameObject Prefab(string name, string tag)
	{
		// The prefab is registered under its name, so PhotonNetwork.Instantiate("Hero", ...) can
		// find it later.
		return PhotonNetwork.prefabs[name] = new GameObject(name) { tag = tag };
	}

	static ParticleEmitter Effect(string name)
	{
		var effect = Prefab(name, name);
		effect.AddComponent<Renderer>();
		return effect.AddComponent<ParticleEmitter>();
	}

	/// <summary>What a level's scene holds: its HUD, two Stars, and its script's part.</summary>
	void Build(string level)
	{
		// Home and Credits get no HUD and no hero.
		if (level == "Home" || level == "Credits") return;
		for (int i = 0; i < HudNames.Length; i++)
		{
			var g = Engine.Add(new GameObject(HudNames[i]));
			Component c = Buttons.ContainsKey(HudNames[i]) ? g.AddComponent<GUITexture>() : g.AddComponent<GUIText>();
			if (c is GUITexture t) t.pixelInset = Buttons[HudNames[i]];
			// A HudFields entry that is not a public field of the script makes GetField return
			// null, and SetValue then throws.
			script.GetType().GetField(HudFields[i]).SetValue(script, c);
		}
		Engine.Add(new GameObject("Star") { tag = "Star" }).transform.position = new Vector3(4, 2, 0);
		Engine.Add(new GameObject("Star") { tag = "Star" }).transform.position = new Vector3(8, 3, 0);
		// Level1 leads to Level2, and any other level leads to Credits.
		string next = level == "Level1" ? "Level2" : "Credits";
		// This is read before ??= below, so it tells whether the hero carried over from the
		// previous level.
		bool existed = hero != null;
		if (duo)
		{
			Player1.realevel = next;
			hero ??= PhotonNetwork.Instantiate("Hero", Vector3.zero, Quaternion.identity, 0);
			Player1.reinit();
		}
		else
		{
			Player1Alone.realevel = next;
			hero ??= (GameObject)UnityEngine.Object.Instantiate(heroPrefab, Vector3.zero, Quaternion.identity);
			// In solo, reinit runs only for a carried-over hero, never on the first build.
			if (existed) Player1Alone.reinit();
		}
	}

	/// <summary>Runs one command and gives back the status line, or a usage line.</summary>
	public string Run(string line)
	{
		var w = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
		if (w.Length == 0) return null;
		int n = 1;
		// && binds tighter than ||. A third word must be an integer, and so must the word after
		// "step". n stays 1 when absent, so "step" runs one frame and "send Deploy 0" gives n = 0.
		if (w.Length > 2 && !int.TryParse(w[2], out n) || w[0] == "step" && w.Length > 1 && !int.TryParse(w[1], out n)) return Usage;
		GameObject other = null;
		if (w[0] is "touch" or "contact" or "send" && !Here(hero)) return "the hero is gone";
		if (w[0] is "touch" or "contact" or "destroy")
		{
			if (w.Length < 2 || w[0] == "contact" && w.Length < 3) return Usage;
			// This takes the first object with the tag that is not the hero itself.
			other = GameObject.FindGameObjectsWithTag(w[1]).FirstOrDefault(g => g != hero);
			if (other == null) return "no " + w[1] + " in the scene";
		}
		switch (w[0])
		{
			// A case whose when-guard fails falls through to default and returns Usage.
			case "press" when w.Length > 1:
				var button = GameObject.Find(w[1])?.guiTexture;
				if (button == null) return "no button " + w[1];
				// The mouse goes to the button's centre: "left" at Rect(20, 120, 100, 100) gives
				// (70, 170).
				Input.mousePosition = new Vector3(button.pixelInset.x + button.pixelInset.width / 2, button.pixelInset.y + button.pixelInset.height / 2, 0);
				Input.mouseDown = true;
				Engine.Frame();
				break;
			case "release":
				Input.mouseUp = true;
				Engine.Frame();
				break;
			case "step":
				Frames(n);
				break;
			case "wait" when w.Length > 1 && float.TryParse(w[1], out float seconds):
				// With a deltaTime of 0.02, "wait 9.9" runs 495 frames.
				Frames((int)Math.Round(seconds / Time.deltaTime));
				break;
			case "touch":
				Engine.Frame(() => Engine.Trigger(hero, other));
				break;
			case "contact":
				// Each of the n frames carries one collision, so "contact Enemy 30" is 30 separate
				// hits.
				for (int i = 0; i < n; i++) Engine.Frame(() => Engine.Collide(hero, other));
				break;
			case "destroy":
				// DestroyImmediate removes the object before the next frame and before Status
				// searches the scene.
				UnityEngine.Object.DestroyImmediate(other);
				Engine.Frame();
				break;
			case "send" when w.Length > 1:
				// An argument is passed only when a third word was given; otherwise the message
				// gets null.
				hero.SendMessage(w[1], w.Length > 2 ? n : (object)null);
				Engine.Frame();
				break;
			case "join" when duo && !Here(partner):
				// The partner is a local copy of the hero prefab, placed two units right of the
				// spawn point.
				partner = (GameObject)UnityEngine.Object.Instantiate(heroPrefab, new Vector3(2, 0, 0), Quaternion.identity);
				Engine.Frame();
				break;
			case "leave" when duo && Here(partner):
				UnityEngine.Object.DestroyImmediate(partner);
				Engine.Frame();
				break;
			case "rpc" when duo && Here(partner) && w.Length > 2:
				partner.GetComponent<PhotonView>().RPC(w[1], PhotonTargets.All, n);
				Engine.Frame();
				break;
			default:
				return Usage;
		}
		return Status();
	}

	static void Frames(int n)
	{
		for (int i = 0; i < n; i++) Engine.Frame();
	}

	static string Text(string name) => GameObject.Find(name)?.guiText?.text ?? "-";

	/// <summary>
	/// Adding 0f turns -0 into 0, so "-0" is never printed.
	/// </summary>
	static string At(Vector3 p) => "(" + (p.x + 0f).ToString("0.##") + ", " + (p.y + 0f).ToString("0.##") + ")";

	/// <summary>
	/// A destroyed or null object is not among the "skyrace" objects, so it counts as absent.
	/// </summary>
	static bool Here(GameObject g) => GameObject.FindGameObjectsWithTag("skyrace").Contains(g);

	static string State(GameObject g) => !Here(g) ? "absent"
		: "anim " + g.GetComponent<Animator>().GetInteger("P1AnimState") + " at " + At(g.transform.position) + " moving " + At(g.rigidbody2D.velocity);

	public string Status()
	{
		var s = new List<string>
		{
			Application.loadedLevelName, Text("ScoreLabel"), "bombs " + Text("BombNumber"), "bullets " + Text("BulletNumber"),
			"MAINCMD \"" + Text("MAINCMD") + "\"",
			GUI.boxes.Count < 2 ? "bar -" : "bar " + GUI.boxes[1].shown.width.ToString("0.#") + " of " + GUI.boxes[0].shown.width,
			"hero " + State(hero),
		};
		foreach (var key in Shown)
		{
			var found = GameObject.FindGameObjectsWithTag(key);
			s.Add(key + " " + found.Length + (key.EndsWith("Effect") ? "" : string.Concat(found.Select(g => " " + At(g.transform.position)))));
		}
		var played = hero?.GetComponent<AudioSource>()?.played ?? new List<string>();
		// Only sounds played since the previous status are listed. heard then moves to the current
		// count.
		s.Add("sounds " + (played.Count > heard ? string.Join(" ", played.Skip(heard)) : "-"));
		heard = played.Count;
		s.Add("PlayerPrefs Score " + PlayerPrefs.GetInt("Score"));
		if (duo)
		{
			var sent = hero?.GetComponent<PhotonView>()?.sent ?? new List<string>();
			// Only RPCs sent since the previous status are listed, with repeats collapsed.
			s.Add("sent " + (sent.Count > told ? string.Join(" ", sent.Skip(told).Distinct()) : "-"));
			told = sent.Count;
			PhotonNetwork.player.customProperties.TryGetValue("Score", out object score);
			s.Add("Score property " + (score ?? "-"));
			s.Add((PhotonNetwork.room != null ? "in the room" : "out of the room") + (PhotonNetwork.connected ? ", connected" : ", disconnected"));
			s.Add("partner " + State(partner));
		}
		return string.Join(" | ", s);
	}

	static void Main(string[] args)
	{
		if (args.Length == 0 || args[0] != "solo" && args[0] != "duo")
		{
			Console.WriteLine("usage: dotnet run --project example -- solo | duo [guest]");
			return;
		}
		var host = new Host(args[0], args.Length > 1 && args[1] == "guest");
		string line;
		while ((line = Console.ReadLine()) != null)
		{
			string answer = host.Run(line);
			// A blank line yields null, so nothing is printed for it.
			if (answer != null) Console.WriteLine(answer);
		}
	}
}
