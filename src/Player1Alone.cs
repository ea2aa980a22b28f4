/*
 * Runs the hero of a 2D Unity level that is driven by on-screen buttons. Update reads presses on
 * GUITexture buttons into flags, and FixedUpdate turns those flags into rigidbody velocity and
 * spends bomb and bullet counters. FixedUpdate also spawns an exit door once no "Enemy" objects
 * remain. Trigger pickups raise the static score and counters, refresh the labels and copy the
 * score into ScorePlayer.score. Some pickups also copy it into Photon custom properties. Contact
 * with enemies fills the bar drawn in OnGUI, and past full the hero dies and returns to "Home".
 * The static rein gate makes the frame logic wait until SetUpLevel has bound the scene's GUI
 * objects by name.
 */
using System.Collections;
using UnityEngine;
using System.Collections.Generic;
using System;
 

/// <summary>
/// Uses _transform, spawnPos, alive, hasBall and currentInputState, which come from Character
/// because they are not declared here.
/// </summary>
public class Player1Alone : Character {

	public GUITexture Left;
	public GUITexture Right;
	public GUITexture Up;
	public GUITexture Down;
	public GUITexture BombButton;
	public GUITexture BulletButton;
	public GUIText BombNumber;
	public GUIText BulletNumber;
	public GUIText LevelNBR;
	public GUIText Highscore;
	public GUITexture Close;
	public GUIText MainInfo;
	public AudioClip Bombbonus;
	public AudioClip Moneybonus;
	public AudioClip HurtSound;
	public GameObject Her;

	private SpriteRenderer spriteRenderer;
	private int remoteAnimState;
	private int bulletstate;
	private int door1State;
	private int door2State;
	private int doorskyok1;
	private int doorskyok2;
	public int gosbar;
	public string sortingLayerName;
	public ParticleEmitter DestructionEffect;
	public GameObject spawnObject;
	public GameObject BonusHeart;
	public GameObject BombObject;
	public GameObject BonusObject;
	public GameObject BulletObject;

	private PhotonView photonView;
	
	private bool moveLeft;
	private bool moveRight;
	private bool moveUp;
	private bool moveDown;
	private bool doJump;
	private bool bombon;
	private bool bulleton;
	
	private bool moveLeftSec;
	private bool moveRightSec;
	private bool moveUpSec;
	private bool moveDownSec;
	private bool doJumpSec;
	private bool bombonSec;
	private bool bulletonSec;
	
	private Animator animator;
	/// <summary>
	/// These statics outlive any instance and any scene load, so score and ammo carry from level to
	/// level; realevel is the scene that door contact loads.
	/// </summary>
	public static int scorebullet;
	public static int score;
	public static int countlevel;
	public static string realevel;

	public float rotationSpeed = 0.5f;
	private Vector3 prevLoc = Vector3.zero;
	public float moveSpeed = 2;
	public float jumpForce = 50;
	public float maxJumpVelocity = 2;
	public Vector3 poosey;
	public GameObject clone;
	public GameObject clonebomb;
	public float lastposyok;
	public float lastposxok;
	private int creationok;
	private GameObject destructionok;
	private GameObject newProjectile;
	/// <summary>
	/// Static, set true once the exit door has been spawned this level; while true, picked-up items
	/// are not replaced.
	/// </summary>
	public static bool door;
	private bool doorok;
	public ParticleEmitter DoorEffect;
	public GameObject spawnDoor;
	/// <summary>
	/// Fill fraction of the damage bar. Enemy contact adds 0.01 per physics step, a heart resets it
	/// to 0, and once it passes 1 the hero dies.
	/// </summary>
	private float barDisplay = 0;
	public Texture2D progressBarEmpty;
	public Texture2D progressBarFull;
	/// <summary>
	/// 0 alive, 1 just died (set in OnCollisionStay2D), 2 game over handled by Update; while 2 the
	/// movement and action buttons are ignored.
	/// </summary>
	private int HeroDead;
	private bool heartSpawned;
	private bool hurtSoundCooldown;
	private bool gamestarton;

	/// <summary>
	/// Counter font size is screen width divided by this, e.g. a 1120 px wide screen gives size 20.
	/// </summary>
	int counterFontDivisor = 56;
	
	Vector2 pos = new Vector2(20, 40);
	Vector2 size = new Vector2(60, 20);
	public GameObject throwProjectile;
	public int projectileSpeed = 5;

	public static int scorebomb = 0;
	/// <summary>
	/// 1 after Right, 2 after Left, 3 after Up or Down; FixedUpdate uses it to pick the bullet
	/// direction.
	/// </summary>
	private int facing = 1;
	
	/// <summary>
	/// SetUpLevel runs before base.Start, and DontDestroyOnLoad asks Unity to keep this hero across
	/// scene loads.
	/// </summary>
	void Start () {

		DontDestroyOnLoad(this);
		SetUpLevel();
		base.Start ();

		animator = GetComponent<Animator>();
		Highscore.fontSize = Screen.height/15;
		LevelNBR.fontSize = Screen.height/15;
		MainInfo.fontSize = Screen.height/12;
		// Centres a bar one third of the screen wide near the bottom, e.g. on 1280x720 with
		// integer division: x = 640 - 213 = 427, y = 720 - 120 = 600, size 426 x 51.
		pos = new Vector2 (Screen.width/2 - Screen.width / 3 / 2, Screen.height - Screen.height/6);
		size = new Vector2 (Screen.width/3, Screen.height / 14);


		animator.SetInteger("P1AnimState",0);
	}

	/// <summary>
	/// Draws the empty texture, then a nested group clipped to barDisplay of the width shows only
	/// that much of the full texture, e.g. 0.25 of 426 px shows about 106 px.
	/// </summary>
	void OnGUI()
	{
		GUI.BeginGroup(new Rect(pos.x, pos.y, size.x, size.y));
		GUI.Box (new Rect (0,0, size.x, size.y), progressBarEmpty);
		
		GUI.BeginGroup(new Rect(0,0, size.x * barDisplay, size.y));
		GUI.Box (new Rect (0,0, size.x, size.y),progressBarFull);
		GUI.EndGroup();
		GUI.EndGroup();
	} 

	/// <summary>
	/// Static so another script can call it after a scene loads; the next Update then runs
	/// SetUpLevel.
	/// </summary>
	public static void reinit(){
		rein = 1;
		Debug.Log ("LEVEL LOADED IN MAIN SCREEN");

	}

	/// <summary>
	/// 1 means a level was just loaded and SetUpLevel must run, 3 means the level is live, 0 means
	/// the hero was torn down. Update and FixedUpdate do nothing unless this is 3.
	/// </summary>
	public static int rein; // blocking SetUpLevel until level loaded

	void  Update (){
		// SetUpLevel runs once here, and rein moves to 3 so it is not repeated on every frame.
		if (rein == 1) {
						SetUpLevel ();
						Debug.Log ("ADB CHARGE");
						rein = 3;

				}

		if(rein == 3){
			// The game starts the first time exactly one "skyrace" object exists, which clears the
			// waiting message once.
			GameObject[] players = GameObject.FindGameObjectsWithTag("skyrace");
			if(players.Length == 1 && !gamestarton) {
				MainInfo.text = string.Empty;
				gamestarton =true;
			}


		// Moving HeroDead from 1 to 2 here starts the return-home coroutine only once.
		if (HeroDead == 1){
			animator.SetInteger("P1AnimState",20);
			StartCoroutine(ReturnHomeAfterGameOver());
			HeroDead = 2;

		}

		// Left and Right set velocity at once as well as their flags; Up and Down only set flags,
		// which FixedUpdate applies on the next physics step.
		if(Input.GetMouseButtonDown(0)){
			if (Left.HitTest(Input.mousePosition, Camera.main) && HeroDead != 2 && gamestarton ) {
				animator.SetInteger("P1AnimState",1);
				_transform.localScale = new Vector3(1,1,1); 
				rigidbody2D.velocity = -Vector2.right * moveSpeed;
				moveLeft = true;
				facing = 2;
			}
			if (Right.HitTest(Input.mousePosition, Camera.main) && HeroDead != 2 && gamestarton ) {
				animator.SetInteger("P1AnimState",1);
				_transform.localScale = new Vector3(-1,1,1);
				rigidbody2D.velocity = Vector2.right * moveSpeed;
				moveRight = true;
				facing = 1;
			}
			if (Up.HitTest(Input.mousePosition, Camera.main) && HeroDead != 2 && gamestarton ) {
				animator.SetInteger("P1AnimState",3);
				moveUp = true;
				facing = 3;
			}
			if (Down.HitTest(Input.mousePosition, Camera.main) && HeroDead != 2 && gamestarton ) {
				animator.SetInteger("P1AnimState",4);
				moveDown = true;
				facing = 3;
			}
			if(BombButton.HitTest(Input.mousePosition,Camera.main) && HeroDead != 2 && gamestarton ){
				Debug.Log("Touching BOMB");
				bombon = true;
			}
			if(BulletButton.HitTest(Input.mousePosition,Camera.main) && HeroDead != 2 && gamestarton ){
				Debug.Log("Touching BULLET");
				bulleton = true;
			}

			// Close is not guarded by HeroDead or gamestarton, so it works while waiting and after
			// game over. It tears down the GUI, sets rein to 0 and loads "Home".
			if(Close.HitTest(Input.mousePosition,Camera.main)){
				Destroy(gameObject);
				Destroyall();
				Destroy (this);
				Application.LoadLevel("Home");
			}

		}
		// Release clears only the four move flags; bombon and bulleton stay set until FixedUpdate
		// consumes them.
		if(Input.GetMouseButtonUp(0)){
				moveDown = moveUp = moveLeft = moveRight = false;
				rigidbody2D.velocity = Vector2.zero;
				animator.SetInteger("P1AnimState",0);
		}
			}
	
	}

	[RPC]
	void PlayerAnimState(int state)
	{
		this.remoteAnimState = state;
	}

	/// <summary>
	/// Ten seconds after death, runs the same teardown as the Close button.
	/// </summary>
	IEnumerator ReturnHomeAfterGameOver(){
		yield return new WaitForSeconds(10);

		Destroy(gameObject);
		Destroyall();
		Destroy(this);
		Application.LoadLevel("Home");

		
	}

	/// <summary>
	/// Runs the same teardown after five seconds.
	/// </summary>
	IEnumerator ReturnHomeAfterPartnerGameOver(){
		yield return new WaitForSeconds(5);
		
		Destroy(gameObject);
		Destroyall();
		Destroy(this);
		Application.LoadLevel("Home");
		
		
	}

	/// <summary>
	/// Must run after the scene has loaded, because it looks up the labels and buttons by object
	/// name, and a missing name makes the following .guiText or .guiTexture access throw. It moves
	/// the hero to x=0, y=0, rebinds the UI and spawns two spawnObject and two BonusObject copies
	/// locally. It then resets the per-level flags and opens the rein gate.
	/// </summary>
	void SetUpLevel() {
		Debug.Log ("EN COURS");
		Vector3 origin = transform.position;
		origin.y = 0; 
		origin.x = 0;
		transform.position = origin;

		LevelNBR = GameObject.Find ("LEVELNUMBER").guiText;
		BombNumber = GameObject.Find ("BombNumber").guiText;
		BulletNumber = GameObject.Find ("BulletNumber").guiText;
		Highscore = GameObject.Find ("ScoreLabel").guiText;
		Left = GameObject.Find ("left").guiTexture;
		Right = GameObject.Find ("right").guiTexture;
		Up = GameObject.Find ("up").guiTexture;
		Down = GameObject.Find ("down").guiTexture;
		BombButton = GameObject.Find ("BombButton").guiTexture;
		BulletButton = GameObject.Find ("BulletButton").guiTexture;
		Close = GameObject.Find ("close").guiTexture;
		MainInfo = GameObject.Find ("MAINCMD").guiText;

		// Recorded after the move to the origin, so Respawn returns the hero there.
		spawnPos = _transform.position; // fixed due to SetUpLevel


		BombNumber.fontSize = Screen.width/counterFontDivisor;
		BombNumber.text = scorebomb.ToString("00");
		BulletNumber.fontSize = Screen.width/counterFontDivisor;
		BulletNumber.text = scorebullet.ToString("00");
		Highscore.text = "SCORE : " + score.ToString ("000000");
		Highscore.text = "SCORE : " + score.ToString ("000000");
		animator = GetComponent<Animator>();
		Highscore.fontSize = Screen.height/15;
		LevelNBR.fontSize = Screen.height/15;
		MainInfo.fontSize = Screen.height/12;
		pos = new Vector2 (Screen.width/2 - Screen.width / 3 / 2, Screen.height - Screen.height/6);
		size = new Vector2 (Screen.width/3, Screen.height / 14);
		

		photonView = GetComponent<PhotonView>();
		
		
		animator.SetInteger("P1AnimState",0);
		Debug.Log ("ADB ON LOAD");
		
		Highscore.text = "SCORE : " + score.ToString ("000000");

		// The int overload of Random.Range excludes its maximum, so x falls in -3..11 and y in
		// -1..5.
		for(int i=0; i < 2; i++){
			poosey.x = UnityEngine.Random.Range(-3,12);
			poosey.y = UnityEngine.Random.Range(-1,6);
			clone = Instantiate(spawnObject, poosey, Quaternion.identity) as GameObject;
		}

		for(int i=0; i < 2; i++){
			poosey.x = UnityEngine.Random.Range(-3,12);
			poosey.y = UnityEngine.Random.Range(-1,6);
			clone = Instantiate(BonusObject, poosey, Quaternion.identity) as GameObject;
		}
		// Resetting door, heartSpawned and barDisplay lets this level spawn its own door and heart
		// and start with an empty bar. Setting rein to 3 here also opens the gate when Start calls
		// this directly.
		door = false;
		doorok = false; 
		countlevel = 1;
		barDisplay = 0;
		heartSpawned = false;
		MainInfo.text = "WAITING FOR OTHER PLAYER";
		gamestarton = false;
		HeroDead = 0;
		rein = 3;
	}

	/*level deploying here*/
	[RPC]
	void Deploy(int o)
	{
		for(int i=0; i < 2; i++){
			poosey.x = UnityEngine.Random.Range(-3,12);
			poosey.y = UnityEngine.Random.Range(-1,6);
			clone = PhotonNetwork.Instantiate(spawnObject.name, poosey, Quaternion.identity, 0);
		}

		for(int i=0; i < 2; i++){
			poosey.x = UnityEngine.Random.Range(-3,12);
			poosey.y = UnityEngine.Random.Range(-1,6);
			clone = PhotonNetwork.Instantiate(BonusObject.name, poosey, Quaternion.identity, 0);
		}


	}

	/// <summary>
	/// Only the master client picks a new position. Clearing door and doorok lets FixedUpdate spawn
	/// a fresh door when the enemies are gone.
	/// </summary>
	private void newLVL(){
		Debug.Log ("CALLED FROM ANOTHER SCRIPT");

		if (PhotonNetwork.isMasterClient) {  // Not multiplayer guests clients
			poosey.x = UnityEngine.Random.Range (-3, 12);
			poosey.y = UnityEngine.Random.Range (-1, 6);
		} 



		door = false;
		doorok = false;
	}


	/// <summary>
	/// Velocity is zeroed, then each set flag overwrites it in turn, so later checks win: holding
	/// left and down at once moves down.
	/// </summary>
	void FixedUpdate () {
				if (rein == 3) {

						GameObject[] enemies = GameObject.FindGameObjectsWithTag ("Enemy");
						// Runs once per level: with no enemies left the door appears at x 0..10, y
						// 6, and door stays true until SetUpLevel or newLVL.
						if (enemies.Length == 0 && door == false) {
								door = true;
								Debug.Log ("ILS SONT TOUS MORT");
								poosey.x = UnityEngine.Random.Range (0, 11); 
								poosey.y = 6; 

								clone = Instantiate (spawnDoor, poosey, Quaternion.identity) as GameObject;
								// The sorting layer is set on the prefab's renderer before
								// instantiating, so the spawned copy takes it.
								DoorEffect.renderer.sortingLayerName = "Foreground";

								Instantiate (DoorEffect, poosey, Quaternion.identity); // des paillette !

						}
						// The heart spawns once, when a single enemy is left. heartSpawned is reset
						// only by SetUpLevel.
						if (enemies.Length == 1 && heartSpawned == false) {
								heartSpawned = true;
								poosey.x = UnityEngine.Random.Range (-3, 12);
								poosey.y = UnityEngine.Random.Range (-1, 6);
								clone = Instantiate (BonusHeart, poosey, Quaternion.identity) as GameObject;

						}

						base.currentInputState = inputState.None;
				
						
						rigidbody2D.velocity = Vector2.zero;


						if (moveLeft) {

								rigidbody2D.velocity = -Vector2.right * moveSpeed;
						}

						if (moveRight) {
								rigidbody2D.velocity = Vector2.right * moveSpeed;
						}

						if (moveUp) {
								rigidbody2D.velocity = Vector2.up * moveSpeed;
				
						}

						if (moveDown) {
								rigidbody2D.velocity = -Vector2.up * moveSpeed;
						}
						
						if (bombon) {

								// A bomb is dropped only if one is held. The flag is cleared
								// either way, so a press with zero bombs is discarded, not queued.
								if(scorebomb > 0){

									scorebomb--;
									BombNumber.text = scorebomb.ToString("00");
									BombNumber.fontSize = Screen.width/counterFontDivisor;
									clonebomb = Instantiate(BombObject, transform.position,Quaternion.identity) as GameObject;
									bombon = false;


								}

								

								bombon = false;
						}
				

						if (bulleton) {

							Debug.Log("BUTTON BULL OK");

							if(scorebullet > 0){
								
								// facing is 1 after Right and 2 after Left. After Up or Down it
								// is 3, so no bullet fires and none is spent, but the press is
								// still cleared.
								if(facing == 1){
									scorebullet--;
									BulletNumber.text = scorebullet.ToString ("00");
									
									// The bullet appears one unit to the right, is tagged
									// "BulletT" and is pushed with force 400 along
									// transform.right.
									newProjectile = (GameObject)Instantiate(throwProjectile, new Vector2(transform.position.x + 1, transform.position.y), Quaternion.identity);
									
									newProjectile.transform.tag = "BulletT";
									
									
									newProjectile.rigidbody2D.AddForce(transform.right * 400);
								}

								if(facing == 2){
									scorebullet--;
									BulletNumber.text = scorebullet.ToString ("00");
									
									// Mirror of the right-facing case: one unit to the left,
									// sprite flipped by negative x scale, force along
									// -transform.right.
									newProjectile = (GameObject)Instantiate(throwProjectile, new Vector2(transform.position.x-1, transform.position.y), Quaternion.identity);
									
									newProjectile.transform.localScale = new Vector3(-1,1,1);
									
									
									newProjectile.transform.tag = "BulletT";
									
									newProjectile.rigidbody2D.AddForce(-transform.right * 400);
								}
							bulleton = false;
							}

							bulleton = false;
						}

				

			
						prevLoc = transform.position;

				}
		}
	
	[RPC]
	void BulletAnimState(int state)
	{
		// Only stores the state.
		this.bulletstate = state;
	}

	
	void OnCollisionEnter2D(Collision2D coll) {
	}

	[RPC]
	void bbcreate(string dmg) {

		this.creationok = 1;
		
		
	}

	/// <summary>
	/// Destroys the GUI components and sets rein to 0, so Update and FixedUpdate stop doing work.
	/// </summary>
	void Destroyall() {
		Destroy (Left);
		Destroy (Right);
		Destroy (Up);
		Destroy (Down);
		Destroy (BombButton);
		Destroy (BulletButton);
		Destroy (BombNumber);
		Destroy (BulletNumber);
		Destroy (LevelNBR);
		Destroy (Highscore);
		Destroy (Close);
		Destroy (MainInfo);

		rein = 0;
	}

	void OnTriggerEnter2D (Collider2D coll) {
				// Saves the score under "Score" in PlayerPrefs, copies it to ScorePlayer, then
				// loads the scene named by realevel.
				if (coll.gameObject.tag == "DoorEx") { // Player touch the door
						PlayerPrefs.SetInt("Score", score);		
						ScorePlayer.score = score;

						Debug.Log ("NOM DU LEVEL :" + realevel);
						Application.LoadLevel(realevel);
				

						Debug.Log ("JE VEUX SORTIR");

				}


		// A heart adds 10 points and empties the damage bar.
		if (coll.gameObject.tag == "Heart") { 
			DestructionEffect.renderer.sortingLayerName = "Foreground";
			Instantiate(DestructionEffect, transform.position, transform.rotation);
			Destroy (coll.gameObject);
			score = score + 10;
			Highscore.text = "SCORE : " + score.ToString ("000000");
			audio.PlayOneShot(Bombbonus);
			barDisplay = 0;
			ScorePlayer.score = score;
		} 


		// A star adds 100 points.
		if (coll.gameObject.tag == "Star") {
			DestructionEffect.renderer.sortingLayerName = "Foreground";
			Instantiate(DestructionEffect, transform.position, transform.rotation);
			Destroy (coll.gameObject);
			score = score + 100;
			
			Highscore.text = "SCORE : " + score.ToString ("000000");	
				audio.PlayOneShot(Moneybonus,1);
			ScorePlayer.score = score;

				PhotonPlayer player = PhotonNetwork.player;

			// Publishes the score as the local Photon player's "Score" custom property, where
			// other clients in the room can read it.
			ExitGames.Client.Photon.Hashtable customProp = new ExitGames.Client.Photon.Hashtable();
			customProp.Add("Score",score);
			player.SetCustomProperties(customProp);



		}		
		// A bullet pickup gives one bullet and 100 points and, before the door exists, spawns a
		// replacement pickup.
		if (coll.gameObject.tag == "Bullet") {
			DestructionEffect.renderer.sortingLayerName = "Foreground";
			Instantiate(DestructionEffect, transform.position, transform.rotation);
			Destroy (coll.gameObject);
			if(door == false){
				// Range(0,6) yields 0..5, so a 5 (one chance in six) spawns a bullet pickup and
				// 0..4 spawn a spawnObject.
				int roll = UnityEngine.Random.Range(0,6);
				if(roll == 5){
				poosey.x = UnityEngine.Random.Range(-3,12);
				poosey.y = UnityEngine.Random.Range(-1,6);
				clone = Instantiate(BulletObject, poosey, Quaternion.identity) as GameObject;
				}else{
				poosey.x = UnityEngine.Random.Range(-3,12);
				poosey.y = UnityEngine.Random.Range(-1,6);
				clone = Instantiate(spawnObject, poosey, Quaternion.identity) as GameObject;
				}
			}
			scorebullet++;
			BulletNumber.fontSize = Screen.width/counterFontDivisor;
			BulletNumber.text = scorebullet.ToString("00");

			
			
			score = score + 100;
			
			Highscore.text = "SCORE : " + score.ToString ("000000");	
			audio.PlayOneShot(Moneybonus,1);
			ScorePlayer.score = score;

		}
		
		// A bomb pickup gives one bomb and 10 points, replaces itself by the same one-in-six roll
		// as bullets, and publishes the score to Photon.
		if (coll.gameObject.tag == "Bomb") {
			Debug.Log ("BOMB IS TOUCHING");
		
			DestructionEffect.renderer.sortingLayerName = "Foreground";
			Instantiate(DestructionEffect, transform.position, transform.rotation);
			Destroy (coll.gameObject);
			
			// creation event 
			if(door == false){
				int roll = UnityEngine.Random.Range(0,6);
				if(roll == 5){
					poosey.x = UnityEngine.Random.Range(-3,12);
					poosey.y = UnityEngine.Random.Range(-1,6);
					clone = Instantiate(BulletObject, poosey, Quaternion.identity) as GameObject;
				}else{
					poosey.x = UnityEngine.Random.Range(-3,12);
					poosey.y = UnityEngine.Random.Range(-1,6);
					clone = Instantiate(spawnObject, poosey, Quaternion.identity) as GameObject;
				}
			}


			Debug.Log ("MAIN OBJET REPLIQUE" + coll.gameObject.name);
			
			scorebomb++;
			BombNumber.fontSize = Screen.width/counterFontDivisor;
			BombNumber.text = scorebomb.ToString("00"); 
			score = score + 10;

			Highscore.text = "SCORE : " + score.ToString ("000000");
			audio.PlayOneShot(Bombbonus);
			ScorePlayer.score = score;


				PhotonPlayer player = PhotonNetwork.player;
				ExitGames.Client.Photon.Hashtable customProp = new ExitGames.Client.Photon.Hashtable();
				customProp.Add("Score",score);
				player.SetCustomProperties(customProp);
		
		}

		
		}
	
	[RPC]
	void PlayerDoor1(int location)
		{
			if(PhotonNetwork.isMasterClient && countlevel == 1 ) {
				countlevel = 2;
				door1State = 666; // DIRE QUE LA PORTE EST OUVERTE
				StartCoroutine(MoveToGameScene());
				}

		}
		
		[RPC]
		void PlayerDoor2(int location)
		{
			this.door2State = location;
			
			
		}

		/// <summary>
		/// Yields one frame at a time until the client is in a room, then loads realevel through
		/// PhotonNetwork.
		/// </summary>
		private IEnumerator MoveToGameScene()
		{
			// Wait for the level to be ready (have all main objects loaded)
			while(PhotonNetwork.room == null)
				yield return 0;
			
			Debug.LogWarning("Normally we would load the game scene right now.");
			PhotonNetwork.LoadLevel(realevel);
		}
	
		/// <summary>
		/// Called on every physics step while touching something, so time spent against an "Enemy"
		/// adds up: about 101 steps push the bar past 1.
		/// </summary>
		void OnCollisionStay2D(Collision2D coll)
	{
				if(coll.gameObject.tag =="Enemy") {


			barDisplay = barDisplay + 0.01f;
					// hurtSoundCooldown stays true for one second after a hurt sound, so the sound
					// plays at most once per second.
					if(hurtSoundCooldown == false){ 
						StartCoroutine(PlayHurtSound());


					}

			// The HeroDead == 0 check makes game over trigger once; Update then moves it from 1 to
			// 2.
			if(barDisplay > 1 && HeroDead == 0) {
				Debug.Log ("JE SUIS MORT");
				MainInfo.text = "GAME OVER";
				HeroDead = 1;		

			}
				}
	}

	/// <summary>
	/// The sound is skipped after game over, but the one-second cooldown is still applied.
	/// </summary>
	IEnumerator PlayHurtSound(){
		if (HeroDead != 2) {
						audio.PlayOneShot (HurtSound, 1);
		
				}
		this.hurtSoundCooldown = true;
		yield return new WaitForSeconds(1);
		this.hurtSoundCooldown = false;
		
		
	}
			
	
	
	
	
	/// <summary>
	/// Returns the hero to the position stored in SetUpLevel and clears hasBall, only while alive
	/// is true.
	/// </summary>
	public void Respawn()
	{
		if (alive)
		{
			_transform.position = spawnPos;
			hasBall = false;
		}
	}
}

/// <summary>
/// A static score mirror that other scripts can read; Start asks Unity to keep obj across scene
/// loads.
/// </summary>
public class ScorePlayer : MonoBehaviour
{
		public static int score;
		public GameObject obj;
		void Start ()
		{
				DontDestroyOnLoad (obj);
		}

		void Update ()
		{

		}
}
