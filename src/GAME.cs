/*
 * Runs one level. Awake makes this PUBLIC.game under a shared ROOT object. Start removes extra
 * cameras, optionally builds bouncing screen walls, creates the shared result page and freezes all
 * children. A "START" message calls Go, which unfreezes everything, starts the timer and builds
 * the interface. Update ends the game after timeCopper seconds and glides the main camera toward
 * moveCameraTo. gameOver turns the elapsed time into 0 to 3 stars, records them and aims the
 * camera at the result page.
 */
using UnityEngine;

public class GAME : ObjBase
{
	public int level = 0;
	
	private bool ready = false;
	
	public int timeGold = 1;
	public int timeSilver = 5;
	public int timeCopper = 10;
	
	public bool borderPhysic = false;
	
	public bool hideInterfaceGame;
	
	private bool gameOn = false;
	
	private float startTime;
	
	private float pauseTime = -1;
	
	private InterfaceGame interfaceGame;
	
	/// <summary>
	/// Static, so the first main camera found is kept across levels.
	/// </summary>
	private static Camera mainCam = null;
	
	private Vector3 moveCameraTo = Vector3.zero;
	private const float moveSpeed = 500;
	
	private void Awake()
	{
		PUBLIC.gameOn = true;
		
		// Only one GAME stays alive; a new one deletes the previous one and its interface.
		if(PUBLIC.game != null)
			PUBLIC.game.Delete();
		
		PUBLIC.game = this;
		
		if(PUBLIC.ROOT == null){
			PUBLIC.ROOT = new GameObject("ROOT");
			PUBLIC.ROOT.AddComponent<ROOT>();
		}
		
		
		transform.parent = PUBLIC.ROOT.transform;
		
		
		ResourceManager.Refresh();
	}
	
	void Start ()
	{
		print(name + " level " + level + " started");
		
		removeCamera();
		
		if(borderPhysic)
			initBorderPhysic();
			
		initResultPage();
		
		
		
		Vector3 prevPos = Camera.main.transform.position;
		
		moveCameraTo = new Vector3(0, 0, prevPos.z);
		
		freezeAll();
	}
	
	private void removeCamera(){
		if(mainCam == null)
			mainCam = Camera.main;
		
		Debug.LogWarning("MainCam:" + mainCam.name + ", id=" + mainCam.GetInstanceID());
		
		
		if(Camera.allCameras.Length > 1)
			delCamera(level);
	}
	
	private void delCamera(int pgNum)
	{	
		GameObject[] cameras = GameObject.FindGameObjectsWithTag("MainCamera");
		
		if(cameras != null)
		for(int i = 0; i < cameras.Length; i++)
		{
			GameObject obj = cameras[i];
			
			Debug.LogWarning("Camera " + obj.name + " id=" + obj.GetInstanceID() +  " was found");
			
			// Every MainCamera-tagged object whose camera is not the saved mainCam is destroyed.
			if(obj.camera.GetInstanceID() != mainCam.GetInstanceID()){
				Debug.LogWarning("Camera " + obj.name + " id=" + obj.GetInstanceID() + " will be deleted...");
				Destroy(obj);
			}
		}
	}
	
	public void Go()
	{
		unfreezeAll();
		
		startTime = Time.time;
		
		gameOn = true;
		
		initInterface();

		// The banner is shown for levels above 1, except 999.
		if(level > 1 && level != 999)
			BANNER.create();
	}
	

	private void initResultPage()
	{
		if(PUBLIC.pageResult == null)
		{
			GameObject pr = new GameObject("RESULT-PAGE");
			pr.AddComponent<PageResult>();
			
			PUBLIC.pageResult = pr.GetComponent<PageResult>();
			
			PUBLIC.pageResult.transform.parent = PUBLIC.ROOT.transform;
			
			// The result page sits 768 units above the origin, and gameOver moves the camera
			// there.
			pr.transform.position = new Vector3(0, 768, -10);
		}
	}
	
	
	private void initInterface()
	{
		GameObject interf = new GameObject("INTERFACE-GAME");
		interf.AddComponent<InterfaceGame>();
		
		interfaceGame = interf.GetComponent<InterfaceGame>();
		interfaceGame.setMaxTime(timeCopper);
		interfaceGame.setVisible(!hideInterfaceGame);
		
		interf.transform.parent = transform;
		interf.transform.position = new Vector3(0, TouchObject.screenToWorldY(Screen.height / 2) - interfaceGame.getSize().y / 2, 0);
	}
	
	
	
	private void initBorderPhysic()
	{
		int scX = Screen.width / 2;
		int scY = Screen.height / 2;
		
		int wid = 50;
		
		// Four invisible 50-unit walls sit just outside the screen edges, using pixels as world
		// units. On a 960 by 640 screen the bottom wall is 960 wide and centred at y -345.
		borderPhysicElement(new Vector2(scX * 2, wid), new Vector2(0, -scY - wid / 2));
		borderPhysicElement(new Vector2(scX * 2, wid), new Vector2(0, scY + wid / 2));
		
		borderPhysicElement(new Vector2(wid, scY * 2), new Vector2(-scX - wid / 2, 0));
		borderPhysicElement(new Vector2(wid, scY * 2), new Vector2(scX + wid / 2, 0));
	}
	
	private void borderPhysicElement(Vector2 size, Vector2 place)
	{
		GameObject obj = GameObject.CreatePrimitive(PrimitiveType.Cube);
		obj.transform.parent = transform;
		obj.transform.localScale = new Vector3(size.x, size.y, 100);
		obj.transform.localPosition = new Vector3(place.x, place.y, 50);
		
		obj.collider.material = new PhysicMaterial();
		
		obj.collider.material.staticFriction = 0.0f;
		obj.collider.material.dynamicFriction = 0.0f;
		obj.collider.material.bounciness = 1.5f;
		
		
		obj.renderer.enabled = false;
	}
	
	
	
	private void Update()
	{
		if(gameOn && (Time.time - startTime >= timeCopper))
			gameOver();
		
		
		Camera cam = Camera.main;
		Vector3 camPos = cam.transform.position;
		
		Vector3 vec = moveCameraTo - camPos;
		
		if(vec.magnitude > 0){
			
			// The camera snaps to the target when within 10 units; otherwise it moves 500 units
			// per second, so 768 units take about 1.5 s.
			if(vec.magnitude < 10.0f){
				cam.transform.position = moveCameraTo;
			}else{
				Camera.main.transform.position = camPos + vec.normalized * moveSpeed * Time.deltaTime;
			}
			
		}else{
			// The ready latch sends "GAME-READY" only once, the first time the camera settles at
			// the origin target set in Start.
			if(!ready){
				ready = true;
				
				SendMessage("GAME-READY");
			}
		}
	}
	
	protected override void CatchMessage(string message)
	{
		print(name + " catched message: " + message);
		
		if(message == "START")
			Go();
		
		if(message == "GAME-OVER")
			gameOver();
		
		if(message == "BREAK-GAME"){
			
			// startTime is pushed back so the elapsed time exceeds timeCopper by 0.01, which
			// always yields "Fail" and zero stars.
			if(gameOn)
				startTime = Time.time - timeCopper - 0.01f;
			
			gameOver();
		}
	}
	
	private void gameOver()
	{
		string str = "Fail";
		
		float currTime = Time.time - startTime;
		
		int stars = 0;
		
		// The thresholds are checked from loosest to tightest, so the last match wins. With gold
		// 1, silver 5 and copper 10, a 4-second finish gives "Good" and 2 stars.
		if(currTime <= timeCopper){
			str = "Ok";
			stars = 1;
		}
		
		if(currTime <= timeSilver){
			str = "Good";
			stars = 2;
		}
		
		if(currTime <= timeGold){
			str = "Best";
			stars = 3;
		}
		
		
		RESULTS.Add(level, stars);
				
		
		
		freezeAll();
		// The time is passed in tenths of a second: 4.27 s becomes 42.
		PUBLIC.pageResult.setResult(str, (int) (currTime * 10));
		
		Vector3 pos = PUBLIC.pageResult.transform.position;
		
		moveCameraTo = new Vector3(pos.x, pos.y, Camera.main.transform.position.z);
		
		
		print(str);
		
		gameOn = false;
		PUBLIC.gameOn = false;
		
		if(BANNER.isOn())
			BANNER.close();
	}
	
	
	private void OnApplicationPause(bool pause)
	{
		// pauseTime of -1 means not paused. On resume, startTime shifts by the pause length so
		// paused time is not counted against the limit.
		if(pause && pauseTime < 0){
			
			pauseTime = Time.time;
		}
		
		if(!pause && pauseTime > 0){
			startTime += Time.time - pauseTime;
			pauseTime = -1;
		}
	}
	
	
	private void freezeAll()
	{
		// The broadcast reaches the freeze method of every child component that has one, and every
		// child rigidbody is put to sleep.
		BroadcastMessage("freeze");
		
		Rigidbody[] bodies = GetComponentsInChildren<Rigidbody>();
		
		foreach(Rigidbody b in bodies){
			if(b != null)
				b.Sleep();
		}
	}
	
	private void unfreezeAll()
	{
		BroadcastMessage("unfreeze");
		
		Rigidbody[] bodies = GetComponentsInChildren<Rigidbody>();
		
		foreach(Rigidbody b in bodies){
			if(b != null)
				b.WakeUp();
		}
	}
	
	
	
	public void Delete()
	{
		if(interfaceGame)
			PUBLIC.Delete(interfaceGame.gameObject);
		
		PUBLIC.Delete(gameObject);
	}
}
