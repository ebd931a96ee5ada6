/*
 * Runs a tracing exercise for the numeral three: four WritePath strokes under parts are filled in
 * order, either by dragging over the object named collider or by a looping auto-fill
 * demonstration. writeIndex selects the current stroke, and pathIndex selects the iTween path that
 * moveItem follows on the first two strokes. Each stroke reports back through OnFillComplete,
 * OnReset and OnResetComplete, which advance to the next stroke, carry moveItem along a rewinding
 * fill, or step back one stroke. Lifting the finger or leaving the collider rewinds the current
 * stroke, and rewinding the second stroke of a pair also rewinds the first. After the fourth
 * stroke the flower animation plays and the scene moves on.
 */
using System.Collections;
using System.Collections.Generic;

using UnityEngine;
using DragonBones;

public class Num3Manager : BaseNumManager
{
	private GameObject items;

	private GameObject touchObject;

	/// <summary>
	/// True from a press on the collider until release; while it is set, Update drives the fill
	/// toward the pointer each frame.
	/// </summary>
	private bool isTouched = false;

	/// <summary>
	/// Set while the current stroke rewinds, and cleared again by Play. It blocks new presses and
	/// repeated rewinds.
	/// </summary>
	private bool resetting = false;

	private int stepIndex;
	private int totalStep;

	private WritePath writePath;
	/// <summary>
	/// Index of the current stroke in partList, from 0 to 3; the value 4 means every stroke is
	/// done.
	/// </summary>
	private int writeIndex;

    private GameObject moveItem;

    protected string ItemIdleAnimName;
    protected string ItemMoveAnimName;

    private IList<WritePath> partList;
    private GameObject paths;
    private IList<Vector3[]> pathList;
    private int pathIndex;
    
    /// <summary>
    /// True while the auto-fill demonstration coroutine is running, so Guide does not start a
    /// second one.
    /// </summary>
    private bool isGuiding;

    private GameObject flower;
    private UnityArmatureComponent flowerArmature;

    // Use this for initialization
    void Start ()
	{
		BaseStart(3);

        moveItem = area1.transform.Find("moveItem").gameObject;

        flower = GameObject.Find("flower");
        flowerArmature = flower.GetComponent<UnityArmatureComponent>();
        flowerArmature.AddEventListener(EventObject.COMPLETE, flowerEventHandler);

        partList = new List<WritePath>();
		for(int i = 0; i < parts.transform.childCount; i++)
		{
			GameObject o = parts.transform.GetChild(i).gameObject;
            WritePath writePath = o.GetComponent<WritePath>();
			if (writePath != null)
			{
                writePath.OnFillComplete = OnFillComplete;
                writePath.OnResetComplete = OnResetComplete;
                // Only the first two strokes get OnReset, so moveItem follows only their rewinds.
                if(i < 2)
                {
                    writePath.OnReset = OnReset;
                }
            }
            // Added even when null, so that list positions stay aligned with child order and with
            // writeIndex.
            partList.Add(writePath);
        }

        pathList = new List<Vector3[]>();
        paths = GameObject.Find("paths");
        for (int i = 0; i < paths.transform.childCount; i++)
        {
            GameObject o = paths.transform.GetChild(i).gameObject;
            iTweenPath iTPath = o.GetComponent<iTweenPath>();
            if (iTPath != null)
            {
                pathList.Add(iTPath.nodes.ToArray());
            }
        }
    }

    protected override void BeginPlay()
    {
        base.BeginPlay();
        Play();

        PlayAudioDub("num3/num3_dub1", false);
    }

    private void Play()
    {
        resetting = false;
        writePath = partList[writeIndex];
		writePath.EnableFill = true;
        Guide();
    }

    private void Guide()
    {
        if (isGuiding)
        {
            return;
        }
        // Only strokes 0 and 2, which open each pair, get a demonstration; strokes 1 and 3 carry
        // on from them while the finger stays down.
        if (writeIndex == 0 || writeIndex == 2)
        {
            StartCoroutine(AutoFillCoroutine());
        }
    }

    private void StopGuide()
    {
        isGuiding = false;
        // StopAllCoroutines ends every coroutine this component started, not only the
        // demonstration.
        StopAllCoroutines();
    }

    private IEnumerator AutoFillCoroutine()
    {
        isGuiding = true;
        yield return new WaitForSeconds(1.5f);
        writePath.Fill(0f);
        if (writeIndex < 2)
        {
            moveItem.SetActive(true);
        }
        // Fills up to 0.35 in steps of 0.005, about 70 steps, so only part of the stroke is shown
        // before it rewinds.
        while (writePath.fillAmount < 0.35f)
        {
            writePath.fillAmount += 0.005f;
            writePath.Fill(writePath.fillAmount);
            if (writeIndex < 2)
            {
                iTween.PutOnPath(moveItem, pathList[pathIndex], writePath.fillAmount);
            }
            yield return new WaitForSeconds(0.001f);
        }
        if (writeIndex < 2)
        {
            moveItem.SetActive(false);
        }
        // Rewinding runs through OnResetComplete, which calls Play and so Guide; isGuiding is
        // still true, so that does not start a second coroutine.
        GoOriginal();
        yield return new WaitForSeconds(1.5f);
        // Runs the demonstration again, so it keeps looping until StopGuide ends it.
        yield return AutoFillCoroutine();
    }
	
	// Update is called once per frame
	void Update ()
	{
        // A press counts only when no teaching, scene change, touch or rewind is under way.
        if (Input.GetMouseButtonDown (0))
		{
            if (isTeaching)
			{
				return;
			}

			if(playNextArea)
			{
				return;
			}

			if (isTouched)
			{
				return;
			}

			if(resetting)
			{
				return;
			}

			var hit2D = Physics2D.Raycast (Camera.main.ScreenToWorldPoint (Input.mousePosition), Vector2.zero);
			if (hit2D.collider != null && hit2D.collider.gameObject.name  == "collider")
			{
                // Strokes 0 and 1 show moveItem with the looping shovel sound; strokes 2 and 3
                // play the water sound instead.
                if (writeIndex < 2)
                {
                    moveItem.SetActive(true);
                    PlayAudioEffect("num3/shovel", true);
                }
                else if (writeIndex < 4)
                {
                    PlayAudioEffect("num3/water", true);
                }
				isTouched = true;
			}

		}
        else if (Input.GetMouseButtonUp (0))
		{
            if (isTeaching)
			{
				return;
			}
			// Once all four strokes are done, releases are ignored.
			if (writeIndex > 3)
			{
				return;
			}

            audioEffects.Stop();
            moveItem.SetActive(false);
            // The resetting check keeps a rewind already in progress from being restarted on
            // release.
            if (isTouched && !resetting)
			{
				GoOriginal();
			}

			isTouched = false;
		}

		if(isTouched)
		{
			if(resetting)
			{
				return;
			}

			if(playNextArea)
			{
				return;
			}
           
            RaycastHit2D hit2D = Physics2D.Raycast(Camera.main.ScreenToWorldPoint(Input.mousePosition), Vector2.zero);
			if ( hit2D.collider != null && hit2D.collider.gameObject.name  == "collider")
			{
                // A real drag takes over from the demonstration.
                if (isGuiding)
                {
                    StopGuide();
                }
                Vector3 pos = Camera.main.ScreenToWorldPoint(Input.mousePosition);
				writePath.Fill(pos);
                if (writeIndex < 2)
                {
                    moveItem.transform.position = new Vector3(pos.x, pos.y, 0f);
                }
			}
			else
			{
                // Dragging off the collider while the finger is held rewinds the stroke.
                if (!resetting)
                {
                    GoOriginal();
                }
			}
		}
	}

	private void GoOriginal()
	{
		if(playNextArea)
		{
			return;
		}
        // A finished stroke is never rewound.
        if (writePath.completed)
        {
            return;
        }
        resetting = true;
        if (!writePath.completed)
		{
			writePath.Reset ();
		} 
		else 
		{
			resetting = false;
		}

	}

    private void OnFillComplete(GameObject o)
    {
        // A stroke that opens a pair and completes while no finger is down is undone: its
        // completed flag is cleared so that GoOriginal will rewind it.
        if (writeIndex == 0 || writeIndex == 2)
        {
            if (!isTouched)
            {
                writePath.completed = false;
                GoOriginal();
                return;
            }
        }
        writeIndex++;
        pathIndex++;

        if (writeIndex == 4)
        {
            PlayFlower();
        }
        else if(writeIndex == 2)
        {
            // Clearing isTouched here means the player must press again to start stroke 2.
            isTouched = false;
            PlayAudioDub("num3/num3_dub2", false);
            Play();
        }
        else
        {
            Play();
        }
    }

    private void OnReset(float fillAmount)
    {
        iTween.PutOnPath(moveItem, pathList[pathIndex], fillAmount);
    }

    private void OnResetComplete(GameObject o)
    {
        // Rewinding stroke 1 chains into rewinding stroke 0, and that second completion, with
        // writeIndex at 0, reaches Play. Stroke 3 falls back to stroke 2 in the same way.
        if (writeIndex == 1)
        {
            writeIndex = 0;
            pathIndex = 0;
            partList[writeIndex].Reset();
        }
        else if (writeIndex == 3)
        {
            writeIndex = 2;
            pathIndex = 0;
            partList[writeIndex].Reset();
        }
        else
        {
            Play();
        }
    }

    private void iTweenOncomplete(string param)
    {
        iTweenComplete(param);
    }

    #region Flower
    private void PlayFlower()
    {
        // Blocks input and rewinds while the flower and the closing dub play.
        playNextArea = true;
        flowerArmature.animation.Play("2", -1);
        PlayAudioEffect("num3/flower", false);
    }

    private void flowerEventHandler(string type, EventObject eventObject)
    {
        switch (type)
        {
            case EventObject.COMPLETE:
                // Only the end of animation 2 starts animation 4, the closing dub and, after that
                // dub, PlayNextArea.
                if (eventObject.animationState.name == "2")
                {
                    flowerArmature.animation.Play("4", -1);
                    PlayAudioDubAndCallback("num3/num3_dub3", ()=>
                    {
                        StartCoroutine(PlayNextArea());
                    });
                }
                break;
        }
    }
    #endregion
}
