/*
 * Runs a scripted addition tutorial. A train rolls in, the player taps vegetables from two piles
 * to load them into two carriages, and number bubbles then build and read out "num1 + num2 = sum"
 * before the train leaves. Start looks up the scene objects, picks two different vegetable kinds
 * at random, sets the digit sprites and spawns the piles trimmed to the counts, then launches
 * Begin. The gameStatus field gates Update's taps: Begin opens carriage 1, FinishNum1 opens
 * carriage 2, and FinishNum2 closes input and chains into Finish, which ends in RemoveGuide. Every
 * hard-coded position is offset by the camera position captured in Start.
 */
using DragonBones;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

public class Guide2 : MonoBehaviour
{

    private string fruitName;
    private string armatureName;
    /// <summary>
    /// Number of vegetables for carriage 1, read from LevelSceneHelper.GuideNum1 in Start; it also
    /// picks the first bubble's sprite and voice clip, and num1 + num2 picks the third bubble's.
    /// </summary>
    private int num1;
    private int num2;
    /// <summary>
    /// Y, relative to the camera, where the three number bubbles and the operator and equal bubbles
    /// stop after rising; set to 2.52 in Start.
    /// </summary>
    private float bubbleEndY;
    private GameObject train;
    private UnityArmatureComponent armatureLocomotive;
    private UnityArmatureComponent armatureWheels;
    private UnityArmatureComponent armatureSmoke;
    private UnityArmatureComponent armatureCarriage1;
    private UnityArmatureComponent armatureCarriage2;
    private UnityArmatureComponent armatureCarriage3;
    private UnityArmatureComponent armatureCarriage4;
    private string vegetable1Name;
    private string vegetable2Name;
    private AudioSource audioDub;
    private AudioSource audioEffects;
    private GameObject bubbleNum1;
    private GameObject bubbleNum2;
    private GameObject bubbleNum3;
    private GameObject bubbleOperator;
    private GameObject bubbleEqual;
    /// <summary>
    /// One-based index of the vegetable being loaded into carriage 1, compared with num1 after each
    /// load; it starts at 1 in Start.
    /// </summary>
    private int clickNum1;
    private int clickNum2;
    /// <summary>
    /// Pointer placed over the pile to tap next; a correct tap hides it and ShowHint shows it
    /// again.
    /// </summary>
    private GameObject hint;
    /// <summary>
    /// Update only starts a load in CanClickCarriage1 or CanClickCarriage2, so taps in None,
    /// ShowNum1, ShowNum2 or Complete do nothing.
    /// </summary>
    private enum GameStatus
    {
        None,
        CanClickCarriage1,
        ShowNum1,
        CanClickCarriage2,
        ShowNum2,
        Complete,
    }
    private GameStatus gameStatus;
    /// <summary>
    /// Camera X and Y at Start, added to every fixed coordinate so the layout follows wherever the
    /// camera sits.
    /// </summary>
    private float offsetX;
    private float offsetY;
    // Start is called before the first frame update
    void Start()
    {
        train=GameObject.Find("train");
        armatureLocomotive = GameObject.Find("locomotive").GetComponent<UnityArmatureComponent>();
        armatureWheels= GameObject.Find("wheels").GetComponent<UnityArmatureComponent>();
        armatureSmoke= GameObject.Find("smoke").GetComponent<UnityArmatureComponent>();
        armatureCarriage1 = GameObject.Find("carriage1").GetComponent<UnityArmatureComponent>();
        armatureCarriage2 = GameObject.Find("carriage2").GetComponent<UnityArmatureComponent>();
        armatureCarriage3 = GameObject.Find("carriage3").GetComponent<UnityArmatureComponent>();
        armatureCarriage4 = GameObject.Find("carriage4").GetComponent<UnityArmatureComponent>();

        // FinishNum2 later plays locomotive animation "5", and this listener switches it back to
        // looping "1" once "5" completes.
        armatureLocomotive.AddEventListener(DragonBones.EventObject.COMPLETE, locomotiveDelegate);

        bubbleNum1=GameObject.Find("bubbleNum1");
        bubbleNum2 = GameObject.Find("bubbleNum2");
        bubbleNum3 = GameObject.Find("bubbleNum3");
        bubbleOperator = GameObject.Find("bubbleOperator");
        bubbleEqual =GameObject.Find("bubbleEqual");
        hint = GameObject.Find("hint");

        audioDub = GameObject.Find("GuideAudioDub").GetComponent<AudioSource>();
        audioEffects = GameObject.Find("GuideAudioEffects").GetComponent<AudioSource>();

        // Centres the guide root on the camera with z forced to 0, so the piles parented to it sit
        // in camera space.
        this.gameObject.transform.position = new Vector3(Camera.main.transform.position.x,Camera.main.transform.position.y,0);
        offsetX = Camera.main.transform.position.x;
        offsetY = Camera.main.transform.position.y;

        bubbleEndY = 2.52f;
        clickNum1 = 1;
        clickNum2 = 1;
        // Shuffles {0,1,2}. Entries 0 and 2 are different indices, so the two kinds always differ;
        // for example, [2,0,1] gives tomato then eggplant, and the middle entry goes unused.
        List<int> fruitNum = new List<int>(3);
        fruitNum.Add(0);
        fruitNum.Add(1);
        fruitNum.Add(2);
        fruitNum = SortRandom(fruitNum);
        string[] fruitArray= { "corn", "eggplant","tomato" };
        vegetable1Name = fruitArray[fruitNum[0]];
        vegetable2Name = fruitArray[fruitNum[2]];


        // Each count also names resources: "Sprites/guide/guide_num" + n, "Audios/Guide/num_" + n,
        // and the sum's sprite and clip.
        num1 = LevelSceneHelper.GuideNum1;
        num2 = LevelSceneHelper.GuideNum2;

        // These three need num1, num2 and both vegetable names, so they must stay after the lines
        // that set them.
        InitOperator();
        InitNum1();
        InitNum2();

        StartCoroutine(Begin());
    }

    /// <summary>
    /// Runs on every COMPLETE event of the locomotive armature; only the end of animation "5"
    /// triggers the return to the looping "1".
    /// </summary>
    private void locomotiveDelegate(string type, EventObject eventObject)
    {
        if (eventObject.animationState.name == "5")
        {
            armatureLocomotive.animation.Play("1", -1);
        }
    }

    // Update is called once per frame
    void Update()
    {
        if (Input.GetMouseButtonDown(0))
        {
            // A zero-length ray from the tap's world point works as a point test, returning the 2D
            // collider under the finger.
            RaycastHit2D hit2d = Physics2D.Raycast(Camera.main.ScreenToWorldPoint(Input.mousePosition), Vector2.zero);
            if (hit2d.collider != null)
            {
                Debug.Log("hit2d.collider.name"+hit2d.collider.name);
                // Taps on the background collider are dropped before the state check.
                if (hit2d.collider.name == "guide_bg1")
                {
                    return;
                }
                // Each qualifying tap starts its own coroutine, so several vegetables can be
                // moving at once; taps on other objects are filtered inside ClickCarriage1 and
                // ClickCarriage2 by name.
                if (gameStatus == GameStatus.CanClickCarriage1)
                {                    
                    StartCoroutine(ClickCarriage1(hit2d.collider.gameObject));
                }
                else if (gameStatus == GameStatus.CanClickCarriage2)
                {
                    StartCoroutine(ClickCarriage2(hit2d.collider.gameObject));
                }

            }
        }
    }

    /// <summary>
    /// Loads one tapped vegetable of the first kind into carriage 1. It accepts any collider whose
    /// name starts with vegetable1Name and ignores the rest. On the num1-th load, it hands over to
    /// FinishNum1.
    /// </summary>
    IEnumerator ClickCarriage1(GameObject colliderObject)
    {
        if (colliderObject.name.StartsWith(vegetable1Name))
        {            
            hint.SetActive(false);

            // Tomato objects are expected to carry a CircleCollider2D and the others a
            // BoxCollider2D; disabling it stops the same vegetable from being tapped again.
            if (vegetable1Name == "tomato")
            {
                colliderObject.GetComponent<CircleCollider2D>().enabled = false;
            }
            else
            {
                colliderObject.GetComponent<BoxCollider2D>().enabled = false;
            }

            // Random x in [-0.74, 0.03] scatters the vegetables across carriage 1, all at y -2.53.
            float xIndex = UnityEngine.Random.Range(-0.74f, 0.03f);
            Vector3 targetPos=new Vector3(xIndex+offsetX, -2.53f+offsetY, 0f);
            colliderObject.GetComponent<AudioSource>().Play();
            yield return new WaitForMoveTo(colliderObject, gameObject, targetPos, 0.5f, 0, "", iTweenCustom.EaseType.linear, iTweenCustom.LoopType.none);
            armatureCarriage1.animation.Play("4", -1);
            // Waits the full length of carriage animation "4" before switching the carriage to
            // "3".
            yield return new WaitForSeconds(armatureCarriage1.animation.lastAnimationState.totalTime);
            armatureCarriage1.animation.Play("3", -1);
            // Parenting the vegetable to the carriage makes it follow that carriage's transform
            // from then on.
            colliderObject.transform.parent = armatureCarriage1.transform;
			Debug.Log("clickIndex1="+clickNum1+",num1="+num1);
            // Example with num1 = 3: loads 1 and 2 only increment the counter, and the third sees
            // 3 >= 3 and runs FinishNum1 before incrementing.
            if (clickNum1 >= num1)
            {
                yield return FinishNum1();
            }
            clickNum1++;
        }
    }



    /// <summary>
    /// Locks taps, grows bubble 1 from scale zero while it flies from carriage 1 to x -3 at
    /// bubbleEndY, speaks num1, then points the hint at the second pile and opens carriage 2.
    /// </summary>
    IEnumerator FinishNum1()
    {
        gameStatus = GameStatus.ShowNum1;
        yield return new WaitForSeconds(0.3f);
        bubbleNum1.transform.localScale = Vector3.zero;
        bubbleNum1.transform.position=new Vector3(-0.45f+offsetX,-2.06f+offsetY);
        iTweenUtil.ScaleTo(bubbleNum1, gameObject, new Vector3(0.8f, 0.8f, 1), 0.5f, 0, "", iTween.EaseType.linear, iTween.LoopType.none);
        yield return new WaitForMoveTo(bubbleNum1, gameObject, new Vector3(-3+offsetX, bubbleEndY+offsetY, 0), 1f, 0, "", iTweenCustom.EaseType.linear, iTweenCustom.LoopType.none);
        PlayAudio(audioDub, "Guide/num_" + num1);

        GameObject v2 = GameObject.Find(vegetable2Name);
        // The hint goes to the first child of the second pile, which InitNum2 always leaves active
        // when num2 > 0.
        ShowHint(v2.transform.GetChild(0).position);

        gameStatus = GameStatus.CanClickCarriage2;
    }
    /// <summary>
    /// Pops the hint in from scale zero to one over 0.5 seconds, with the appear sound on the
    /// effects source.
    /// </summary>
    private void ShowHint(Vector3 position)
    {
        hint.transform.position = position;
        hint.SetActive(true);
        hint.transform.localScale = Vector3.zero;
        PlayAudio(audioEffects, "Guide/guide_appear");
        iTweenUtil.ScaleTo(hint, gameObject, Vector3.one, 0.5f, 0, "", iTween.EaseType.linear, iTween.LoopType.none);
    }
    /// <summary>
    /// Mirrors ClickCarriage1 for the second kind and carriage 2, with drops scattered over x in
    /// [1.0, 1.86].
    /// </summary>
    IEnumerator ClickCarriage2(GameObject colliderObject)
    {        
        if (colliderObject.name.StartsWith(vegetable2Name))
        {
            hint.SetActive(false);
            if (vegetable2Name == "tomato")
            {
                colliderObject.GetComponent<CircleCollider2D>().enabled = false;
            }
            else
            {
                colliderObject.GetComponent<BoxCollider2D>().enabled = false;
            }

            float xIndex = UnityEngine.Random.Range(1.0f, 1.86f);
            Vector3 targetPos = new Vector3(xIndex+offsetX, -2.53f+offsetY, 0);
            colliderObject.GetComponent<AudioSource>().Play();
            yield return new WaitForMoveTo(colliderObject, gameObject, targetPos, 0.5f, 0, "", iTweenCustom.EaseType.linear, iTweenCustom.LoopType.none);
            armatureCarriage2.animation.Play("4", -1);
            yield return new WaitForSeconds(armatureCarriage2.animation.lastAnimationState.totalTime);
            armatureCarriage2.animation.Play("3", -1);
            colliderObject.transform.parent = armatureCarriage2.transform;
            // On the num2-th load, status is set to Complete at once and then to ShowNum2 by
            // FinishNum2; both block further taps.
            if (clickNum2 >= num2)
            {                
                gameStatus = GameStatus.Complete;
                yield return FinishNum2();
            }
            clickNum2++;
        }
    }
    /// <summary>
    /// Flies bubble 2 to the middle slot (x 0), raises the operator and equal bubbles, then flies
    /// bubble 3 to x 3 while the locomotive plays "5". It holds 1.5 seconds before Finish.
    /// </summary>
    IEnumerator FinishNum2()
    {
        gameStatus = GameStatus.ShowNum2;
        yield return new WaitForSeconds(0.3f);
        bubbleNum2.transform.localScale = Vector3.zero;
        bubbleNum2.transform.position = new Vector3(1.43f+offsetX, -2.06f+offsetY);
        iTweenUtil.ScaleTo(bubbleNum2, gameObject, new Vector3(0.8f, 0.8f, 1), 0.5f, 0, "", iTween.EaseType.linear, iTween.LoopType.none);
        yield return new WaitForMoveTo(bubbleNum2, gameObject, new Vector3(0+offsetX, bubbleEndY+offsetY, 0), 1, 0, "", iTweenCustom.EaseType.linear, iTweenCustom.LoopType.none);
        PlayAudio(audioDub, "Guide/num_" + num2);
        gameStatus = GameStatus.Complete;
        yield return new WaitForSeconds(0.5f);
        // The operator and equal bubbles keep their current x and only rise to bubbleEndY.
        iTweenUtil.MoveTo(bubbleOperator, gameObject, new Vector3(bubbleOperator.transform.position.x, bubbleEndY+offsetY, 0), 0.5f, 0, "", iTween.EaseType.linear, iTween.LoopType.none);
        iTweenUtil.MoveTo(bubbleEqual, gameObject, new Vector3(bubbleEqual.transform.position.x, bubbleEndY+offsetY, 0), 0.5f, 0, "", iTween.EaseType.linear, iTween.LoopType.none);
        yield return new WaitForSeconds(0.5f);
        PlayAudio(audioEffects, "Guide/guide_train_call");
        armatureLocomotive.animation.Play("5", -1);
        bubbleNum3.transform.localScale = Vector3.zero;
        bubbleNum3.transform.position = new Vector3(-3.8f+offsetX, -1.69f+offsetY);
        iTweenUtil.ScaleTo(bubbleNum3, gameObject, new Vector3(0.8f, 0.8f, 1), 0.5f, 0, "", iTween.EaseType.linear, iTween.LoopType.none);
        yield return new WaitForMoveTo(bubbleNum3, gameObject, new Vector3(3+offsetX, bubbleEndY+offsetY, 0), 1f, 0, "", iTweenCustom.EaseType.linear, iTweenCustom.LoopType.none);
        // Example: num1 = 2 and num2 = 3 play "Guide/num_5".
        PlayAudio(audioDub, "Guide/num_" +(num1+num2));        
        yield return new WaitForSeconds(1.5f);
        yield return Finish();
    }


    /// <summary>
    /// Reads the equation aloud one piece at a time. Each step plays a bubble's animation "2" and a
    /// clip, then waits audioDub.clip.length, which is the clip PlayAudio just loaded, so the parts
    /// never overlap. Afterwards the train drives off to x -14.52 and the guide is removed.
    /// </summary>
    IEnumerator Finish()
    {
        yield return new WaitForSeconds(0.3f);
        bubbleNum1.transform.Find("anim").GetComponent<UnityArmatureComponent>().animation.Play("2", -1);
        PlayAudio(audioDub, "Guide/num_" + num1);


        yield return new WaitForSeconds(audioDub.clip.length);

        bubbleOperator.transform.Find("bubbleAnim").GetComponent<UnityArmatureComponent>().animation.Play("2", -1);
        PlayAudio(audioDub, "Guide/dub_add");
        yield return new WaitForSeconds(audioDub.clip.length);
        

        bubbleNum2.transform.Find("anim").GetComponent<UnityArmatureComponent>().animation.Play("2", -1);
        PlayAudio(audioDub, "Guide/num_" +num2);
        yield return new WaitForSeconds(audioDub.clip.length);

        bubbleEqual.transform.Find("bubbleAnim").GetComponent<UnityArmatureComponent>().animation.Play("2", -1);
        PlayAudio(audioDub, "Guide/dub_equal");
        yield return new WaitForSeconds(audioDub.clip.length);

        bubbleNum3.transform.Find("anim").GetComponent<UnityArmatureComponent>().animation.Play("2", -1);
        PlayAudio(audioDub, "Guide/num_" + (num1+num2));
        yield return new WaitForSeconds(audioDub.clip.length);


        yield return new WaitForSeconds(0.3f);

        yield return new WaitForMoveTo(train, gameObject, new Vector3(-14.52f+offsetX,-2.49f+offsetY,0), 0f, 3.5f, "", iTweenCustom.EaseType.linear, iTweenCustom.LoopType.none);

        RemoveGuide();
    }

    /// <summary>
    /// After a 0.5 second pause, drives the train in with its sound and stops the sound on arrival.
    /// It then hides the smoke, sets the idle animations and opens carriage 1, and half a second
    /// later shows the hint on the first pile.
    /// </summary>
    IEnumerator Begin()
    {
        yield return new WaitForSeconds(0.5f);
        PlayAudio(audioEffects, "Guide/guide_train");
        yield return new WaitForMoveTo(train, gameObject, new Vector3(0.61f+offsetX,-2.49f+offsetY), 0f, 3.5f, "", iTweenCustom.EaseType.linear, iTweenCustom.LoopType.none);
        audioEffects.Stop();
        armatureSmoke.gameObject.SetActive(false);
        armatureLocomotive.animation.Play("1", -1);
        armatureWheels.animation.Play("2", -1);
        gameStatus = GameStatus.CanClickCarriage1;

        yield return new WaitForSeconds(0.5f);

        GameObject v1 = GameObject.Find(vegetable1Name);
        ShowHint(v1.transform.GetChild(0).position);
    }

    /// <summary>
    /// Sets the digit sprite on each of the three number bubbles: num1, num2 and their sum. For
    /// example, 2 and 3 load guide_num2, guide_num3 and guide_num5.
    /// </summary>
    private void InitOperator()
    {
        Sprite numSprite = Resources.Load<Sprite>("Sprites/guide/guide_num" + num1);
        bubbleNum1.transform.Find("num").GetComponent<SpriteRenderer>().sprite = numSprite;
        Sprite numSprite2 = Resources.Load<Sprite>("Sprites/guide/guide_num" + num2);
        bubbleNum2.transform.Find("num").GetComponent<SpriteRenderer>().sprite = numSprite2;
        Sprite numSprite3 = Resources.Load<Sprite>("Sprites/guide/guide_num" + (num1 + num2));
        bubbleNum3.transform.Find("num").GetComponent<SpriteRenderer>().sprite = numSprite3;
    }
    /// <summary>
    /// Spawns the first pile, renames it to vegetable1Name and parents it to the guide. Renaming
    /// drops Unity's "(Clone)" suffix, so GameObject.Find(vegetable1Name) in Begin locates it.
    /// </summary>
    private void InitNum1()
    {
        GameObject fruit1 = Instantiate(Resources.Load<GameObject>("Prefabs/guide/"+vegetable1Name));
        fruit1.transform.position=new Vector3( -2.74f+ offsetX, 0.4f + offsetY);
        fruit1.name=vegetable1Name;
        fruit1.transform.parent = this.gameObject.transform;

        // Keeps only the first num1 children visible; a prefab with 5 children and num1 = 3 hides
        // children 3 and 4.
        for (int i = 0; i < fruit1.transform.childCount; i++)
        {
            if(i>=num1)
                fruit1.transform.GetChild(i).gameObject.SetActive(false);
        }
    }
    private void InitNum2()
    {
        // Same as InitNum1 for the second kind, placed at x 2.74 instead of -2.74.
        GameObject fruit2 = Instantiate(Resources.Load<GameObject>("Prefabs/guide/" + vegetable2Name));
        fruit2.transform.position=new Vector3( 2.74f+ offsetX,0.4f + offsetY);
        fruit2.name = vegetable2Name;
        fruit2.transform.parent = this.gameObject.transform;
        for (int i = 0; i < fruit2.transform.childCount; i++)
        {
            if (i >= num2)
                fruit2.transform.GetChild(i).gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// Stops the source, swaps in the clip loaded from "Audios/" + audioPath and plays it; when a
    /// callback is given, it runs after one clip length via AudioEffectCallback.
    /// </summary>
    private void PlayAudio(AudioSource audioSource, string audioPath, Action callback = null, bool loop = false)
    {
        audioSource.loop = false;
        audioSource.Stop();
        audioSource.clip = Resources.Load<AudioClip>("Audios/" + audioPath);
        audioSource.loop = loop;
        audioSource.Play();
        if (callback != null)
        {
            StartCoroutine(AudioEffectCallback(audioSource.clip.length, callback));
        }
    }

    IEnumerator AudioEffectCallback(float time, Action callback)
    {
        yield return new WaitForSeconds(time);
        callback();
    }
    /// <summary>
    /// Swaps each index with a random index in [0, Count) in place and returns the same list. Since
    /// only swaps happen, the result is always a permutation of the input.
    /// </summary>
    private List<int> SortRandom(List<int> collection)
    {
        for (int i = 0; i < collection.Count; i++)
        {
            int t = collection[i];
            int r = UnityEngine.Random.Range(0, collection.Count);
            collection[i] = collection[r];
            collection[r] = t;
        }
        return collection;
    }

    /// <summary>
    /// UI点击返回
    /// </summary>
    public void ClickBack()
    {
        // Leaves the guide at any point through the same exit as finishing it.
        RemoveGuide();
    }


    /// <summary>
    /// 移除引导
    /// </summary>
    private void RemoveGuide()
    {
		// When LevelSceneHelper.IsKouJue is set, it loads Scene_koujue_add and returns without
		// destroying anything. Otherwise it re-enables audio sources, shows the back button and
		// destroys the guide.
		if(LevelSceneHelper.IsKouJue)
		{
		    if(LevelSceneHelper.GuideType==1)
		    {
                SceneManager.LoadScene("Scene_koujue_add");
		    }
		    else
		    {
				SceneManager.LoadScene("Scene_koujue_add");
            }
            return;
		}	


        // FindObjectsOfType only returns objects that are active, so sources on inactive objects
        // stay as they are.
        AudioSource[] audioSources = FindObjectsOfType<AudioSource>();
        GameManager.Instance.ShowBtnBack();
        for (int i = 0; i < audioSources.Length; i++)
        {
            audioSources[i].enabled = true;
        }
        Destroy(gameObject);
    }
}
