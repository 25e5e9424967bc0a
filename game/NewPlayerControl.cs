/*
 * Builds and animates the player's 3D hockey character from a compact character code, for
 * single-player scenes and networked duels. Appearance choices are stored in PlayerPrefs as
 * indexes into the static name arrays. CharacterCode joins them with '|'. UpdateModelWithCode
 * instantiates the body prefab and attaches hat and stick to named bones, then
 * UpdateTextureWithCode loads textures from the same code. LoadNetModels runs that build twice to
 * keep a player and an opponent model, SwitchNetModels swaps which one sits at the origin and
 * holds the puck, and the animation methods act on whichever object model refers to.
 */
using UnityEngine;
using System.Collections;

public class NewPlayerControl : MonoBehaviour {
	public GameObject model;
	public GameObject hat;
	public GameObject stick;
	/// <summary>
	/// Bone the puck attaches to; reassigned whenever a model is built or the net models are
	/// switched.
	/// </summary>
	public Transform puck_node;

	/// <summary>
	/// Set in Start so that the first Update applies the left-handed mirroring once.
	/// </summary>
	private bool firstRun = false;
	/// <summary>
	/// Set only by LoadNetModels; while it is null, Celly treats the scene as single-player.
	/// </summary>
	private GameObject netPlayerModel;
	private Transform playerPuckNode;
	private GameObject netOpponentModel;
	private Transform opponentPuckNode;
	/// <summary>
	/// Uniform local scale given to every freshly built body model.
	/// </summary>
	private float scale = 0.85f; //3D model scale
	/// <summary>
	/// Saved PlayerPrefs values and code fields are indexes into these arrays, so reordering an
	/// array changes saved characters, and an out-of-range index throws when a code is turned into
	/// paths.
	/// </summary>
	public static string[] player_sex = {"female","male"};
	public static string[] player_shirt_type = {"tshirt","hoodie"};
	public static string[] player_hoodie_style = {"gongshow"};
	public static string[] player_tshirt_style = {"bloodsweatandbeers","dangler","hockeyadvisory"};
	public static string[] player_pants_style = {"jeans","joggers"};
	public static string[] player_hair = {"dark","light","red"};
	public static string[] player_scalphair = {"dark","light","red"};
	public static string[] player_skin = {"1","2","3","4","5","6"};
	public static string[] player_hat = {"benchwarmer","cap_goalie","cap_hfip","cowboy"};
	public static string[] player_stick = {"composite","goalie","wood"};

	/// <summary>
	/// Static, so it is shared by all instances; when true, the mirroring in Update is skipped.
	/// </summary>
	public static bool connected = false;

	// Use this for initialization
	void Start () {
		//Init values
		if(!PlayerPrefs.HasKey("player_sex"))
			PlayerPrefs.SetInt("player_sex",1); //Default to Male
		// Defaults are written only for missing keys, so existing choices survive. Each value
		// indexes the array of the same name; for example, hat 2 is cap_hfip and stick 2 is wood.
		if(!PlayerPrefs.HasKey("player_shirt_type"))
			PlayerPrefs.SetInt("player_shirt_type",0); //T-Shirt
		if(!PlayerPrefs.HasKey("player_shirt_style"))
			PlayerPrefs.SetInt("player_shirt_style",0); //BSAB T-SHirt
		if(!PlayerPrefs.HasKey("player_pants_style"))
			PlayerPrefs.SetInt("player_pants_style",0); //Jeans shorts
		if(!PlayerPrefs.HasKey("player_hair"))
			PlayerPrefs.SetInt("player_hair",0); //Dark hair
		if(!PlayerPrefs.HasKey("player_scalphair"))
			PlayerPrefs.SetInt("player_scalphair",0); //Dark hair
		if(!PlayerPrefs.HasKey("player_skin"))
			PlayerPrefs.SetInt("player_skin",0); // Skin tone
		if(!PlayerPrefs.HasKey("player_hat"))
			PlayerPrefs.SetInt("player_hat",2); // cap_hfip
		if(!PlayerPrefs.HasKey("player_stick"))
			PlayerPrefs.SetInt("player_stick",2); //Wood stick

		firstRun = true;
	}
	
	public void Celly(){
		StartCoroutine(PlayCelly());
	}
	/// <summary>
	/// Without net models, the single model plays the celebration; in a duel, both models play it
	/// together. After 5 seconds, each cross-fades back to idle.
	/// </summary>
	IEnumerator PlayCelly(){
		if(netPlayerModel == null){
			model.animation.Play("celly");		
			yield return new WaitForSeconds(5.0f);
			model.animation.CrossFade("idle");
		}
		else{
			netPlayerModel.animation.Play("celly");
			netOpponentModel.animation.Play("celly");
			
			yield return new WaitForSeconds(5.0f);
			netPlayerModel.animation.CrossFade("idle");
			netOpponentModel.animation.CrossFade("idle");
		}
	}
	public void ClosetIdle(){
		model.animation.Play ("closet_idle");
	}
	public void Shoot(){
		// Starts the clip 0.33 seconds in at normal speed; ReverseShoot later plays it backwards.
		model.animation["shoot"].time=.33f; //find the right shoot time
		model.animation["shoot"].speed=1.0f;
		model.animation.Play("shoot");
		Debug.Log(Time.time);
		StartCoroutine(ReverseShoot());
	}
	/// <summary>
	/// After one second, the shoot clip is rewound to its end and played at speed -1, and a
	/// cross-fade to idle starts at once.
	/// </summary>
	IEnumerator ReverseShoot(){
		yield return new WaitForSeconds(1.0f);
		Debug.Log (Time.time);
		model.animation["shoot"].time=model.animation["shoot"].length;
		model.animation["shoot"].speed=-1.0f;
		model.animation.Play("shoot");
		model.animation.CrossFade("idle");
	}
	public void DangleRight(){
		// Stop clears any running clip, such as a reversed shoot, before the handling clip starts.
		model.animation.Stop();
		model.animation.Play("handle_backward");
	}
	public void DangleLeft(){
		model.animation.Stop();
		model.animation.Play("handle_forward");
	}
	public void Update(){
		//Move models around once they have been instantiated
		if(firstRun){
			firstRun = false;
			// Mirrors the character for a left-handed player (LeftModel 1) except in the Store
			// scene or when connected. It shifts the character 2.25 units on x, turns it 50
			// degrees, negates all three scale axes, then rotates 180 degrees twice so it faces
			// the right way.
			if(!connected)
				if(PlayerPrefs.GetInt("LeftModel") == 1 && Application.loadedLevelName != "Store"){
					transform.position = new Vector3(transform.position.x+2.25f,transform.position.y,transform.position.z);
					transform.Rotate(Vector3.up,50.0f); 
					transform.localScale = new Vector3(-transform.localScale.x,-transform.localScale.y,-transform.localScale.z);
					transform.Rotate(Vector3.left,180.0f); 
					transform.Rotate(Vector3.up,180.0f); //swaps handedness, drawing models off of different angle due to mirroring
				}
		}
		
	}
	//This function returns the code string for the character models
	//traded out by all the network functions so opponent can see your models without having to resync PlayerPrefs
	public static string CharacterCode(){
		// Ten fields in fixed order: sex, shirt type, skin, shirt style, pants, scalp hair, hair,
		// hat, stick, hand. The defaults give 1|0|0|0|0|0|0|2|2|0. The Store scene always reports
		// hand 0. Readers split on '|' and index by position, so this order must match both
		// parsers.
		string code = PlayerPrefs.GetInt("player_sex")+"|"+ //0
			PlayerPrefs.GetInt("player_shirt_type")+"|"+ //1
			PlayerPrefs.GetInt("player_skin")+"|"+ //2
			PlayerPrefs.GetInt("player_shirt_style")+"|"+ //3
			PlayerPrefs.GetInt("player_pants_style")+"|"+ //4
			PlayerPrefs.GetInt("player_scalphair")+"|"+ //5
			PlayerPrefs.GetInt("player_hair")+"|"+ //6
			PlayerPrefs.GetInt("player_hat")+"|"+ //7
			PlayerPrefs.GetInt("player_stick")+"|"+ //8
			(Application.loadedLevelName == "Store" ? 0 : PlayerPrefs.GetInt("LeftModel")); //9
		Debug.Log (code);
		return code;
	}
	/// <summary>
	/// Rebuilds the model from the current PlayerPrefs and logs how long the build took.
	/// </summary>
	public IEnumerator UpdateModelWithPlayerPrefs(){
		Debug.Log ("Updating model");
		float aTime = Time.time;
		yield return StartCoroutine(UpdateModelWithCode(CharacterCode()));
		Debug.Log("Model time: "+(Time.time-aTime)+" seconds");
	}
	
	//This function generates the 3dmodel for the character using the code provided
	//There are 10 indexes seperated by | that can be translated assuming the correct order.
	//Currently it uses the below order.
	public IEnumerator UpdateModelWithCode(string code){
		// The old body is destroyed before its replacement is created; its hat and stick were
		// parented under its bones and go with it.
		Debug.Log ("CHARACTER CODE"+code);
		//Remove any existing models
		Destroy(model);
		//Parse CHarcater code to get model and hat
		string[] values = code.Split('|');
		int player_sex_value = int.Parse (values[0]);
		int player_shirt_type_value = int.Parse (values[1]);
		int player_hat_value = int.Parse (values[7]);
		int player_stick_value = int.Parse (values[8]);

		//Grab correct prefab and hat and instantiate, parent to the flipper game element
		string sexModel="player_"+player_sex[player_sex_value];
		string shirtModel=sexModel+"_"+player_shirt_type[player_shirt_type_value];
		string hatModel = "hat_"+player_hat[player_hat_value];
		string stickModel = "stick_"+player_stick[player_stick_value];
		model = (GameObject)Instantiate(Resources.Load("3D Models/Characters/"+sexModel+"/"+shirtModel));
		model.transform.parent = transform;
		model.transform.localPosition = new Vector3(0f,0f,0f);
		model.transform.rotation = transform.rotation;
		// Set on each new instance: the handling clips run 2.5 times faster, the celebration runs
		// at 0.8, and the closet idle loops.
		model.animation["handle_forward"].speed=2.5f;
		model.animation["handle_backward"].speed=2.5f;
		model.animation["celly"].speed=0.8f;
		model.animation["closet_idle"].wrapMode = WrapMode.Loop;
		//Grab a node and parent a hat instance to it
		Transform[] bones = model.transform.GetComponentsInChildren<Transform>();
		// All three attachment bones are found by exact name in the same bone list; note that
		// NODE_stick differs in case from NODE_HAT and NODE_PUCK.
		Transform hat_node = null;
		foreach(Transform t in bones){
			if(t.name=="NODE_HAT"){
				hat_node=t;
				break;
			}
		}
		hat = (GameObject)Instantiate(Resources.Load("3D Models/Characters/equipment/"+hatModel));
		hat.transform.parent = hat_node;
		hat.transform.localPosition = new Vector3(0f,0f,0f);
		hat.transform.rotation = model.transform.rotation;
			
		Transform stick_node = null;
		foreach(Transform t in bones){
			if(t.name=="NODE_stick"){
				stick_node=t;
				break;
			}
		}
		stick = (GameObject)Instantiate(Resources.Load("3D Models/Characters/equipment/"+stickModel));
		stick.transform.parent = stick_node;
		stick.transform.rotation = stick_node.rotation;
		stick.transform.localPosition = new Vector3(0.0f,0.0f,0.0f);
			
		puck_node = null;
		foreach(Transform t in bones){
			if(t.name=="NODE_PUCK"){
				puck_node=t;
				break;
			}
		}

		// Scale is set after the attachments, so the hat, stick and puck node scale with the body.
		model.transform.localScale = new Vector3(scale,scale,scale);
		//Time for texture loading
		float aTime = Time.time;
		// Textures are applied only after the body, hat and stick exist, because
		// UpdateTextureWithCode writes to their renderers.
		yield return StartCoroutine(UpdateTextureWithCode(code));
		Debug.Log("Texture time: "+(Time.time-aTime)+" seconds");
	}
	//Updates the 3d model texture to match the appropriate character code
	IEnumerator UpdateTextureWithCode(string code){
		//Split values out
		string[] values = code.Split('|');
		int player_sex_value = int.Parse (values[0]);
		int player_shirt_type_value = int.Parse (values[1]);
		int player_skin_value = int.Parse (values[2]);
		int player_shirt_style_value = int.Parse (values[3]);
		int player_pants_style_value = int.Parse (values[4]);
		int player_scalp_hair_value = int.Parse (values[5]);
		int player_hair_value = int.Parse (values[6]);
		int player_hat_value = int.Parse (values[7]);
		int player_stick_value = int.Parse (values[8]);
		int player_hand_value = int.Parse (values[9]);
		//Fill out paths
		string sexModel="player_"+player_sex[player_sex_value];
		string shirtModel=sexModel+"_"+player_shirt_type[player_shirt_type_value];
		string baseDir = "3D Models/Characters/"+sexModel+"/"+sexModel+"_";
		// Field 9 picks lefty or righty variants for the shirt, pants, hat and stick textures;
		// skin and hair have no hand variant.
		string hand = player_hand_value==1 ? "lefty":"righty";
		// Shirt style indexes the t-shirt styles or, for hoodies, the one-entry hoodie list, so a
		// hoodie needs style 0.
		string[] player_shirt_style = player_shirt_type[player_shirt_type_value]=="tshirt" ? player_tshirt_style : player_hoodie_style;
		// Body layers by slot: 0 skin, 1 pants, 2 shirt, 3 scalp hair. The array and size 512 go
		// to TextureCombineUtility.Flatten, whose result becomes the body material's texture.
		Texture2D[] textgroup = new Texture2D[4];
		Debug.Log(baseDir+player_shirt_type[player_shirt_type_value]+"_"+player_shirt_style[player_shirt_style_value]+"_"+hand);
		Debug.Log(baseDir+"pants_"+player_pants_style[player_pants_style_value]+"_"+hand);
		Debug.Log(baseDir+"skin_"+player_skin[player_skin_value]);
		Debug.Log(baseDir+"hair_"+player_hair[player_scalp_hair_value]);
		Debug.Log(baseDir+"scalphair_"+player_scalphair[player_scalp_hair_value]);
		// For sex 1, t-shirt, style 0 and hand 0 this loads
		// .../player_male/player_male_tshirt_bloodsweatandbeers_righty.
		textgroup[2] = (Texture2D)Resources.Load(baseDir+player_shirt_type[player_shirt_type_value]+"_"+player_shirt_style[player_shirt_style_value]+"_"+hand);
		textgroup[1] = (Texture2D)Resources.Load(baseDir+"pants_"+player_pants_style[player_pants_style_value]+"_"+hand);
		textgroup[0] = (Texture2D)Resources.Load(baseDir+"skin_"+player_skin[player_skin_value]);
		textgroup[3] = (Texture2D)Resources.Load(baseDir+"scalphair_"+player_scalphair[player_scalp_hair_value]);
		//Assign texture paths down to the model and set the texture.		
		SkinnedMeshRenderer modelRenderer = model.transform.Find(shirtModel).GetComponent<SkinnedMeshRenderer>();
		// The body mesh child is named like the prefab, for example player_male_tshirt. Material 0
		// takes the layered body texture and material 1 the hair.
		modelRenderer.materials[0].mainTexture = (Texture)TextureCombineUtility.Flatten(this,textgroup,512);
		modelRenderer.materials[1].mainTexture = (Texture2D)Resources.Load(baseDir+"hair_"+player_hair[player_hair_value]);
		MeshRenderer hatRenderer = hat.GetComponentInChildren<MeshRenderer>();
		hatRenderer.material.mainTexture=(Texture2D)Resources.Load("3D Models/Characters/equipment/hat_"+player_hat[player_hat_value]+"_"+hand);
		// The Mobile/Diffuse shader is set on the hat material after its texture is assigned.
		hatRenderer.material.shader = Shader.Find("Mobile/Diffuse");
		MeshRenderer stickRenderer = stick.GetComponentInChildren<MeshRenderer>();
		stickRenderer.material.mainTexture=(Texture2D)Resources.Load("3D Models/Characters/equipment/stick_"+player_stick[player_stick_value]+"_"+hand);
		// Frees loaded assets that are no longer referenced, such as the previous model's
		// textures.
		Resources.UnloadUnusedAssets();
		yield return null;
	}
	
	/// <summary>
	/// Builds two models for a duel, with the hand field cleared in both codes so neither is
	/// mirrored. The non-host builds its own look first; the host builds the opponent's look first.
	/// Each build is cloned into a net model and the built original is destroyed, so model is
	/// reassigned at the end.
	/// </summary>
	public IEnumerator LoadNetModels(bool host,string oppCode){
		//Porting over into simply generating the desired models and saving their transforms
		string playerCode = CharacterCode();
		//Reset handedness for use in duel
		char[] tmp = playerCode.ToCharArray();
		// Index 18 is the tenth field only when every field is one digit: ten digits at even
		// positions 0 to 18, with separators between them.
		tmp[18]='0';
 		playerCode = new string(tmp);
		char[] tmp2 = oppCode.ToCharArray();
		tmp2[18]='0';
		oppCode = new string(tmp2);
		if(!host){
			yield return StartCoroutine(UpdateModelWithCode(playerCode));
			Resources.UnloadUnusedAssets();
		}else{
			yield return StartCoroutine(UpdateModelWithCode(oppCode));
			Resources.UnloadUnusedAssets();
		}
		//cloning a model, destroy the original
		netPlayerModel = (GameObject)Instantiate(model);
		Destroy(model);
		netPlayerModel.transform.parent = transform;
		netPlayerModel.transform.localPosition = new Vector3(0f,0f,0f);
		netPlayerModel.transform.rotation = transform.rotation;
		Transform[] bones = netPlayerModel.transform.GetComponentsInChildren<Transform>();
		foreach(Transform t in bones){
			if(t.name=="NODE_PUCK"){
				playerPuckNode=t;
				break;
			}
		}
		
		
		//Repeat for opponent
		if(!host){
			yield return StartCoroutine(UpdateModelWithCode(oppCode));
		}
		else{
			yield return StartCoroutine(UpdateModelWithCode(playerCode));
		}
		
		netOpponentModel = (GameObject)Instantiate(model);
		Destroy(model);
		netOpponentModel.transform.parent = transform;
		// The second model waits 10 units below the first; SwitchNetModels swaps these two
		// positions.
		netOpponentModel.transform.localPosition = new Vector3(0f,-10f,0f);
		netOpponentModel.transform.rotation = transform.rotation;
		bones = netOpponentModel.transform.GetComponentsInChildren<Transform>();
		foreach(Transform t in bones){
			if(t.name=="NODE_PUCK"){
				opponentPuckNode=t;
				break;
			}	
		}
		
		Debug.Log("oppNode"+opponentPuckNode.position);
		Debug.Log("playerNode"+playerPuckNode.position);

		//Basis animation stuff
		netPlayerModel.animation["handle_forward"].speed=2.5f;
		netPlayerModel.animation["handle_backward"].speed=2.5f;
		netPlayerModel.animation["celly"].speed=0.8f;
		netPlayerModel.animation["closet_idle"].wrapMode = WrapMode.Loop;
		
		netOpponentModel.animation["handle_forward"].speed=2.5f;
		netOpponentModel.animation["handle_backward"].speed=2.5f;
		netOpponentModel.animation["celly"].speed=0.8f;
		netOpponentModel.animation["closet_idle"].wrapMode = WrapMode.Loop;
		
		// Leaves the first-built model active, so later animation calls and the puck node refer to
		// it.
		model = netPlayerModel;
		puck_node = playerPuckNode;
		Resources.UnloadUnusedAssets();
	}
	
	/// <summary>
	/// Alternates the active model by checking which net model model refers to. It then moves the
	/// given puck onto the newly active puck bone with a fixed offset, the bone's local rotation
	/// and a scale of 0.463.
	/// </summary>
	public void SwitchNetModels(Transform puck){
		//Switch the model on flipperDude and the node on the netPuck
		if(model==netOpponentModel){
			netPlayerModel.transform.parent = transform;
			netPlayerModel.transform.localPosition = new Vector3(0f,0f,0f);
			netPlayerModel.transform.rotation = transform.rotation;
			netOpponentModel.transform.parent = transform;
			netOpponentModel.transform.localPosition = new Vector3(0f,-10f,0f);
			netOpponentModel.transform.rotation = transform.rotation;
			model = netPlayerModel;
			puck_node = playerPuckNode;
		}else{
			netPlayerModel.transform.parent = transform;
			netPlayerModel.transform.localPosition = new Vector3(0f,-10f,0f);
			netPlayerModel.transform.rotation = transform.rotation;
			netOpponentModel.transform.parent = transform;
			netOpponentModel.transform.localPosition = new Vector3(0f,0f,0f);
			netOpponentModel.transform.rotation = transform.rotation;
			model = netOpponentModel;
			puck_node = opponentPuckNode;
		}
		
		puck.parent = puck_node;
		puck.localPosition = new Vector3(-0.025f,-0.025f,0f);
		puck.localRotation = puck_node.localRotation;
		puck.localScale = new Vector3(0.463f,0.463f,0.463f);
	}
}
