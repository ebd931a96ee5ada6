/*
 * Runs a counting game over nine rounds. Fruits walk onto a nine-slot grid, the player taps every
 * fruit of the announced kind, and each correct tap sends that fruit to a numbered spot on a path
 * while the number card shows the running count. Awake gathers scene objects and prefabs, and
 * Start picks a random target kind and figure and begins ShowLevel_1. Each ShowLevel_N spawns
 * fruits 2.5 seconds apart, then a ShowLevelN_Audio coroutine flips the figure, fruit and number
 * cards, plays the prompt and reopens input. Update turns taps into ChooseRight or showWrongAudio,
 * and FruitMove lines found fruits up and renames them target_1 and on. A chain of animation
 * completions then lets the player tap those targets one by one; the last one leads through
 * showRightAudio and showNextNumLevel to the next round or, after round nine, to gameEnd, which
 * grades by the count of wrong taps.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using DragonBones;

public class Level24_Main : MonoBehaviour {


	/// <summary>
	/// Fruit kind codes used by Choose_Fruit and by the type argument of both ShowFruit overloads.
	/// Rounds step through them modulo 6, so banana (5) wraps to red apple (0).
	/// </summary>
	public const int FRUIT_RED_APPLE = 0;
    public const int FRUIT_GREEN_APPLE = 1;
    public const int FRUIT_ORANGE = 2;
    public const int FRUIT_GRAPE = 3;
    public const int FRUIT_KIWI = 4;
    public const int FRUIT_BANANA = 5;


	int Red_Apple_Num;
	int Green_Apple_Num;
	int Grape_Num;
	int Kiwi_Num;
	int Orange_Num;
	int Banana_Num;


	Dictionary<string, GameObject> Fruit_List;
    Dictionary<string, bool> Fruit_Used_List;
    /// <summary>
    /// World positions of the nine grid slots, keyed "position_1" to "position_9". Slots 1, 4 and 7
    /// share a column stop point, as do slots 2, 5, 8 and slots 3, 6, 9.
    /// </summary>
    Dictionary<string, Vector3> Fruit_Position;
    /// <summary>
    /// Keyed by fruit instance name; becomes true once a fruit is counted as a correct choice, so
    /// Update ignores later taps on it.
    /// </summary>
    Dictionary<string, bool> Fruit_Chosen;
    /// <summary>
    /// Each spawned fruit's armature keyed by instance name, so Update and FruitMove can play its
    /// animations knowing only the tapped GameObject.
    /// </summary>
    Dictionary<string, UnityArmatureComponent> Ani_List;


    /// <summary>
    /// Kind the player must find in the current round; each new round advances it by one, modulo 6.
    /// </summary>
    public int Choose_Fruit;
    /// <summary>
    /// Round number, from 1 to 9. Given the spawn lists of the ShowLevel_N coroutines, it is also
    /// the number of target-kind fruits on the grid when the round opens, which is how many correct
    /// taps the round needs.
    /// </summary>
    public int Choose_Num; 
    /// <summary>
    /// Chooses the sprite that ChangeFigure shows. It is incremented every round and taken modulo 6
    /// only where it is used, so the stored value can grow past 5.
    /// </summary>
    public int Figure_Type;


    GameObject Red_Apple_Inst;
    GameObject Green_Apple_Inst;
    GameObject Orange_Inst;
    GameObject Grape_Inst;
    GameObject Kiwi_Inst;
    GameObject Banana_Inst;

    /// <summary>
    /// Start_1 is the spawn point of every fruit, and End_1 is where a counted fruit walks before
    /// it is destroyed. pos_list holds the three column stop points a fruit passes on its way
    /// between Start_1 and its slot.
    /// </summary>
    Vector3 Start_1;
    Vector3 End_1;
    List<Vector3> pos_list;

    /// <summary>
    /// Latest armature spawned at each grid slot. ShowFruit keeps it here so it can reach the
    /// armature again after its one-second wait and play "4".
    /// </summary>
    UnityArmatureComponent ani_1;
    UnityArmatureComponent ani_2;
    UnityArmatureComponent ani_3;
    UnityArmatureComponent ani_4;
    UnityArmatureComponent ani_5;
    UnityArmatureComponent ani_6;
    UnityArmatureComponent ani_7;
    UnityArmatureComponent ani_8;
    UnityArmatureComponent ani_9;

    /// <summary>
    /// The three cards flipped by ChangeFigure, ShowFruit(int) and ShowNum. Awake scales them to
    /// zero, so each stays hidden until its first flip sets the scale back to one.
    /// </summary>
    GameObject figure;
    GameObject fruit;
    GameObject showNum;

    /// <summary>
    /// MuPai_1 to MuPai_9 in order. showMuPai places entry n next to the fruit chosen as number
    /// n+1.
    /// </summary>
    List<GameObject> mupaiList;

    /// <summary>
    /// True from mouse press to release. Update also clears it after it handles a hit, so one press
    /// acts once, while a press that hits nothing keeps probing every frame until release.
    /// </summary>
    bool isTouched;

     /// <summary>
     /// One particle system each, reused for every burst; each use moves it and swaps its texture
     /// before Play.
     /// </summary>
     ParticleSystem numBurst;
     ParticleSystem bubbleEffect;

    /// <summary>
    /// finishedNum counts the correct taps of the current round and is the next index into
    /// fruit_location and mupaiList. fruitIndex numbers every spawned fruit across the game.
    /// bubbleIndex is the zero-based finishAniList index of the target the player may tap next.
    /// </summary>
    public int finishedNum;
    public int fruitIndex;
    public int bubbleIndex;

    /// <summary>
    /// Nodes of the iTween path "fruit_location". The n-th correct fruit of a round (zero-based)
    /// walks to node n, so round nine reaches node 8 and the path must have at least nine nodes.
    /// </summary>
    Vector3[] fruit_location;

    /// <summary>
    /// Armatures of this round's correct fruits in arrival order. Entry k belongs to the object
    /// renamed target_(k+1).
    /// </summary>
    public List<UnityArmatureComponent> finishAniList;

    /// <summary>
    /// Gates tap handling in Update. It is false while a round's fruits spawn and becomes true one
    /// second after that round's prompt starts.
    /// </summary>
    bool gameWorking;

    /// <summary>
    /// Prompts and feedback play on audioPlayer, so each new clip cuts off the previous one, while
    /// one-shot effects use AudioSource.PlayClipAtPoint and can overlap. _game_audio is shared by
    /// every audio coroutine, and each one reads the clip length before it yields.
    /// </summary>
    AudioSource audioPlayer;
    AudioClip _game_audio;

    ParticleSystem GameEndEffect;
    /// <summary>
    /// Counts wrong taps over all nine rounds; gameEnd turns it into the star rating.
    /// </summary>
    private int WrongNum;
    /// <summary>
    /// Collects scene objects once. GameObject.Find returns only active objects, so every name
    /// looked up here must be active at load. The MuPai markers are found and stored before this
    /// method deactivates them, because they cannot be found once inactive.
    /// </summary>
    void Awake() {

    	gameWorking = false;


    	finishedNum = 0;
    	fruitIndex = 0;
        WrongNum = 0;
        


        Fruit_List = new Dictionary<string, GameObject>();
        Fruit_Used_List = new Dictionary<string, bool>();
        Fruit_Position = new Dictionary<string, Vector3>();
        Fruit_Chosen = new Dictionary<string, bool>();
        mupaiList = new List<GameObject>();
        Ani_List = new Dictionary<string, UnityArmatureComponent>();
        finishAniList = new List<UnityArmatureComponent>();



    	// These keys are the slot names that ShowFruit and FruitMove look up; a slot name outside
    	// this set would throw in the Fruit_Position indexer.
    	Fruit_Position.Add("position_1",GameObject.Find("Positions").transform.Find("position_1").gameObject.transform.position);
		Fruit_Position.Add("position_2",GameObject.Find("Positions").transform.Find("position_2").gameObject.transform.position);
		Fruit_Position.Add("position_3",GameObject.Find("Positions").transform.Find("position_3").gameObject.transform.position);
		Fruit_Position.Add("position_4",GameObject.Find("Positions").transform.Find("position_4").gameObject.transform.position);
		Fruit_Position.Add("position_5",GameObject.Find("Positions").transform.Find("position_5").gameObject.transform.position);
		Fruit_Position.Add("position_6",GameObject.Find("Positions").transform.Find("position_6").gameObject.transform.position);
		Fruit_Position.Add("position_7",GameObject.Find("Positions").transform.Find("position_7").gameObject.transform.position);
		Fruit_Position.Add("position_8",GameObject.Find("Positions").transform.Find("position_8").gameObject.transform.position);
		Fruit_Position.Add("position_9",GameObject.Find("Positions").transform.Find("position_9").gameObject.transform.position);

		for(int i=1;i<10;i++){
			Fruit_Used_List.Add("position_"+i,false);
		}


		// Templates cloned by ShowFruit. Update later reads each clone's kind from the prefix of
		// its name.
		Red_Apple_Inst = ResourcesUtil.Load<GameObject>("Prefabs/fruit_redapple.prefab");
		Green_Apple_Inst = ResourcesUtil.Load<GameObject>("Prefabs/fruit_greenapple.prefab");
		Orange_Inst = ResourcesUtil.Load<GameObject>("Prefabs/fruit_orange.prefab");
		Grape_Inst = ResourcesUtil.Load<GameObject>("Prefabs/fruit_grape.prefab");
		Kiwi_Inst = ResourcesUtil.Load<GameObject>("Prefabs/fruit_kiwi.prefab");
		Banana_Inst = ResourcesUtil.Load<GameObject>("Prefabs/fruit_banana.prefab");


		Start_1 = GameObject.Find("StopPosition").transform.Find("Start_1").transform.position;
		End_1 = GameObject.Find("StopPosition").transform.Find("End_1").transform.position;
		pos_list = new List<Vector3>();
		pos_list.Add(GameObject.Find("StopPosition").transform.Find("Stop_1").gameObject.transform.position);
		pos_list.Add(GameObject.Find("StopPosition").transform.Find("Stop_2").gameObject.transform.position);
      	pos_list.Add(GameObject.Find("StopPosition").transform.Find("Stop_3").gameObject.transform.position);


    	figure = GameObject.Find("figure");
    	fruit = GameObject.Find("fruit");
    	showNum = GameObject.Find("num");

    	// Zero scale hides the three cards until ChangeFigure, ShowFruit(int) and ShowNum first
    	// flip them.
    	figure.transform.localScale = Vector3.zero;
    	fruit.transform.localScale = Vector3.zero;
    	showNum.transform.localScale = Vector3.zero;


    	// Stopped at load, so the burst plays only when showNumBurst or showTouchNumBubble calls
    	// Play.
    	numBurst = GameObject.Find("numBurst").gameObject.GetComponent<ParticleSystem>();
        numBurst.Stop();
        bubbleEffect = GameObject.Find("ConfettiBlast").gameObject.GetComponent<ParticleSystem>();
        bubbleEffect.Stop();

        for(int i = 1;i<10;i++){
            GameObject _temp = GameObject.Find("MuPai_"+i);
            mupaiList.Add(_temp);
            _temp.SetActive(false);
        }


        GameEndEffect = GameObject.Find("GameEndEffect").GetComponent<ParticleSystem>();
        GameEndEffect.Stop();
    }

    /// <summary>
    /// Moves the shared burst onto the fruit and swaps its texture for the count before playing;
    /// for example, num 3 loads Sprites/star_3.png for the third correct fruit of a round.
    /// </summary>
    void showNumBurst(GameObject _obj,int num)
    {
        numBurst.gameObject.transform.position = _obj.transform.position;
        string _temp = "Sprites/star_"+num+".png";
        numBurst.GetComponent<ParticleSystemRenderer>().material.mainTexture = ResourcesUtil.Load<Texture2D>(_temp);
        numBurst.Play();
    }
    // Use this for initialization
    void Start () {

    	bubbleIndex = 0;

        // Random.Range with int arguments excludes the upper bound, so the first target kind and
        // the first figure are 0 to 4, never 5.
        Choose_Fruit = Random.Range(0, 5);
        Figure_Type = Random.Range(0, 5);
        // Round one asks for a single fruit.
        Choose_Num = 1;

    	audioPlayer = GameObject.Find("AudioPlayer").GetComponent<AudioSource>();

        // Path nodes are read once here; FruitMove indexes them from the first correct tap onward.
        fruit_location = iTweenPath.GetPath("fruit_location");
    	StartCoroutine(gameStart());

    	Debug.Log("Level24_Main Start end");
    }

    IEnumerator gameStart()
    {
    	
    	// Plays the opening clip and starts ShowLevel_1 at once without waiting for the clip to
    	// end, so the first fruits walk in while it plays.
    	_game_audio = ResourcesUtil.Load<AudioClip>("Audios/1.mp3");
		audioPlayer.clip = _game_audio;
		audioPlayer.Play();
		StartCoroutine(ShowLevel_1());


 
    	yield return null;
    }

    /// <summary>
    /// Plays the question clip, waits its full length, then names the target kind on the same
    /// audioPlayer.
    /// </summary>
    IEnumerator showNumBeginVoice()
    {

    	_game_audio = ResourcesUtil.Load<AudioClip>("Audios/2.mp3");
		audioPlayer.clip = _game_audio;
		audioPlayer.Play();

		// The length is read right after the assignment, so another coroutine that reuses
		// _game_audio during the wait does not change this delay.
		yield return new WaitForSeconds(_game_audio.length);

    	// A Choose_Fruit value outside 0 to 5 plays no fruit name.
    	switch(Choose_Fruit){
            case FRUIT_RED_APPLE:
              _game_audio = ResourcesUtil.Load<AudioClip>("Audios/red_apple.mp3");
     	      audioPlayer.clip = _game_audio;
			  audioPlayer.Play();
			  

     	      break;
     	     case FRUIT_GREEN_APPLE:
              _game_audio = ResourcesUtil.Load<AudioClip>("Audios/green_apple.mp3");
     	      audioPlayer.clip = _game_audio;
			  audioPlayer.Play();
			  
     	      break;
     	      case FRUIT_GRAPE:
              _game_audio = ResourcesUtil.Load<AudioClip>("Audios/grape.mp3");
     	      audioPlayer.clip = _game_audio;
			  audioPlayer.Play();
			  
     	      break;
     	      case FRUIT_KIWI:
              _game_audio = ResourcesUtil.Load<AudioClip>("Audios/kiwi.mp3");
     	      audioPlayer.clip = _game_audio;
			  audioPlayer.Play();

			  
     	      break;
     	      case FRUIT_ORANGE:
              _game_audio = ResourcesUtil.Load<AudioClip>("Audios/orange.mp3");
     	      audioPlayer.clip = _game_audio;
			  audioPlayer.Play();

			 
     	      break;
     	      case FRUIT_BANANA:
              _game_audio = ResourcesUtil.Load<AudioClip>("Audios/banana.mp3");
     	      audioPlayer.clip = _game_audio;
			  audioPlayer.Play();
			 
     	      break;
     	}


    	yield return null;


    }

    /// <summary>
    /// Reveal for round one: flips the figure, the fruit card to the target kind and the number
    /// card to the question sprite, starts the prompt, and opens input one second later.
    /// </summary>
    IEnumerator ShowLevel1_Audio()
    {
    	// Emptied so that FruitMove's first Add lands at index 0, which matches the name target_1.
    	finishAniList.Clear();
    	StartCoroutine(ChangeFigure(Figure_Type));
        StartCoroutine(ShowFruit(Choose_Fruit));
        StartCoroutine(ShowNum(0));
        StartCoroutine(showNumBeginVoice());
        yield return new WaitForSeconds(1f);
        gameWorking = true;
    	yield return null;

    }

    IEnumerator ShowLevel2_Audio()
    {
    	// Round state goes back to zero before the new round starts. finishedNum, bubbleIndex and
    	// finishAniList are all indexed from 0, and targets are renamed from target_1 again.
    	bubbleIndex = 0;
        finishedNum = 0;
    	finishAniList.Clear();
        // The prefix ++ stores the increment, and the modulo affects only the value passed; for
        // example, a stored 5 becomes 6 and shows figure 0.
        StartCoroutine(ChangeFigure((++Figure_Type)%6));
        // The new target is the next kind: grape (3) follows orange (2), and banana (5) wraps to
        // red apple (0).
        Choose_Fruit = (Choose_Fruit+1)%6;
        StartCoroutine(ShowFruit(Choose_Fruit));
        StartCoroutine(ShowNum(0));
        // Raised to this round's number, which is how many targets the player must now find.
        Choose_Num++;
        StartCoroutine(showNumBeginVoice());
        yield return new WaitForSeconds(1f);
        gameWorking = true;
    	yield return null;

    }

    /// <summary>
    /// Same body as ShowLevel2_Audio. It runs right after ShowLevel_3, which spawns nothing, so
    /// round three's three targets are fruits already on the grid.
    /// </summary>
    IEnumerator ShowLevel3_Audio()
    {
    	bubbleIndex = 0;
        finishedNum = 0;
    	finishAniList.Clear();
        StartCoroutine(ChangeFigure((++Figure_Type)%6));
        Choose_Fruit = (Choose_Fruit+1)%6;
        StartCoroutine(ShowFruit(Choose_Fruit));
        StartCoroutine(ShowNum(0));
        Choose_Num++;
        StartCoroutine(showNumBeginVoice());
        yield return new WaitForSeconds(1f);
        gameWorking = true;
    	yield return null;

    }

    /// <summary>
    /// Same body as ShowLevel2_Audio. ShowLevel_5 through ShowLevel_9 start ShowLevel5_Audio, whose
    /// body is also the same.
    /// </summary>
    IEnumerator ShowLevel4_Audio()
    {
    	bubbleIndex = 0;
        finishedNum = 0;
    	finishAniList.Clear();
        StartCoroutine(ChangeFigure((++Figure_Type)%6));
        Choose_Fruit = (Choose_Fruit+1)%6;
        StartCoroutine(ShowFruit(Choose_Fruit));
        StartCoroutine(ShowNum(0));
        Choose_Num++;
        StartCoroutine(showNumBeginVoice());
        yield return new WaitForSeconds(1f);
        gameWorking = true;
    	yield return null;

    }

    IEnumerator ShowLevel5_Audio()
    {
    	bubbleIndex = 0;
        finishedNum = 0;
    	finishAniList.Clear();
        StartCoroutine(ChangeFigure((++Figure_Type)%6));
        Choose_Fruit = (Choose_Fruit+1)%6;
        StartCoroutine(ShowFruit(Choose_Fruit));
        StartCoroutine(ShowNum(0));
        Choose_Num++;
        StartCoroutine(showNumBeginVoice());
        yield return new WaitForSeconds(1f);
        gameWorking = true;
    	yield return null;

    }

    IEnumerator ShowLevel6_Audio()
    {
    	bubbleIndex = 0;
        finishedNum = 0;
    	finishAniList.Clear();
        StartCoroutine(ChangeFigure((++Figure_Type)%6));
        Choose_Fruit = (Choose_Fruit+1)%6;
        StartCoroutine(ShowFruit(Choose_Fruit));
        StartCoroutine(ShowNum(0));
        Choose_Num++;
        StartCoroutine(showNumBeginVoice());
        yield return new WaitForSeconds(1f);
        gameWorking = true;
    	yield return null;

    }

    IEnumerator ShowLevel7_Audio()
    {
    	bubbleIndex = 0;
        finishedNum = 0;
    	finishAniList.Clear();
        StartCoroutine(ChangeFigure((++Figure_Type)%6));
        Choose_Fruit = (Choose_Fruit+1)%6;
        StartCoroutine(ShowFruit(Choose_Fruit));
        StartCoroutine(ShowNum(0));
        Choose_Num++;
        StartCoroutine(showNumBeginVoice());
        yield return new WaitForSeconds(1f);
        gameWorking = true;
    	yield return null;

    }

    IEnumerator ShowLevel8_Audio()
    {
    	bubbleIndex = 0;
        finishedNum = 0;
    	finishAniList.Clear();
        StartCoroutine(ChangeFigure((++Figure_Type)%6));
        Choose_Fruit = (Choose_Fruit+1)%6;
        StartCoroutine(ShowFruit(Choose_Fruit));
        StartCoroutine(ShowNum(0));
        Choose_Num++;
        StartCoroutine(showNumBeginVoice());
        yield return new WaitForSeconds(1f);
        gameWorking = true;
    	yield return null;

    }

    IEnumerator ShowLevel9_Audio()
    {
    	bubbleIndex = 0;
        finishedNum = 0;
    	finishAniList.Clear();
        StartCoroutine(ChangeFigure((++Figure_Type)%6));
        Choose_Fruit = (Choose_Fruit+1)%6;
        StartCoroutine(ShowFruit(Choose_Fruit));
        StartCoroutine(ShowNum(0));
        Choose_Num++;
        StartCoroutine(showNumBeginVoice());
        yield return new WaitForSeconds(1f);
        gameWorking = true;
    	yield return null;

    }
    /// <summary>
    /// Spawns six fruits 2.5 seconds apart. With target kind c, c goes to slot 5, c+1 to slots 1
    /// and 3, and c+2 to slots 2, 7 and 9, so exactly one target is on the grid. The c+1 and c+2
    /// fruits stay behind as the targets of rounds two and three. The prompt starts 15 seconds
    /// after the first spawn.
    /// </summary>
    IEnumerator ShowLevel_1()
    {
    	StartCoroutine(ShowFruit(Choose_Fruit,"position_5"));
        yield return new WaitForSeconds(2.5f);
        StartCoroutine(ShowFruit((Choose_Fruit+1)%6,"position_1"));
        yield return new WaitForSeconds(2.5f);
        StartCoroutine(ShowFruit((Choose_Fruit+1)%6,"position_3"));
        yield return new WaitForSeconds(2.5f);
        StartCoroutine(ShowFruit((Choose_Fruit+2)%6,"position_2"));
        yield return new WaitForSeconds(2.5f);
        StartCoroutine(ShowFruit((Choose_Fruit+2)%6,"position_7"));
        yield return new WaitForSeconds(2.5f);
        StartCoroutine(ShowFruit((Choose_Fruit+2)%6,"position_9"));
        yield return new WaitForSeconds(2.5f);
        StartCoroutine(ShowLevel1_Audio());
    }

    /// <summary>
    /// Example with round-one kind c: round one leaves c+1 at slots 1 and 3 and c+2 at slots 2, 7
    /// and 9. This round adds c+3 at slots 4, 5, 6 and 8, then ShowLevel2_Audio makes c+1 the
    /// target with Choose_Num 2, so exactly two targets are on the grid.
    /// </summary>
    IEnumerator ShowLevel_2()
    {
    	// Input stays closed while the fruits walk in; the matching audio coroutine reopens it.
    	gameWorking = false;
        // Choose_Fruit still holds the previous round's kind here; it advances only after these
        // spawns, inside ShowLevel2_Audio.
        StartCoroutine(ShowFruit((Choose_Fruit+3)%6,"position_5"));
        yield return new WaitForSeconds(2.5f);
        StartCoroutine(ShowFruit((Choose_Fruit+3)%6,"position_4"));
        yield return new WaitForSeconds(2.5f);
        StartCoroutine(ShowFruit((Choose_Fruit+3)%6,"position_6"));
        yield return new WaitForSeconds(2.5f);
        StartCoroutine(ShowFruit((Choose_Fruit+3)%6,"position_8"));
        yield return new WaitForSeconds(2.5f);
        StartCoroutine(ShowLevel2_Audio());
    }

    /// <summary>
    /// Spawns nothing. Round three's targets, kind Choose_Fruit+1 after ShowLevel3_Audio advances
    /// it, are the three fruits left at slots 2, 7 and 9.
    /// </summary>
    IEnumerator ShowLevel_3()
    {
    	gameWorking = false;
      
      StartCoroutine(ShowLevel3_Audio());

      
         yield return null;
    }

    /// <summary>
    /// Refills the five slots emptied in round three with kind Choose_Fruit+2. The round-four
    /// target is Choose_Fruit+1, which are the four fruits at slots 4, 5, 6 and 8, matching
    /// Choose_Num 4.
    /// </summary>
    IEnumerator ShowLevel_4()
    {
    	gameWorking = false;
    	
        StartCoroutine(ShowFruit((Choose_Fruit+2)%6,"position_1"));
        yield return new WaitForSeconds(2.5f);
        StartCoroutine(ShowFruit((Choose_Fruit+2)%6,"position_2"));
        yield return new WaitForSeconds(2.5f);
        StartCoroutine(ShowFruit((Choose_Fruit+2)%6,"position_3"));
        yield return new WaitForSeconds(2.5f);
        StartCoroutine(ShowFruit((Choose_Fruit+2)%6,"position_7"));
        yield return new WaitForSeconds(2.5f);
        StartCoroutine(ShowFruit((Choose_Fruit+2)%6,"position_9"));
        yield return new WaitForSeconds(2.5f);
        StartCoroutine(ShowLevel4_Audio());
      
         yield return null;
    }

    /// <summary>
    /// Refills slots 4, 5, 6 and 8 with kind Choose_Fruit+2. The round-five target, Choose_Fruit+1,
    /// is then the five fruits at slots 1, 2, 3, 7 and 9.
    /// </summary>
    IEnumerator ShowLevel_5()
    {
    	gameWorking = false;
    	
        StartCoroutine(ShowFruit((Choose_Fruit+2)%6,"position_4"));
        yield return new WaitForSeconds(2.5f);
        StartCoroutine(ShowFruit((Choose_Fruit+2)%6,"position_5"));
        yield return new WaitForSeconds(2.5f);
        StartCoroutine(ShowFruit((Choose_Fruit+2)%6,"position_6"));
        yield return new WaitForSeconds(2.5f);
        StartCoroutine(ShowFruit((Choose_Fruit+2)%6,"position_8"));
        yield return new WaitForSeconds(2.5f);
        StartCoroutine(ShowLevel5_Audio());
      
         yield return null;
    }

    /// <summary>
    /// Adds the target-to-be, kind Choose_Fruit+1, at slots 7 and 9, joining the four already at
    /// slots 4, 5, 6 and 8 for six in all. Kind Choose_Fruit+2 fills slots 1, 2 and 3.
    /// </summary>
    IEnumerator ShowLevel_6()
    {
    	gameWorking = false;
    	
        StartCoroutine(ShowFruit((Choose_Fruit+1)%6,"position_7"));
        yield return new WaitForSeconds(2.5f);
        StartCoroutine(ShowFruit((Choose_Fruit+1)%6,"position_9"));
        yield return new WaitForSeconds(2.5f);
        StartCoroutine(ShowFruit((Choose_Fruit+2)%6,"position_1"));
        yield return new WaitForSeconds(2.5f);
        StartCoroutine(ShowFruit((Choose_Fruit+2)%6,"position_2"));
        yield return new WaitForSeconds(2.5f);
        StartCoroutine(ShowFruit((Choose_Fruit+2)%6,"position_3"));
        yield return new WaitForSeconds(2.5f);
        StartCoroutine(ShowLevel5_Audio());
      
         yield return null;
    }

    /// <summary>
    /// Adds kind Choose_Fruit+1 at slots 4 to 7. Together with the three at slots 1 to 3 from round
    /// six, that makes the seven targets of round seven; kind Choose_Fruit+2 goes to slots 8 and 9.
    /// </summary>
    IEnumerator ShowLevel_7()
    {
    	gameWorking = false;
    	
        StartCoroutine(ShowFruit((Choose_Fruit+1)%6,"position_4"));
        yield return new WaitForSeconds(2.5f);
        StartCoroutine(ShowFruit((Choose_Fruit+1)%6,"position_5"));
        yield return new WaitForSeconds(2.5f);
        StartCoroutine(ShowFruit((Choose_Fruit+1)%6,"position_6"));
        yield return new WaitForSeconds(2.5f);
        StartCoroutine(ShowFruit((Choose_Fruit+1)%6,"position_7"));
        yield return new WaitForSeconds(2.5f);
        StartCoroutine(ShowFruit((Choose_Fruit+2)%6,"position_8"));
        yield return new WaitForSeconds(2.5f);
        StartCoroutine(ShowFruit((Choose_Fruit+2)%6,"position_9"));
        yield return new WaitForSeconds(2.5f);
        StartCoroutine(ShowLevel5_Audio());
      
         yield return null;
    }

    /// <summary>
    /// Adds kind Choose_Fruit+1 at slots 2 to 7, which with the two left at slots 8 and 9 makes the
    /// eight targets of round eight. Kind Choose_Fruit+2 goes to slot 1.
    /// </summary>
    IEnumerator ShowLevel_8()
    {
    	gameWorking = false;
    	
        StartCoroutine(ShowFruit((Choose_Fruit+2)%6,"position_1"));
        yield return new WaitForSeconds(2.5f);
        StartCoroutine(ShowFruit((Choose_Fruit+1)%6,"position_2"));
        yield return new WaitForSeconds(2.5f);
        StartCoroutine(ShowFruit((Choose_Fruit+1)%6,"position_3"));
        yield return new WaitForSeconds(2.5f);
        StartCoroutine(ShowFruit((Choose_Fruit+1)%6,"position_4"));
        yield return new WaitForSeconds(2.5f);
        StartCoroutine(ShowFruit((Choose_Fruit+1)%6,"position_5"));
        yield return new WaitForSeconds(2.5f);
        StartCoroutine(ShowFruit((Choose_Fruit+1)%6,"position_6"));
        yield return new WaitForSeconds(2.5f);
        StartCoroutine(ShowFruit((Choose_Fruit+1)%6,"position_7"));
        yield return new WaitForSeconds(2.5f);
        StartCoroutine(ShowLevel5_Audio());
      
         yield return null;
    }

    /// <summary>
    /// Fills slots 2 to 9 with kind Choose_Fruit+1. With the one left at slot 1 from round eight,
    /// all nine slots hold the round-nine target.
    /// </summary>
    IEnumerator ShowLevel_9()
    {
    	gameWorking = false;
    	
        StartCoroutine(ShowFruit((Choose_Fruit+1)%6,"position_2"));
        yield return new WaitForSeconds(2.5f);
        StartCoroutine(ShowFruit((Choose_Fruit+1)%6,"position_3"));
        yield return new WaitForSeconds(2.5f);
        StartCoroutine(ShowFruit((Choose_Fruit+1)%6,"position_4"));
        yield return new WaitForSeconds(2.5f);
        StartCoroutine(ShowFruit((Choose_Fruit+1)%6,"position_5"));
        yield return new WaitForSeconds(2.5f);
        StartCoroutine(ShowFruit((Choose_Fruit+1)%6,"position_6"));
        yield return new WaitForSeconds(2.5f);
        StartCoroutine(ShowFruit((Choose_Fruit+1)%6,"position_7"));
        yield return new WaitForSeconds(2.5f);
        StartCoroutine(ShowFruit((Choose_Fruit+1)%6,"position_8"));
        yield return new WaitForSeconds(2.5f);
        StartCoroutine(ShowFruit((Choose_Fruit+1)%6,"position_9"));
        yield return new WaitForSeconds(2.5f);
        StartCoroutine(ShowLevel5_Audio());
      
         yield return null;
    }

    /// <summary>
    /// Card flip: turns the figure edge-on over 0.5 s, swaps the sprite while it is edge-on, then
    /// turns it back. A type outside 0 to 5 keeps the old sprite.
    /// </summary>
    IEnumerator ChangeFigure(int type)
    {
    	iTween.RotateTo(figure, iTween.Hash("x", 0, "y", 90, "z", 0, "easeType", iTween.EaseType.easeInBack, "time", 0.5f));
    	yield return new WaitForSeconds(0.5f);
    	// Set on every flip because Awake starts the card at zero scale.
    	figure.transform.localScale = new Vector3(1f,1f,1f);
    	switch(type){
            case 0:
              figure.GetComponent<SpriteRenderer>().sprite = ResourcesUtil.Load<Sprite>("Sprites/image_lele.png");
              break;
              case 1:
              figure.GetComponent<SpriteRenderer>().sprite = ResourcesUtil.Load<Sprite>("Sprites/image_baobao.png");
              break;
              case 2:
              figure.GetComponent<SpriteRenderer>().sprite = ResourcesUtil.Load<Sprite>("Sprites/image_beibei.png");
              break;
              case 3:
              figure.GetComponent<SpriteRenderer>().sprite = ResourcesUtil.Load<Sprite>("Sprites/image_tutu.png");
              break;
              case 4:
              figure.GetComponent<SpriteRenderer>().sprite = ResourcesUtil.Load<Sprite>("Sprites/image_qiqi.png");
              break;
              case 5:
              figure.GetComponent<SpriteRenderer>().sprite = ResourcesUtil.Load<Sprite>("Sprites/image_pig.png");
              break;
    	}
    	 iTween.RotateTo(figure, iTween.Hash("x", 0, "y", 0, "z", 0, "easeType", iTween.EaseType.easeInBack, "time", 0.5f));
    }
    /// <summary>
    /// Same flip as ChangeFigure, applied to the fruit card to show the target kind; the turn back
    /// takes 1 s.
    /// </summary>
    IEnumerator ShowFruit(int type)
    {
    	iTween.RotateTo(fruit, iTween.Hash("x", 0, "y", 90, "z", 0, "easeType", iTween.EaseType.easeInBack, "time", 0.5f));
    	yield return new WaitForSeconds(0.5f);
    	fruit.transform.localScale = new Vector3(1f,1f,1f);
    	switch(type){
            case FRUIT_RED_APPLE:
              fruit.GetComponent<SpriteRenderer>().sprite = ResourcesUtil.Load<Sprite>("Sprites/image_redapple.png");
              break;
              case FRUIT_GREEN_APPLE:
              fruit.GetComponent<SpriteRenderer>().sprite = ResourcesUtil.Load<Sprite>("Sprites/image_greenapple.png");
              break;
              
              case FRUIT_GRAPE:
              fruit.GetComponent<SpriteRenderer>().sprite = ResourcesUtil.Load<Sprite>("Sprites/image_grape.png");
              break;
              case FRUIT_KIWI:
              fruit.GetComponent<SpriteRenderer>().sprite = ResourcesUtil.Load<Sprite>("Sprites/image_kiwi.png");
              break;
              case FRUIT_ORANGE:
              fruit.GetComponent<SpriteRenderer>().sprite = ResourcesUtil.Load<Sprite>("Sprites/image_orange.png");
              break;
              case FRUIT_BANANA:
              fruit.GetComponent<SpriteRenderer>().sprite = ResourcesUtil.Load<Sprite>("Sprites/image_banana.png");
              break;
    	}
    	 iTween.RotateTo(fruit, iTween.Hash("x", 0, "y", 0, "z", 0, "easeType", iTween.EaseType.easeInBack, "time", 1f));

        yield return null;
    }

    /// <summary>
    /// Number card flip. 0 shows the question sprite and 1 to 9 show a numeral; negative values are
    /// clamped to 0, and values above 9 keep the previous sprite.
    /// </summary>
    IEnumerator ShowNum(int num)
    {
    	if(num<0){
    		num = 0;
    	}
    	iTween.RotateTo(showNum, iTween.Hash("x", 0, "y", 90, "z", 0, "easeType", iTween.EaseType.easeInBack, "time", 0.5f));
    	yield return new WaitForSeconds(0.5f);

    	showNum.transform.localScale = new Vector3(1f,1f,1f);
    	switch(num){
            case 0:
              showNum.GetComponent<SpriteRenderer>().sprite = ResourcesUtil.Load<Sprite>("Sprites/what.png");
              break;
              case 1:
              showNum.GetComponent<SpriteRenderer>().sprite = ResourcesUtil.Load<Sprite>("Sprites/image_one.png");
              break;
              case 2:
              showNum.GetComponent<SpriteRenderer>().sprite = ResourcesUtil.Load<Sprite>("Sprites/image_two.png");
              break;
              case 3:
              showNum.GetComponent<SpriteRenderer>().sprite = ResourcesUtil.Load<Sprite>("Sprites/image_three.png");
              break;
              case 4:
              showNum.GetComponent<SpriteRenderer>().sprite = ResourcesUtil.Load<Sprite>("Sprites/image_four.png");
              break;
              case 5:
              showNum.GetComponent<SpriteRenderer>().sprite = ResourcesUtil.Load<Sprite>("Sprites/image_five.png");
              break;
              case 6:
              showNum.GetComponent<SpriteRenderer>().sprite = ResourcesUtil.Load<Sprite>("Sprites/image_six.png");
              break;
              case 7:
              showNum.GetComponent<SpriteRenderer>().sprite = ResourcesUtil.Load<Sprite>("Sprites/image_seven.png");
              break;
              case 8:
              showNum.GetComponent<SpriteRenderer>().sprite = ResourcesUtil.Load<Sprite>("Sprites/image_eight.png");
              break;
              case 9:
              showNum.GetComponent<SpriteRenderer>().sprite = ResourcesUtil.Load<Sprite>("Sprites/image_nine.png");
              break;
    	}
    	 iTween.RotateTo(showNum, iTween.Hash("x", 0, "y", 0, "z", 0, "easeType", iTween.EaseType.easeInBack, "time", 1f));

        yield return null;
    }


    /// <summary>
    /// Brings one new fruit from Start_1 to the column stop for pos_name, then into its slot.
    /// Timeline: a 1 s walk, animation "2" then "3" 0.2 s apart, a 1 s move into the slot, then
    /// "4". A type outside 0 to 5 leaves _inst null, so nothing spawns.
    /// </summary>
    IEnumerator ShowFruit(int type, string pos_name)
    {
        Fruit_Used_List[pos_name] = true;
        GameObject _inst = null;
        // fruitIndex is never reset. It keeps instance names unique across rounds, which
        // Fruit_Chosen.Add and Ani_List.Add need, because both throw on a duplicate key.
        fruitIndex++;

        switch (type)
        {
            case FRUIT_RED_APPLE:
            _inst = Instantiate(Red_Apple_Inst, Start_1, Quaternion.identity);
            _inst.name += "_"+fruitIndex;
            break;
            case FRUIT_GREEN_APPLE:
            _inst = Instantiate(Green_Apple_Inst, Start_1, Quaternion.identity);
            _inst.name += "_"+fruitIndex;
            break;
            case FRUIT_ORANGE:
            _inst = Instantiate(Orange_Inst, Start_1, Quaternion.identity);
            _inst.name += "_"+fruitIndex;
            break;
            case FRUIT_GRAPE:
            _inst = Instantiate(Grape_Inst, Start_1, Quaternion.identity);
            _inst.name += "_"+fruitIndex;
            break;
            case FRUIT_KIWI:
            _inst = Instantiate(Kiwi_Inst, Start_1, Quaternion.identity);
            _inst.name += "_"+fruitIndex;
            break;
            case FRUIT_BANANA:
            _inst = Instantiate(Banana_Inst, Start_1, Quaternion.identity);
            _inst.name += "_"+fruitIndex;
            break;
     	}

     	if(_inst!=null){
     		// Registered here, before the fruit reaches its slot, so Update's Fruit_Chosen lookup
     		// never throws for a spawned fruit.
     		Fruit_Chosen.Add(_inst.name,false);
     		// Slots 1, 4 and 7 stop at pos_list[0], slots 2, 5 and 8 at pos_list[1], and slots 3,
     		// 6 and 9 at pos_list[2].
     		if(pos_name.Equals("position_1")||pos_name.Equals("position_4")||pos_name.Equals("position_7")){
     		   iTween.MoveTo(_inst,iTween.Hash("x",pos_list[0].x,"y", pos_list[0].y,"z", pos_list[0].z,"easeType", iTween.EaseType.easeInBack,"time", 1f
                    ,"oncomplete", "iTweenOncomplete","oncompletetarget",this.gameObject, "oncompleteparams","1")
                    );
     		}else if(pos_name.Equals("position_2")||pos_name.Equals("position_5")||pos_name.Equals("position_8")){
     		   iTween.MoveTo(_inst,iTween.Hash("x",pos_list[1].x,"y", pos_list[1].y,"z", pos_list[1].z,"easeType", iTween.EaseType.easeInBack,"time", 1f
                    ,"oncomplete", "iTweenOncomplete","oncompletetarget",this.gameObject, "oncompleteparams","1")
                    );
     		}else if(pos_name.Equals("position_3")||pos_name.Equals("position_6")||pos_name.Equals("position_9")){
     		   iTween.MoveTo(_inst,iTween.Hash("x",pos_list[2].x,"y", pos_list[2].y,"z", pos_list[2].z,"easeType", iTween.EaseType.easeInBack,"time", 1f
                    ,"oncomplete", "iTweenOncomplete","oncompletetarget",this.gameObject, "oncompleteparams","1")
                    );
     		}
     		_game_audio = ResourcesUtil.Load<AudioClip>("Audios/walk.mp3");
			AudioSource.PlayClipAtPoint(_game_audio,new Vector3(0,0,-8));
     		yield return new WaitForSeconds(1f);

     		// Each slot case stores the armature in its ani_ field, registers it in Ani_List under
     		// the instance name, and subscribes FruitAnimationEventHandler to its completions.
     		switch(pos_name){
     			case "position_1":
                 ani_1 = _inst.GetComponent<UnityArmatureComponent>();
                 ani_1.animation.Play("2",-1);
                 yield return new WaitForSeconds(0.2f);
                 ani_1.animation.Play("3",-1);

                 Ani_List.Add(_inst.name,ani_1);
                    ani_1.AddEventListener(EventObject.COMPLETE,FruitAnimationEventHandler);

                 break;
                 case "position_2":
                 ani_2 = _inst.GetComponent<UnityArmatureComponent>();
                 ani_2.animation.Play("2",-1);
                 yield return new WaitForSeconds(0.2f);
                 ani_2.animation.Play("3",-1);
                 Ani_List.Add(_inst.name,ani_2);
                    ani_2.AddEventListener(EventObject.COMPLETE,FruitAnimationEventHandler);
                 break;
                 case "position_3":
                 ani_3 = _inst.GetComponent<UnityArmatureComponent>();
                 ani_3.animation.Play("2",-1);
                 yield return new WaitForSeconds(0.2f);
                 ani_3.animation.Play("3",-1);
                 Ani_List.Add(_inst.name,ani_3);
                    ani_3.AddEventListener(EventObject.COMPLETE,FruitAnimationEventHandler);
                 break;
                 case "position_4":
                 ani_4 = _inst.GetComponent<UnityArmatureComponent>();
                 ani_4.animation.Play("2",-1);
                 yield return new WaitForSeconds(0.2f);
                 ani_4.animation.Play("3",-1);
                 Ani_List.Add(_inst.name,ani_4);
                    ani_4.AddEventListener(EventObject.COMPLETE,FruitAnimationEventHandler);
                 break;
                 case "position_5":
                 ani_5 = _inst.GetComponent<UnityArmatureComponent>();
                 ani_5.animation.Play("2",-1);
                 yield return new WaitForSeconds(0.2f);
                 ani_5.animation.Play("3",-1);
                 Ani_List.Add(_inst.name,ani_5);
                 ani_5.AddEventListener(EventObject.COMPLETE,FruitAnimationEventHandler);
                 break;
                 case "position_6":
                 ani_6 = _inst.GetComponent<UnityArmatureComponent>();
                 ani_6.animation.Play("2",-1);
                 yield return new WaitForSeconds(0.2f);
                 ani_6.animation.Play("3",-1);
                 Ani_List.Add(_inst.name,ani_6);
                 ani_6.AddEventListener(EventObject.COMPLETE,FruitAnimationEventHandler);
                 break;
                 case "position_7":
                 ani_7 = _inst.GetComponent<UnityArmatureComponent>();
                 ani_7.animation.Play("2",-1);
                 yield return new WaitForSeconds(0.2f);
                 ani_7.animation.Play("3",-1);
                 Ani_List.Add(_inst.name,ani_7);
                 ani_7.AddEventListener(EventObject.COMPLETE,FruitAnimationEventHandler);
                 break;
                 case "position_8":
                 ani_8 = _inst.GetComponent<UnityArmatureComponent>();
                 ani_8.animation.Play("2",-1);
                 yield return new WaitForSeconds(0.2f);
                 ani_8.animation.Play("3",-1);
                 Ani_List.Add(_inst.name,ani_8);
                 ani_8.AddEventListener(EventObject.COMPLETE,FruitAnimationEventHandler);
                 break;
                 case "position_9":
                 ani_9 = _inst.GetComponent<UnityArmatureComponent>();
                 ani_9.animation.Play("2",-1);
                 yield return new WaitForSeconds(0.2f);
                 ani_9.animation.Play("3",-1);
                 Ani_List.Add(_inst.name,ani_9);
                 ani_9.AddEventListener(EventObject.COMPLETE,FruitAnimationEventHandler);
                 break;
     		}

     		// Second leg: from the column stop into the slot's own position, which FruitMove later
     		// compares against.
     		iTween.MoveTo(_inst,iTween.Hash("x",Fruit_Position[pos_name].x,"y", Fruit_Position[pos_name].y,"z",
     			Fruit_Position[pos_name].z,"easeType", iTween.EaseType.easeInBack,"time", 1f
                   ,"oncomplete", "iTweenOncomplete","oncompletetarget",this.gameObject, "oncompleteparams","2")
                   );

     		_game_audio = ResourcesUtil.Load<AudioClip>("Audios/skip.mp3");
			AudioSource.PlayClipAtPoint(_game_audio,new Vector3(0,0,-8));

     		yield return new WaitForSeconds(1f);
     		// The slot's ani_ field set above gives access to this fruit's armature after the
     		// one-second wait.
     		switch(pos_name){
     			case "position_1":
                ani_1.animation.Play("4",-1);
                 break;
                 case "position_2":
                 ani_2.animation.Play("4",-1);
                 break;
                 case "position_3":
                 ani_3.animation.Play("4",-1);
                 break;
                 case "position_4":
                 ani_4.animation.Play("4",-1);
                 break;
                 case "position_5":
                 ani_5.animation.Play("4",-1);
                 break;
                 case "position_6":
                 ani_6.animation.Play("4",-1);
                 break;
                 case "position_7":
                 ani_7.animation.Play("4",-1);
                 break;
                 case "position_8":
                 ani_8.animation.Play("4",-1);
                 break;
                 case "position_9":
                 ani_9.animation.Play("4",-1);
                 break;
     		}
     	}


    	yield return null;
    }


        /// <summary>
        /// Receives COMPLETE events from every fruit armature, and only the end of "7" matters: it
        /// starts "8". Update lets a target be tapped only while its last animation is "8", so each
        /// target becomes tappable only after its "7" finishes.
        /// </summary>
        private void FruitAnimationEventHandler(string type, EventObject eventObject)
    {
        if(type==EventObject.COMPLETE)
        {
            if(eventObject.animationState.name=="7")
            {
          
            eventObject.armature.animation.Play("8",-1);
            
        }
        }
    }

    /// <summary>
    /// num is the zero-based order of this correct choice. The fruit plays "5" for 2 s while its
    /// marker shows, returns to its column stop, plays "6", then walks to fruit_location[num] while
    /// playing "1".
    /// </summary>
    IEnumerator FruitMove(int num,GameObject _obj)
    {
    
    Ani_List[_obj.name].animation.Play("5",-1);
yield return new WaitForSeconds(2f);
// Hides every marker, including those of earlier choices that are still shown.
hideMuPai();
    // Finds the fruit's column by comparing its position with the grid positions; Unity's Vector3
    // == allows a tiny tolerance. A fruit not resting on a slot gets no move here.
    if(_obj.transform.position == Fruit_Position["position_1"]||_obj.transform.position == Fruit_Position["position_4"]||_obj.transform.position == Fruit_Position["position_7"]){
     		   iTween.MoveTo(_obj,iTween.Hash("x",pos_list[0].x,"y", pos_list[0].y,"z", pos_list[0].z,"easeType", iTween.EaseType.easeInBack,"time", 1f)
                    );
     		}else if(_obj.transform.position == Fruit_Position["position_2"]||_obj.transform.position == Fruit_Position["position_5"]||_obj.transform.position == Fruit_Position["position_8"]){
     		   iTween.MoveTo(_obj,iTween.Hash("x",pos_list[1].x,"y", pos_list[1].y,"z", pos_list[1].z,"easeType", iTween.EaseType.easeInBack,"time", 1f)
                    );
     		}else if(_obj.transform.position == Fruit_Position["position_3"]||_obj.transform.position == Fruit_Position["position_6"]||_obj.transform.position == Fruit_Position["position_9"]){
     		   iTween.MoveTo(_obj,iTween.Hash("x",pos_list[2].x,"y", pos_list[2].y,"z", pos_list[2].z,"easeType", iTween.EaseType.easeInBack,"time", 1f)
                    );
     		}

     		_game_audio = ResourcesUtil.Load<AudioClip>("Audios/skip.mp3");
			AudioSource.PlayClipAtPoint(_game_audio,new Vector3(0,0,-10));

			yield return new WaitForSeconds(1f);

			Ani_List[_obj.name].animation.Play("6",-1);

			yield return new WaitForSeconds(0.3f);

			
			Ani_List[_obj.name].animation.Play("1",-1);

			iTween.MoveTo(_obj,iTween.Hash("x",fruit_location[num].x,"y", fruit_location[num].y,"z", fruit_location[num].z,"easeType", iTween.EaseType.easeInBack,"time", 1f));

			_game_audio = ResourcesUtil.Load<AudioClip>("Audios/walk.mp3");
			AudioSource.PlayClipAtPoint(_game_audio,new Vector3(0,0,-10));

			yield return new WaitForSeconds(1f);

          finishAniList.Add(Ani_List[_obj.name]);
          // When the round's last target arrives (for example num 2 in round three), the first
          // arrival starts "7", which begins the counting chain, and bubbleIndex points at it.
          if(num+1==Choose_Num){
          	finishAniList[0].animation.Play("7",-1);
            bubbleIndex = 0;
          }
    	// Renaming moves the object out of Update's fruit branches and into its target_n branches;
    	// for example, num 0 becomes target_1.
    	finishAniList[num].gameObject.name = "target_"+(num+1);

        yield return null;
    }

    /// <summary>
    /// Plays the tap sound (isFirst) or the bubble sound, waits its length, then says the count;
    /// for example, finishNum 4 plays Audios/num_4.mp3.
    /// </summary>
    IEnumerator showNumVoice(int finishNum,bool isFirst)
    {
    	if(isFirst){
    		_game_audio = ResourcesUtil.Load<AudioClip>("Audios/touched.mp3");
			AudioSource.PlayClipAtPoint(_game_audio,new Vector3(0,0,-10));

			yield return new WaitForSeconds(_game_audio.length);
    	}else{
    		_game_audio = ResourcesUtil.Load<AudioClip>("Audios/bubble.mp3");
			AudioSource.PlayClipAtPoint(_game_audio,new Vector3(0,0,-10));

			yield return new WaitForSeconds(_game_audio.length);
    	}

    	_game_audio = ResourcesUtil.Load<AudioClip>("Audios/num_"+finishNum+".mp3");
		AudioSource.PlayClipAtPoint(_game_audio,new Vector3(0,0,-10));


    	yield return null;
    }

    /// <summary>
    /// finishedNum is read before the increment at the end. For example, the third correct fruit
    /// gets marker index 2 and path node 2, and shows the number 3 on the card, in the burst and in
    /// the voice.
    /// </summary>
    IEnumerator ChooseRight(GameObject _obj)
    {
    	// Set first, so Update ignores further taps on this fruit while the coroutines below run.
    	Fruit_Chosen[_obj.name] = true;

    	showNumBurst(_obj,finishedNum+1);

    	showMuPai(_obj,finishedNum);
    	StartCoroutine(FruitMove(finishedNum,_obj));
    	StartCoroutine(ShowNum(finishedNum+1));
    	StartCoroutine(showNumVoice(finishedNum+1,true));
    	finishedNum++;
    	yield return null;
    }

    /// <summary>
    /// Shows marker num beside the fruit, offset 0.35 right and 0.1 up.
    /// </summary>
    void showMuPai(GameObject _obj,int num)
    {
        mupaiList[num].transform.position = _obj.transform.position;
        mupaiList[num].transform.position += new Vector3(0.35f,0.1f,0);
        mupaiList[num].SetActive(true);
        

    }

    void hideMuPai()
    {
        for(int i=0;i<mupaiList.Count;i++)
        {
            mupaiList[i].SetActive(false);
        }
    }

    /// <summary>
    /// Called by iTween with the tween's oncompleteparams string: "1" and "2" from ShowFruit, "6"
    /// from showTouchNumBubble.
    /// </summary>
    void iTweenOncomplete(string command)
    {
            if(command.Equals("1")){

            }else if(command.Equals("6")){

            }
    }

    IEnumerator showRightAudio()
    {
    	// Random.Range(0,6) yields 0 to 5, one praise clip each. After the clip, showNextNumLevel
    	// starts the next round.
    	switch(Random.Range(0,6)){
            case 0:
              _game_audio = ResourcesUtil.Load<AudioClip>("Audios/right_1.mp3");
     	      audioPlayer.clip = _game_audio;
			  audioPlayer.Play();
     	      break;
     	     case 1:
              _game_audio = ResourcesUtil.Load<AudioClip>("Audios/right_2.mp3");
     	      audioPlayer.clip = _game_audio;
			  audioPlayer.Play();
     	      break;
     	      case 2:
              _game_audio = ResourcesUtil.Load<AudioClip>("Audios/right_3.mp3");
     	      audioPlayer.clip = _game_audio;
			  audioPlayer.Play();
     	      break;
     	      case 3:
              _game_audio = ResourcesUtil.Load<AudioClip>("Audios/right_4.mp3");
     	      audioPlayer.clip = _game_audio;
			  audioPlayer.Play();
     	      break;
     	      case 4:
              _game_audio = ResourcesUtil.Load<AudioClip>("Audios/right_5.mp3");
     	      audioPlayer.clip = _game_audio;
			  audioPlayer.Play();
     	      break;
     	      case 5:
              _game_audio = ResourcesUtil.Load<AudioClip>("Audios/right_6.mp3");
     	      audioPlayer.clip = _game_audio;
			  audioPlayer.Play();
     	      break;
     	}
     	if(_game_audio!=null){
     		yield return new WaitForSeconds(_game_audio.length);
     		showNextNumLevel();
     	}





    	yield return null;

    }

    IEnumerator showWrongAudio()
    {

        // Counted before the clip plays. A wrong fruit is never marked in Fruit_Chosen, so each
        // further tap on it counts again.
        WrongNum ++;

    	// Random.Range(0,5) yields 0 to 4, one clip each.
    	switch(Random.Range(0,5)){
            case 0:
              _game_audio = ResourcesUtil.Load<AudioClip>("Audios/wrong_1.mp3");
     	      audioPlayer.clip = _game_audio;
			  audioPlayer.Play();
     	      break;
     	     case 1:
              _game_audio = ResourcesUtil.Load<AudioClip>("Audios/wrong_2.mp3");
     	      audioPlayer.clip = _game_audio;
			  audioPlayer.Play();
     	      break;
     	      case 2:
              _game_audio = ResourcesUtil.Load<AudioClip>("Audios/wrong_3.mp3");
     	      audioPlayer.clip = _game_audio;
			  audioPlayer.Play();
     	      break;
     	      case 3:
              _game_audio = ResourcesUtil.Load<AudioClip>("Audios/wrong_4.mp3");
     	      audioPlayer.clip = _game_audio;
			  audioPlayer.Play();
     	      break;
     	      case 4:
              _game_audio = ResourcesUtil.Load<AudioClip>("Audios/wrong_5.mp3");
     	      audioPlayer.clip = _game_audio;
			  audioPlayer.Play();
     	      break;
     	}

     	if(_game_audio!=null){
     		yield return new WaitForSeconds(_game_audio.length);
     	}

    	yield return null;
    }


    /// <summary>
    /// num is the one-based count of the tapped target. The coroutine says the count and bursts the
    /// confetti texture for num just above the target. After 1 s the target walks to End_1 and is
    /// destroyed half a second later, and the tap where num equals Choose_Num ends the round.
    /// </summary>
    IEnumerator showTouchNumBubble(int num,GameObject _object)
    {
        StartCoroutine(showNumVoice(num,false));

        
        bubbleEffect.gameObject.transform.position = _object.transform.position+new Vector3(0f,0.5f,0f);
        string _temp = "Sprites/confetti_"+num+".png";
        bubbleEffect.GetComponent<ParticleSystemRenderer>().material.mainTexture = ResourcesUtil.Load<Texture2D>(_temp);
        bubbleEffect.Play();

        yield return new WaitForSeconds(1f);

        // num-1 is this target's index in finishAniList, because Update passes bubbleIndex+1
        // before showNextBubble increments it.
        finishAniList[num-1].animation.Play("1",-1);


        iTween.MoveTo(_object,iTween.Hash("x",End_1.x,"y", End_1.y,"z",
                End_1.z,"easeType", iTween.EaseType.easeInBack,"time", 1f
                   ,"oncomplete", "iTweenOncomplete","oncompletetarget",this.gameObject, "oncompleteparams","6")
                   );

     	_game_audio = ResourcesUtil.Load<AudioClip>("Audios/walk.mp3");
		AudioSource.PlayClipAtPoint(_game_audio,new Vector3(0,0,-10));

     	yield return new WaitForSeconds(0.5f);


        // The destroyed object's entries stay in Fruit_Chosen and Ani_List; fruitIndex keeps new
        // names from colliding with them.
        GameObject.Destroy(_object);

        if(num == Choose_Num){
            StartCoroutine(showRightAudio());
        }

        yield return null;
    }

    /// <summary>
    /// Choose_Num still holds the number of the round just finished: 1 starts ShowLevel_2, 8 starts
    /// ShowLevel_9, and 9 ends the game.
    /// </summary>
    void showNextNumLevel()
    {
        if(Choose_Num==1){
            StartCoroutine(ShowLevel_2());
        }else if(Choose_Num==2){
            StartCoroutine(ShowLevel_3());
        }else if(Choose_Num==3){
            StartCoroutine(ShowLevel_4());
        }else if(Choose_Num==4){
            StartCoroutine(ShowLevel_5());
        }else if(Choose_Num==5){
            StartCoroutine(ShowLevel_6());
        }else if(Choose_Num==6){
            StartCoroutine(ShowLevel_7());
        }else if(Choose_Num==7){
            StartCoroutine(ShowLevel_8());
        }else if(Choose_Num==8){
            StartCoroutine(ShowLevel_9());
        }else if(Choose_Num==9){
            //show end game
            StartCoroutine(gameEnd());
            
        }
    }

    IEnumerator gameEnd()
    {
        
        _game_audio = ResourcesUtil.Load<AudioClip>("Audios/zhangsheng.mp3");
        AudioSource.PlayClipAtPoint(_game_audio,new Vector3(0,0,-10));
        GameEndEffect.Play();

        _game_audio = ResourcesUtil.Load<AudioClip>("Audios/game_end.mp3");
        audioPlayer.clip = _game_audio;
        audioPlayer.Play();

        // Grading waits until the closing clip has played, plus one more second.
        yield return new WaitForSeconds(_game_audio.length+1);

       // Rating from mistakes over the whole game: 0 or 1 gives 3 stars, 2 or 3 give 2 stars, and
       // 4 or more give 1 star.
       if (WrongNum > 3)
        {
            LevelSceneHelper.Star = 1;
        }
        else if (WrongNum > 1)
        {
            LevelSceneHelper.Star = 2;
        }
        else
            LevelSceneHelper.Star = 3;

        LevelSceneHelper.Complete();

        yield return null;
    }

    /// <summary>
    /// Moves to the next target and starts its "7", which FruitAnimationEventHandler turns into the
    /// tappable "8". After the last target, for example when bubbleIndex reaches 3 in round three,
    /// nothing plays.
    /// </summary>
    IEnumerator showNextBubble()
    {
        bubbleIndex++;
        if(bubbleIndex<Choose_Num){
            finishAniList[bubbleIndex].animation.Play("7",-1);
        }

       yield return null;

    }
    // Update is called once per frame
    void Update () {
    	if(Input.GetMouseButtonDown(0)){
    		isTouched = true;
    	}
    	if(Input.GetMouseButtonUp(0)){
    		isTouched = false;
    	}

    	// Hit testing runs every frame while the button is held and input is open.
    	if(isTouched&&gameWorking){
    		// All 2D colliders under the pointer. Clearing isTouched does not stop this loop, so
    		// every collider at the point is handled in the same frame.
    		var collider2Ds = Physics2D.OverlapPointAll(Camera.main.ScreenToWorldPoint(Input.mousePosition));

    		if(collider2Ds.Length!=0){
    			for(int i=0;i<collider2Ds.Length;i++){
    				// A fruit keeps its prefab-based name until FruitMove renames it target_n,
    				// which moves it into the branches below.
    				if(collider2Ds[i].gameObject.name.StartsWith("fruit")){
    					// Fruit_Chosen has an entry only for names added in ShowFruit, and the
    					// indexer throws on any other "fruit..." name. The flag is set as soon as
    					// ChooseRight starts, so a fruit that is still walking away cannot be
    					// scored twice.
    					if(!Fruit_Chosen[collider2Ds[i].gameObject.name]&&collider2Ds[i].gameObject.name.StartsWith("fruit_greenapple")){
    						// In every kind branch, the right kind starts ChooseRight, and any
    						// other kind plays "5" and counts a mistake through showWrongAudio.
    						isTouched = false;
    						if(Choose_Fruit== FRUIT_GREEN_APPLE){
                                StartCoroutine(ChooseRight(collider2Ds[i].gameObject));
                            }else{
                            	Ani_List[collider2Ds[i].gameObject.name].animation.Play("5",-1);
                            	StartCoroutine(showWrongAudio());
                            }
    					}else if(!Fruit_Chosen[collider2Ds[i].gameObject.name]&&collider2Ds[i].gameObject.name.StartsWith("fruit_orange")){
    						isTouched = false;
    						if(Choose_Fruit== FRUIT_ORANGE){
                                StartCoroutine(ChooseRight(collider2Ds[i].gameObject));
                            }else{
                            	Ani_List[collider2Ds[i].gameObject.name].animation.Play("5",-1);
                            	StartCoroutine(showWrongAudio());
                            }
    					}else if(!Fruit_Chosen[collider2Ds[i].gameObject.name]&&collider2Ds[i].gameObject.name.StartsWith("fruit_redapple")){
    						isTouched = false;
    						if(Choose_Fruit== FRUIT_RED_APPLE){
                                StartCoroutine(ChooseRight(collider2Ds[i].gameObject));
                            }else{
                            	Ani_List[collider2Ds[i].gameObject.name].animation.Play("5",-1);
                            	StartCoroutine(showWrongAudio());
                            }

    					}else if(!Fruit_Chosen[collider2Ds[i].gameObject.name]&&collider2Ds[i].gameObject.name.StartsWith("fruit_kiwi")){
    						isTouched = false;

    						if(Choose_Fruit== FRUIT_KIWI){
                                StartCoroutine(ChooseRight(collider2Ds[i].gameObject));
                            }else{
                            	Ani_List[collider2Ds[i].gameObject.name].animation.Play("5",-1);
                            	StartCoroutine(showWrongAudio());
                            }
    					}else if(!Fruit_Chosen[collider2Ds[i].gameObject.name]&&collider2Ds[i].gameObject.name.StartsWith("fruit_banana")){
    						isTouched = false;
    						if(Choose_Fruit== FRUIT_BANANA){
                                StartCoroutine(ChooseRight(collider2Ds[i].gameObject));
                            }else{
                            	Ani_List[collider2Ds[i].gameObject.name].animation.Play("5",-1);
                            	StartCoroutine(showWrongAudio());
                            }
    					}else if(!Fruit_Chosen[collider2Ds[i].gameObject.name]&&collider2Ds[i].gameObject.name.StartsWith("fruit_grape")){
    						isTouched = false;
    						if(Choose_Fruit== FRUIT_GRAPE){
                                StartCoroutine(ChooseRight(collider2Ds[i].gameObject));
                            }else{
                            	Ani_List[collider2Ds[i].gameObject.name].animation.Play("5",-1);
                            	StartCoroutine(showWrongAudio());
                            }
    					}
    				}else if(collider2Ds[i].gameObject.name.StartsWith("target_1")){
    					//disable boxcollider
    					isTouched = false;
                        // Only the target whose "7" has finished, making its last animation "8",
                        // responds. Its collider is then disabled, so it is not hit again while it
                        // walks away.
                        if(finishAniList[0].animation.lastAnimationName=="8")
                        {
    					   finishAniList[0].animation.Play("9",-1);
                           StartCoroutine(showTouchNumBubble(bubbleIndex+1,collider2Ds[i].gameObject));
    					   StartCoroutine(showNextBubble());
    					   collider2Ds[i].gameObject.GetComponent<BoxCollider2D>().enabled=false;
    					}
    				}else if(collider2Ds[i].gameObject.name.StartsWith("target_2")){
    					//disable boxcollider
    					isTouched = false;
                        if(finishAniList[1].animation.lastAnimationName=="8")
                        {
    					   finishAniList[1].animation.Play("9",-1);
                           StartCoroutine(showTouchNumBubble(bubbleIndex+1,collider2Ds[i].gameObject));
    					   StartCoroutine(showNextBubble());
    					   collider2Ds[i].gameObject.GetComponent<BoxCollider2D>().enabled=false;
                        }
    				}else if(collider2Ds[i].gameObject.name.StartsWith("target_3")){
    					//disable boxcollider
    					isTouched = false;
                        if(finishAniList[2].animation.lastAnimationName=="8")
                        {
    					   finishAniList[2].animation.Play("9",-1);
                           StartCoroutine(showTouchNumBubble(bubbleIndex+1,collider2Ds[i].gameObject));
    					   StartCoroutine(showNextBubble());
    					   collider2Ds[i].gameObject.GetComponent<BoxCollider2D>().enabled=false;
    					}
    				}else if(collider2Ds[i].gameObject.name.StartsWith("target_4")){
    					//disable boxcollider
    					isTouched = false;
                        if(finishAniList[3].animation.lastAnimationName=="8")
                        {
    					   finishAniList[3].animation.Play("9",-1);
                           StartCoroutine(showTouchNumBubble(bubbleIndex+1,collider2Ds[i].gameObject));
    					   StartCoroutine(showNextBubble());
    					   collider2Ds[i].gameObject.GetComponent<BoxCollider2D>().enabled=false;
    					}
    				}else if(collider2Ds[i].gameObject.name.StartsWith("target_5")){
    					//disable boxcollider
    					isTouched = false;
                        if(finishAniList[4].animation.lastAnimationName=="8")
                        {
    					   finishAniList[4].animation.Play("9",-1);
                           StartCoroutine(showTouchNumBubble(bubbleIndex+1,collider2Ds[i].gameObject));
    					   StartCoroutine(showNextBubble());
    					   collider2Ds[i].gameObject.GetComponent<BoxCollider2D>().enabled=false;
    					}
    				}else if(collider2Ds[i].gameObject.name.StartsWith("target_6")){
    					//disable boxcollider
    					isTouched = false;
                        if(finishAniList[5].animation.lastAnimationName=="8")
                        {
    					   finishAniList[5].animation.Play("9",-1);
                           StartCoroutine(showTouchNumBubble(bubbleIndex+1,collider2Ds[i].gameObject));
    					   StartCoroutine(showNextBubble());
    					   collider2Ds[i].gameObject.GetComponent<BoxCollider2D>().enabled=false;
                        }
    				}else if(collider2Ds[i].gameObject.name.StartsWith("target_7")){
    					//disable boxcollider
    					isTouched = false;
                        if(finishAniList[6].animation.lastAnimationName=="8")
                        {
    					   finishAniList[6].animation.Play("9",-1);
                           StartCoroutine(showTouchNumBubble(bubbleIndex+1,collider2Ds[i].gameObject));
    					   StartCoroutine(showNextBubble());
    					   collider2Ds[i].gameObject.GetComponent<BoxCollider2D>().enabled=false;
    					}
    				}else if(collider2Ds[i].gameObject.name.StartsWith("target_8")){
    					//disable boxcollider
    					isTouched = false;
                        if(finishAniList[7].animation.lastAnimationName=="8")
                        {
    					   finishAniList[7].animation.Play("9",-1);
                           StartCoroutine(showTouchNumBubble(bubbleIndex+1,collider2Ds[i].gameObject));
    					   StartCoroutine(showNextBubble());
    					   collider2Ds[i].gameObject.GetComponent<BoxCollider2D>().enabled=false;
    					}
    				}else if(collider2Ds[i].gameObject.name.StartsWith("target_9")){
    					//disable boxcollider
    					isTouched = false;
                        if(finishAniList[8].animation.lastAnimationName=="8")
                        {
    					   finishAniList[8].animation.Play("9",-1);
                           StartCoroutine(showTouchNumBubble(bubbleIndex+1,collider2Ds[i].gameObject));
    					   StartCoroutine(showNextBubble());
    					   collider2Ds[i].gameObject.GetComponent<BoxCollider2D>().enabled=false;
    					}
    				}
    			}
    		}
    	}
    }
}
