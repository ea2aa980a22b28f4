using UnityEngine;
using System.Collections;
using Hashtable = ExitGames.Client.Photon.Hashtable;

public class Player1 : Character
{
   
	// For Android ? Ok Dude !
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
	public string sortingLayerName; 
	
	// Explosion For All !
	public ParticleEmitter DestructionEffect;
	public int projectileSpeed = 5;
	public GameObject spawnObject;
	public GameObject BonusHeart;
	public GameObject BombObject;
	public GameObject BonusObject;
	public GameObject BulletObject;
	private PhotonView photonView;
	public  float rotationSpeed = 0.5f;
	private Vector3 prevLoc = Vector3.zero;
	private bool moveLeft; 
	private bool moveRight;
	private bool moveUp;
	private bool moveDown;
	private bool doJump;
	private bool bombon;
	private bool bulleton;
	// For All !
	private bool moveLeftSec; 
	private bool moveRightSec;
	private bool moveUpSec;
	private bool moveDownSec;
	private bool doJumpSec;
	private bool bombonSec;
	private bool bulletonSec;
	public float moveSpeed = 2f;
	public float jumpForce = 50f;
	public float maxJumpVelocity = 2f;
	// Range bounce
	private int counterFontDivisor = 56;
	private Animator animator;
	// Range bounce
	private int facing = 1;
	public static int scorebullet = 0;
	public static int scorebomb = 0;
	public static int score = 0;
	public static int countlevel = 0;
	public static string realevel;
	public Vector3 poosey = Vector3.zero;
	public GameObject clone; // For Object Mob Creation
	public GameObject clonebomb; // For BOMBKEUH
	public float lastposyok;
	public float lastposxok;
	private int creationok;
	private GameObject destructionok;
	private GameObject newProjectile;
	public static bool door;
	private bool doorok = false;
	public ParticleEmitter DoorEffect;
	public GameObject spawnDoor;
    

	private float barDisplay;//current progress
	public Texture2D progressBarEmpty; //empty progress bar
    public Texture2D progressBarFull; //full progress bar
	private int HeroDead;
	// BONUS TIME BUDDY
	private static bool heartSpawned;
	// Other State Dude !
	private bool hurtSoundCooldown = false;
	private bool gamestarton;
	// Shoot TIME Buddy
	public GameObject throwProjectile;
	private Vector2 pos = new Vector2(20,40);
    private Vector2 size = new Vector2(60,20);
    //LIFEBAR^ 
	
	//Level~Gold
	// Dude Protections !
	public int gosbar;
	
	public static int rein = 0;
	
	
	
	private int GoLVL = 0;
	
	private void Start() //Start when character is ready !
	{
			 photonView = GetComponent<PhotonView>();
		     DontDestroyOnLoad(this);


		// Code Sucks !
             DestructionEffect.renderer.sortingLayerName = "Foreground";

		base.Start();
        
		animator = GetComponent<Animator>();
		
		
		
		{
		Highscore.fontSize = Screen.height/15;
		
		
		LevelNBR.fontSize = Screen.height/15;

		MainInfo.fontSize = Screen.height/12; //30
		
	    pos = new Vector2(Screen.width/2 - Screen.width/3/2, Screen.height - Screen.height/6);
		//position of the bar
		  size = new Vector2(Screen.width/3,Screen.height/14);//the dimensions of the bar
		}
		
		
		
		
		
			/*****************LIFEBAR**************/ //Slider
		// Check if it's mine. It not ? I dont move the player !
		photonView = GetComponent<PhotonView>();
		 if (photonView.isMine)
		 {
			
		animator.SetInteger("P1AnimState",0);
		 }
		else
		{
		animator.SetInteger("P1AnimState",9);
 
		 SpriteRenderer S = GetComponent<SpriteRenderer>();
		 S.color = new Color (40,1,555,40);
		}
		
		
		
	}	
			
	 public void OnGUI() //for the life
    {
		// Only the owner's bar is drawn: the other copy's bar stays empty and would cover it.
		if (!photonView.isMine) return;
        //draw the background:
        GUI.BeginGroup(new Rect(pos.x, pos.y, size.x, size.y));
        	GUI.Box(new Rect(0,0,size.x,size.y), progressBarEmpty);
        	//draw the filled-in part:
			GUI.BeginGroup(new Rect(0, 0, size.x * barDisplay, size.y));
				GUI.Box(new Rect(0,0,size.x,size.y), progressBarFull);
			GUI.EndGroup();
		GUI.EndGroup();
    }
		
					
					
	public static void reinit() {
 	   rein = 1;
				Debug.Log("LEVEL LOADED IN MAIN SCREEN");
	       
		}
		
		
		
	
	
	public void Update()
	{
		// rein is a small state machine: 1 means a level was just loaded and the scene UI must be
		// rebound, 3 means running. rein is shared, so the first player object to update runs
		// SetUpLevel for every player object on this client; moving to 3 right after makes it once
		// per load.
		if (rein == 1) {
			foreach (GameObject p in GameObject.FindGameObjectsWithTag("skyrace")) p.GetComponent<Player1>().SetUpLevel();
			Debug.Log("ADB CHARGE");
			rein = 3;
		}
	
		if (rein == 3) {
			
			if (PhotonNetwork.isMasterClient) {
				
				// Only the host reacts to door1State == 1; PlayerDoor1 also checks countlevel so the
				// scene change is started once per level even if the RPC arrives again.
				if (door1State == 1) {
					photonView.RPC("PlayerDoor1", PhotonTargets.All, 0);
				}
			}
		
		
		
		 // Input and UI only run on the owning client. Other clients drive this character from
		 // remoteAnimState, which the owner sets through the PlayerAnimState RPC.
		 photonView = GetComponent<PhotonView>();
		 if (photonView.isMine)
		 {
			
			
			
			// Player count comes from objects tagged "skyrace". One player before the match starts
			// means waiting; one player after gamestarton was set means the partner left.
			GameObject[] players = GameObject.FindGameObjectsWithTag("skyrace");
    		if (players.Length == 1 && !gamestarton)
    		{
        	 MainInfo.text = "WAITING FOR OTHER PLAYER";

   		}
    
    
    		if (players.Length == 2 && !gamestarton)
    		{
        	MainInfo.text = string.Empty;
			gamestarton = true;

   		}
			
			
			
			// si le joueur deux quitte la partie, et que le joueur un.
			if (players.Length == 1 && gamestarton && HeroDead != 2)
    		{
			
			 MainInfo.text = "GAME OVER";
			
		StartCoroutine(ReturnHomeAfterGameOver());
		// HeroDead 2 means the death was handled. It blocks all movement and fire buttons below
		// and stops the hurt sound.
		HeroDead = 2;
		animator.SetInteger("P1AnimState",20);
		photonView.RPC("PlayerAnimState", PhotonTargets.All, 66);
   		}
			
			
			
			
			
			
			

    
    
			// HeroDead 1 is set by OnCollisionStay2D when the health bar fills. Moving it to 2 at
			// once keeps the death animation, RPC and home coroutine from starting again every
			// frame.
			if (HeroDead == 1) {
				
				animator.SetInteger("P1AnimState",20); // DEAD ANIM
				photonView.RPC("PlayerAnimState", PhotonTargets.All, 20);
				StartCoroutine(ReturnHomeAfterGameOver());
				HeroDead = 2;
			}
			
			
			
			
			// The buttons are only tested on the press frame. Each sets a flag that FixedUpdate
			// turns into velocity, and any release clears every direction together.
			if (Input.GetMouseButtonDown(0)) {
				if (Left.HitTest(Input.mousePosition, Camera.main) && HeroDead != 2 && gamestarton) {
			
					animator.SetInteger("P1AnimState",1);
					_transform.localScale = new Vector3(1,1,1);
					photonView.RPC("PlayerAnimState", PhotonTargets.All, 1);
				rigidbody2D.velocity = -(Vector2.right) * moveSpeed;
				moveLeft = true;
				// facing is the direction used for bullets: 1 fires right, 2 fires left. Up and
				// down set 3, and with 3 the bullet button spends nothing and fires nothing.
				facing = 2;
				
				}
				
			    if (Right.HitTest(Input.mousePosition, Camera.main) && HeroDead != 2 && gamestarton) {
			
			
					animator.SetInteger("P1AnimState",1);
					// The sprite is mirrored for right, so a scale of -1 on x means facing right,
					// not left.
					_transform.localScale = new Vector3(-1,1,1);
					// The owner sends 1 or 2 for left or right, but always plays animation state 1
					// itself. The remote copy plays state 5 for both and uses the number only to
					// pick the direction.
					photonView.RPC("PlayerAnimState", PhotonTargets.All, 2);
				rigidbody2D.velocity = Vector2.right  * moveSpeed;
				moveRight = true;
				facing = 1;
				
				}
			
			    if (Up.HitTest(Input.mousePosition, Camera.main) && HeroDead != 2 && gamestarton) {
					animator.SetInteger("P1AnimState",3);
					photonView.RPC("PlayerAnimState", PhotonTargets.All, 3);
					moveUp = true;
					facing = 3;
				
				}
			
			    if (Down.HitTest(Input.mousePosition, Camera.main) && HeroDead != 2 && gamestarton) {
			
					animator.SetInteger("P1AnimState",4);
					photonView.RPC("PlayerAnimState", PhotonTargets.All, 4);
					
				moveDown = true;
				facing = 3;
				
				}
				
				
				  if (BombButton.HitTest(Input.mousePosition, Camera.main) && HeroDead != 2 && gamestarton) {
					Debug.Log("Touching BOMB");
					bombon = true;
					
				
				}
				
				 if (BulletButton.HitTest(Input.mousePosition, Camera.main) && HeroDead != 2 && gamestarton) {
					Debug.Log("Touching BULLET");
					bulleton = true;
					
				
				}
				
				
				
				 // Close works even before the match starts or after death, since it skips the
				 // HeroDead and gamestarton checks.
				 if (this.Close.HitTest(Input.mousePosition, Camera.main)) {
					PhotonNetwork.Destroy(gameObject);
					PhotonNetwork.LeaveRoom();
					PhotonNetwork.Disconnect();
					Destroyall();
					Destroy(this);
					Application.LoadLevel("Home");
					
				
				}
				
				
				
				
				
				
				
			} // Fin du MouseDown !
			
			
			// Real Fucking Input !
			if (Input.GetMouseButtonUp(0))
			{
				// Releasing anywhere stops the player, even a release that started on the bomb or
				// bullet button.
				moveDown = moveUp = moveLeft = moveRight = false;
					rigidbody2D.velocity = Vector2.zero;
						animator.SetInteger("P1AnimState",0);
					photonView.RPC("PlayerAnimState", PhotonTargets.All,0);
			}
			
			
		 
		 } // FIN DU MINE !
		 else  // SALUT
		 {
			
		// Mobile Online Please !
		//Direction
		if (remoteAnimState == 1)
		{
		
		animator.SetInteger("P1AnimState",5);
		_transform.localScale = new Vector3(1,1,1);
		moveLeftSec = true;
		}
		
		if (remoteAnimState == 2)
		{
		
		animator.SetInteger("P1AnimState",5);
		_transform.localScale = new Vector3(-1,1,1);
		moveRightSec = true;
		}
		
		
		if (remoteAnimState == 3)
		{
		
		animator.SetInteger("P1AnimState",7);
		moveUpSec = true;
		}
		
		if (remoteAnimState == 4)
		{
		animator.SetInteger("P1AnimState",8);
		moveDownSec = true;
		}
		// Stop Dude !
		if (remoteAnimState == 0)
		{
		animator.SetInteger("P1AnimState",9);
		
		moveDownSec = moveUpSec = moveLeftSec = moveRightSec = false;
					rigidbody2D.velocity = Vector2.zero;
						
		}
			
		// Dead Dude !
		if (remoteAnimState == 20)
			{
			animator.SetInteger("P1AnimState",30);
					rigidbody2D.velocity = Vector2.zero;
			
			}
		
		// Nothing here resets remoteAnimState, so HeroDead 2 keeps this branch from starting
		// ReturnHomeAfterPartnerGameOver again every frame after 66.
		if (remoteAnimState == 66 && HeroDead != 2)
			{
		HeroDead = 2;
	    Debug.Log("THE GAME IS OVER");
		 MainInfo.text = "GAME OVER";
		StartCoroutine(ReturnHomeAfterPartnerGameOver());
			
			}	
   		}		
	}
	}
	
	
	[RPC]
    private void PlayerAnimState(int state)
    {
     remoteAnimState = state;
    }
	
	
	/// <summary>
	/// Teardown order: the networked object is destroyed while still in the room, then the room is
	/// left and the link closed. After that the scene UI is destroyed and rein is set back to 0
	/// before Home loads.
	/// </summary>
	IEnumerator ReturnHomeAfterGameOver()
	{
   	 yield return new WaitForSeconds(10);
			PhotonNetwork.Destroy(gameObject);
			PhotonNetwork.LeaveRoom();
			PhotonNetwork.Disconnect();
			Destroyall();
			Destroy(this);
			Application.LoadLevel("Home");
	}

	
	IEnumerator ReturnHomeAfterPartnerGameOver()
	{
   	 yield return new WaitForSeconds(5);
			PhotonNetwork.Destroy(gameObject);
			PhotonNetwork.LeaveRoom();
			PhotonNetwork.Disconnect();
			Destroyall();
			Destroy(this);
			Application.LoadLevel("Home");
	}
	
	
	
	
	
	
	
	
	/// <summary>
	/// SetUpLevel runs once after each level load, set off by reinit. It moves the player to the
	/// origin, rebinds every UI element by its scene object name, and resets the level state. Any UI
	/// object it looks for that is missing makes the lookup fail.
	/// </summary>
	private void SetUpLevel()
	{
	Debug.Log("EN COURS");
	
		// GET MAIN SCREEN
  
	Vector3 origin = transform.position;// get info pos
	origin.y = 0;
	origin.x = 0;
	transform.position = origin;
	
	LevelNBR = GameObject.Find("LEVELNUMBER").guiText;
	BombNumber = GameObject.Find("BombNumber").guiText;
	BulletNumber = GameObject.Find("BulletNumber").guiText;
	Highscore = GameObject.Find("ScoreLabel").guiText;
	Left = GameObject.Find("left").guiTexture;
	Right = GameObject.Find("right").guiTexture;
	Up = GameObject.Find("up").guiTexture;
	Down = GameObject.Find("down").guiTexture;
	BombButton = GameObject.Find("BombButton").guiTexture;
	BulletButton = GameObject.Find("BulletButton").guiTexture;
	this.Close = GameObject.Find("close").guiTexture;
	MainInfo = GameObject.Find("MAINCMD").guiText; //30
	
	photonView = GetComponent<PhotonView>();
		 if (photonView.isMine)
		 {
			 
			 // spawnPos is taken after the move to the origin, so Respawn always returns the
			 // player to (0,0) on the current z.
			 spawnPos = _transform.position;

		
		 
		 // Counter text scales with screen width. With a width of 1120 and counterFontDivisor 56 the
		 // font size is 20.
		 BombNumber.fontSize = Screen.width/counterFontDivisor;
		BombNumber.text = scorebomb.ToString("00");
		BulletNumber.fontSize = Screen.width/counterFontDivisor;
		BulletNumber.text = scorebullet.ToString("00");
		Highscore.text = "SCORE : "+score.ToString("000000");
		 }
		else
		{
			Highscore.text = "SCORE : "+score.ToString("000000");
		}
	
	animator = GetComponent<Animator>();
		
		
		
		{
		Highscore.fontSize = Screen.height/15;
		
		
		LevelNBR.fontSize = Screen.height/15;

		MainInfo.fontSize = Screen.height/12; //30
		
	    // The bar is a third of the screen wide and centred, with its top a sixth of the screen
	    // height above the bottom. For 1200x720 that is x 200, y 600, size 400x51.
	    pos = new Vector2(Screen.width/2 - Screen.width/3/2, Screen.height - Screen.height/6);
		//position of the bar
		  size = new Vector2(Screen.width/3,Screen.height/14);//the dimensions of the bar
		}
		
		
		
		  photonView = GetComponent<PhotonView>();
		 if (photonView.isMine)
		 {
			
		animator.SetInteger("P1AnimState",0);
		 }
		else
		{
		animator.SetInteger("P1AnimState",9);
 
		 SpriteRenderer S = GetComponent<SpriteRenderer>();
		 S.color = new Color (40,1,555,40);
		}
	
		
  		

		// Only the host's own player object spawns the first 2 enemies and 2 bonuses. Integer
		// Random.Range leaves out the top value, so x is -3..11 and y is -1..5.
		if (PhotonNetwork.isMasterClient && photonView.isMine)
        {
        Highscore.text = "SCORE : "+score.ToString("000000");
			for (int i = 0; i < 2; i++) {
				poosey.x = Random.Range(-3,12);
		poosey.y = Random.Range(-1,6);
				clone = PhotonNetwork.Instantiate(spawnObject.name, poosey, Quaternion.identity, 0);
				
			}
				for (int i = 0; i < 2; i++) {
				poosey.x = Random.Range(-3,12);
		poosey.y = Random.Range(-1,6);
				clone = PhotonNetwork.Instantiate(BonusObject.name, poosey, Quaternion.identity, 0);
				
			}
	
		}

		
		
		
		
		// door is static and shared by both player objects on a client. It must be cleared before
		// FixedUpdate runs with rein == 3, or no exit door spawns this level.
		door = false;
		doorok = false;
		countlevel = 1;
		
		barDisplay = 0;
		
		heartSpawned = false;
		MainInfo.text = "WAITING FOR OTHER PLAYER";
		gamestarton = false;
		HeroDead = 0;
		
		
		
		GoLVL = 0;
	
	
	

	
	}
	
	
	
	
	[RPC]
    private void Deploy(int o)
    {
	
			for (int i = 0; i < 2; i++) {
				poosey.x = Random.Range(-3,12);
		poosey.y = Random.Range(-1,6);
				clone = PhotonNetwork.Instantiate(spawnObject.name, poosey, Quaternion.identity, 0);
				
			}
				for (int i = 0; i < 2; i++) {
				poosey.x = Random.Range(-3,12);
		poosey.y = Random.Range(-1,6);
				clone = PhotonNetwork.Instantiate(BonusObject.name, poosey, Quaternion.identity, 0);
				
			}
	
		
    }
	
	
	
	

	
	
	
	void newLVL() {
	 Debug.Log("CALLED FROM ANOTHER SCRIPT");
	 
	     if (PhotonNetwork.isMasterClient)
        {
			poosey.x = Random.Range(-3,12);
		poosey.y = Random.Range(-1,6);
		
		}
	
	door = false;
	doorok = false;
	
	
	
	
	 }
	
	
		
	
	public void FixedUpdate()
	{
		// With no object tagged "Enemy", the host spawns the exit door once per level at a random
		// x of 0..10 and y 6. door stops it from happening again.
		if (rein == 3) { // Got seiz sout !
		
		
		
		 GameObject[] enemies = GameObject.FindGameObjectsWithTag("Enemy");
		    if (enemies.Length == 0 && !door)
		    {
			  	if (PhotonNetwork.isMasterClient)
       			 {
			 	door = true;
		
       		 	Debug.Log("ILS SONT TOUS MORT");
			
			 	 poosey.x = Random.Range(0,11);
				 poosey.y = 6;
					clone = PhotonNetwork.Instantiate(spawnDoor.name, poosey, Quaternion.identity, 0);
			//SORRY BAD FIXXX BUG DOOR D'ECHAPPE !!!!!!!!
					DoorEffect.renderer.sortingLayerName = "Foreground";
		 			PhotonNetwork.Instantiate(DoorEffect.name, poosey, Quaternion.identity, 0);
				}
			}
			
			
			// Spawn BonusHeart !
			if (enemies.Length == 1 && !heartSpawned)
		    {
			  	if (PhotonNetwork.isMasterClient)
       			 {
				heartSpawned = true;
					poosey.x = Random.Range(-3,12);
		poosey.y = Random.Range(-1,6);
				clone = PhotonNetwork.Instantiate(BonusHeart.name, poosey, Quaternion.identity, 0);
				}
			}
		
		 photonView = GetComponent<PhotonView>();
		 if (photonView.isMine)
		 {
		
			currentInputState = Character.inputState.None;
			
		
				
		
			// Velocity is reset every physics step, then set by the last direction flag checked.
			// If several flags are set, down wins over up, then right, then left.
			rigidbody2D.velocity = Vector2.zero;
			
			
	
			if (moveLeft) {
			rigidbody2D.velocity = -(Vector2.right) * moveSpeed;
				
			}
			if (moveRight) {
			rigidbody2D.velocity = Vector2.right  * moveSpeed;
			}
			if (moveUp) {
			rigidbody2D.velocity = Vector2.up  * moveSpeed;
				
			}
			if (moveDown) {
			rigidbody2D.velocity = -(Vector2.up) * moveSpeed;
			}
			
			
			if (bombon)
			{
				
				// The bomb flag is cleared whether or not a bomb was left, so a press with zero
				// bombs is dropped rather than waiting for one.
				if (scorebomb > 0) {
				scorebomb--;
				 BombNumber.text = scorebomb.ToString("00");
				 BombNumber.fontSize = Screen.width/counterFontDivisor;
				clonebomb = PhotonNetwork.Instantiate(BombObject.name, transform.position, Quaternion.identity, 0);
				
				
				bombon = false;
				}
			bombon = false;
				
			}
			
			
			
			if (bulleton)
			{
				Debug.Log("BUTTON BULL OK");
			
             if (scorebullet > 0) {
			 
			if (facing == 1) {				
				scorebullet--;
				BulletNumber.text = scorebullet.ToString("00");
				newProjectile = Instantiate(throwProjectile, new Vector2( transform.position.x+1, transform.position.y), Quaternion.identity) as GameObject;
				// Propulse Force OVERDOSE !
				newProjectile.transform.tag = "BulletT";
				// Bullets are local Instantiate, not networked. The owner fires here and sends 1
				// or 2 so each remote copy spawns its own bullet.
				newProjectile.rigidbody2D.AddForce(transform.right * 400);
		        photonView.RPC("BulletAnimState", PhotonTargets.All, 1);
			}
			if (facing == 2) {				
				scorebullet--;
				BulletNumber.text = scorebullet.ToString("00");
				newProjectile = Instantiate(throwProjectile, new Vector2( transform.position.x-1, transform.position.y), Quaternion.identity) as GameObject;
				newProjectile.transform.localScale = new Vector3(-1, 1, 1);
				// Propulse Force OVERDOSE !
				newProjectile.transform.tag = "BulletT";
				newProjectile.rigidbody2D.AddForce(-transform.right * 400);
		        photonView.RPC("BulletAnimState", PhotonTargets.All, 2);
			}
			
			
             bulleton = false;
				}
				bulleton = false;
			}
			prevLoc = transform.position;
			}
			
			// Have Other State Sir !
			else
			{
				
			rigidbody2D.velocity = Vector2.zero;
			if (moveLeftSec) {
			rigidbody2D.velocity = -(Vector2.right) * moveSpeed;
				
			}
			if (moveRightSec) {
			rigidbody2D.velocity = Vector2.right  * moveSpeed;
			}
			if (moveUpSec) {
			rigidbody2D.velocity = Vector2.up  * moveSpeed;
				
			}
			if (moveDownSec) {
			rigidbody2D.velocity = -(Vector2.up) * moveSpeed;
			}
			
			
			if (bulletstate == 1)
			{
					newProjectile = Instantiate(throwProjectile, new Vector2( transform.position.x+1, transform.position.y), Quaternion.identity) as GameObject;
				// Propulse Force OVERDOSE !
				newProjectile.transform.tag = "BulletT";
				newProjectile.rigidbody2D.AddForce(transform.right * 400);
		        // Sending 0 back to all clients sets bulletstate to 0 again, so the remote copy
		        // fires once per shot and not every step.
		        photonView.RPC("BulletAnimState", PhotonTargets.All, 0);
				
			}
			
			if (bulletstate == 2)
			{
					newProjectile = Instantiate(throwProjectile, new Vector2( transform.position.x-1, transform.position.y), Quaternion.identity) as GameObject;
				newProjectile.transform.localScale = new Vector3(-1, 1, 1);
				// Propulse Force OVERDOSE !
				
				newProjectile.transform.tag = "BulletT";
				newProjectile.rigidbody2D.AddForce(-transform.right * 400);
		        photonView.RPC("BulletAnimState", PhotonTargets.All, 0);			
			}
			
		 }
	}	
			
	}
	
	[RPC]
    private void BulletAnimState(int state)
    {
     bulletstate = state;
			
    }
		
	
    void OnCollisionEnter2D(Collision2D coll) {
    }
	
	
	
	
	
	
	[RPC]
    private void bbcreate(string dmg) {
        creationok = 1;
    }
	
	
	void Destroyall() {
	  Destroy(Left);
	  Destroy(Right);
	  Destroy(Up);
	  Destroy(Down);
	  Destroy(BombButton);
	  Destroy(BulletButton);
	  Destroy(BombNumber);
	  Destroy(BulletNumber);
	  Destroy(LevelNBR);
	  Destroy(Highscore);
	  Destroy(Close);
	  Destroy(MainInfo);
	  rein = 0;
	  
	}
	
	
	
	
	
	// Collision Check
	
	void OnTriggerEnter2D(Collider2D coll)
	{
		
		
		if (coll.gameObject.tag == "DoorEx") {
		    photonView = GetComponent<PhotonView>();
		if (GoLVL == 0)
		{	
		 	
		 PlayerPrefs.SetInt("Score", score);
		 ScorePlayer.score = score;
		 GoLVL = 1;
		 PhotonNetwork.LoadLevel(realevel);
		 Debug.Log("JE VEUX SORTIR");
		}
			}
		
		
		if (coll.gameObject.tag == "Heart") { // Special Bonus Multiplayer Mode
        	  photonView = GetComponent<PhotonView>();
			  	 if (PhotonNetwork.isMasterClient) {
					 
                DestructionEffect.renderer.sortingLayerName = "Foreground";
		PhotonNetwork.Instantiate(DestructionEffect.name, transform.position, transform.rotation, 0);
				 PhotonNetwork.Destroy(coll.gameObject);
		}
				 if (photonView.isMine)
		 {
			score = score + 10;
		 	Highscore.text = "SCORE : "+score.ToString("000000");
			 audio.PlayOneShot(Bombbonus);


							/*  CARE SCORE TIME*/
							barDisplay = 0;
				ScorePlayer.score = score;
        			PhotonPlayer localPlayer = PhotonNetwork.player;
        			Hashtable updatedProperties = new Hashtable();
        			// The score is also sent as the player property "Score" so other clients can
        			// read it.
        			updatedProperties.Add("Score", score);
       				localPlayer.SetCustomProperties(updatedProperties);
				}
				
				
			}


		

		// Other Gift
		else if (coll.gameObject.tag == "Star") {
        	  photonView = GetComponent<PhotonView>();
			  	 if (PhotonNetwork.isMasterClient) {
                DestructionEffect.renderer.sortingLayerName = "Foreground";
		PhotonNetwork.Instantiate(DestructionEffect.name, transform.position, transform.rotation, 0);
				 PhotonNetwork.Destroy(coll.gameObject);
		}
				 if (photonView.isMine)
		 {
			score = score + 100;
		 	Highscore.text = "SCORE : "+score.ToString("000000");
			 audio.PlayOneShot(Moneybonus, 1.0f);
			ScorePlayer.score = score;
        			PhotonPlayer localPlayer = PhotonNetwork.player;
        			Hashtable updatedProperties = new Hashtable();
        			updatedProperties.Add("Score", score);
       				localPlayer.SetCustomProperties(updatedProperties);
			}
				
		}
		
		
		else if (coll.gameObject.tag == "Bullet") {
        	  photonView = GetComponent<PhotonView>();
			  	 if (PhotonNetwork.isMasterClient) {
				 
				 
                DestructionEffect.renderer.sortingLayerName = "Foreground";
		PhotonNetwork.Instantiate(DestructionEffect.name, transform.position, transform.rotation, 0);
				 PhotonNetwork.Destroy(coll.gameObject);
				// While no exit door exists, each pickup the host removes is replaced: on a roll
				// of 5 out of 0..5 (1 in 6) a bullet pickup, otherwise an enemy. This keeps the
				// enemy count from reaching zero by itself.
				if (door == false) {
					var roll = Random.Range(0,6);

					if(roll == 5)
			{
				 poosey.x = Random.Range(-3,12);
		         poosey.y = Random.Range(-1,6);
				clone = PhotonNetwork.Instantiate(BulletObject.name, poosey, Quaternion.identity, 0);
			}
			
			else
			{
				 poosey.x = Random.Range(-3,12);
		         poosey.y = Random.Range(-1,6);
				clone = PhotonNetwork.Instantiate(spawnObject.name, poosey, Quaternion.identity, 0);
			}
			} // Monstres Infinis BaBy
		}
				
				 if (photonView.isMine)
		 {
			scorebullet++;
				 BulletNumber.fontSize = Screen.width/counterFontDivisor;
		BulletNumber.text = scorebullet.ToString("00");
			score = score + 100;
		 	Highscore.text = "SCORE : "+score.ToString("000000");
			 audio.PlayOneShot(Moneybonus, 1.0f);
			ScorePlayer.score = score;
        			PhotonPlayer localPlayer = PhotonNetwork.player;
        			Hashtable updatedProperties = new Hashtable();
        			updatedProperties.Add("Score", score);
       				localPlayer.SetCustomProperties(updatedProperties);
			}
				
		}

		else if (coll.gameObject.tag == "Bomb") {
        	  photonView = GetComponent<PhotonView>();
			  	 if (PhotonNetwork.isMasterClient) {
				 
				 
                DestructionEffect.renderer.sortingLayerName = "Foreground";
		PhotonNetwork.Instantiate(DestructionEffect.name, transform.position, transform.rotation, 0);
				 PhotonNetwork.Destroy(coll.gameObject);
				// Ok Mob Infinis RUU !
				
				if (door == false) {
					var roll = Random.Range(0,6);

					if(roll == 5)
			{
				 poosey.x = Random.Range(-3,12);
		         poosey.y = Random.Range(-1,6);
				clone = PhotonNetwork.Instantiate(BulletObject.name, poosey, Quaternion.identity, 0);
			}
			
			else
			{
				 poosey.x = Random.Range(-3,12);
		         poosey.y = Random.Range(-1,6);
				clone = PhotonNetwork.Instantiate(spawnObject.name, poosey, Quaternion.identity, 0);
			}
			} // Monstres Infinis BaBy
				Debug.Log("MAIN OBJET REPLIQUE"+coll.gameObject.name);
		}
				
				
				
			photonView = GetComponent<PhotonView>();
				 if (photonView.isMine)
		 {
			scorebomb++;
				 BombNumber.fontSize = Screen.width/counterFontDivisor;
			BombNumber.text = scorebomb.ToString("00");
			score = score + 10;
		 	Highscore.text = "SCORE : "+score.ToString("000000");
			 audio.PlayOneShot(Bombbonus);
			ScorePlayer.score = score;
        			PhotonPlayer localPlayer = PhotonNetwork.player;
        			Hashtable updatedProperties = new Hashtable();
        			updatedProperties.Add("Score", score);
       				localPlayer.SetCustomProperties(updatedProperties);
				}
	}
			
			
	}
	
	
	[RPC]
    private void PlayerDoor1(int location)
    {
		
     // countlevel goes from 1 to 2 so the host loads the next scene once; SetUpLevel sets it back to 1.
     if (PhotonNetwork.isMasterClient && countlevel == 1)
        {
		countlevel = 2;
			door1State = 666;
StartCoroutine( MoveToGameScene());
		}
		
			
	
    
	}
	
	[RPC]
    private void PlayerDoor2(int location)
    {
     door2State = location;
	}
			
	
	IEnumerator MoveToGameScene()
        {
            // When in a room PhotonNetwork.automaticallySyncScene causes the Master to
            // Load a level and each other client to also load the same level when it's Loaded by the Master
            // .. so that everyone is in the same Room on the same game Scene.

		    // Just Be Sure !
            while (PhotonNetwork.room == null)
                yield return 0;

            Debug.LogWarning("Normally we would load the game scene right now.");
			
			// For "Credits" the player leaves the room before LoadLevel is called.
			if (realevel == "Credits")
		{
			PhotonNetwork.Destroy(gameObject);
			PhotonNetwork.LeaveRoom();
			PhotonNetwork.Disconnect();
			Destroyall();
			Destroy(this);
		}
			
			
            PhotonNetwork.LoadLevel(realevel);
        }
	

		
	
	
	 void OnCollisionStay2D(Collision2D coll) { // La vie ? Buddy help needed !
	 
		
		photonView = GetComponent<PhotonView>(); // Just to Be Sure Boss !
		 if (photonView.isMine)
		 {
		 if (coll.gameObject.tag == "Enemy") { // BONJOUR MR LE CURRY
			 
			 
			 
			 // The health bar fills by 0.01 per physics contact with an enemy, so about 100
			 // contact frames cause death once it goes past 1.
			 barDisplay += 0.01f;
			 
			 
			 if (hurtSoundCooldown == false) {
				
			  	StartCoroutine(PlayHurtSound());
			 
		}
			 
			 if (barDisplay > 1 && HeroDead == 0) {
				 Debug.Log("JE SUIS MORT");
				 
				MainInfo.text = "GAME OVER";
				HeroDead = 1;
			}

			  
		  }
		  }
		  
 }
 
 IEnumerator PlayHurtSound()
    {
		if (HeroDead != 2)				{
		audio.PlayOneShot(HurtSound, 1.0f);
		}
		// hurtSoundCooldown limits the hurt sound to one play per second while contact goes on.
		hurtSoundCooldown = true;
    yield return new WaitForSeconds(1);
		hurtSoundCooldown = false;
	}
	
	
	public void Respawn()
	{
		// Respawn only moves a living character and clears hasBall.
		if (alive)
		{
			_transform.position = spawnPos;
			hasBall = false;
		}
	}
	
	
}
