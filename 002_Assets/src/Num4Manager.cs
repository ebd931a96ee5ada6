/*
 * Runs a tracing exercise for the numeral four in six WritePath strokes, filled in order by
 * dragging from the current start collider along its stroke collider. Strokes 0, 2, 3 and 5 get a
 * looping auto-fill demonstration. Strokes form the groups 0–1, 2, 3–4 and 5: within a group the
 * finger stays down, and each new group needs a fresh press. Each finished stroke switches which
 * start and stroke collider pair is live. From stroke 3 on, the sleigh rides iTween paths with the
 * fill and is shown, turned, shrunk and restored by tweens between strokes. Lifting the finger or
 * leaving the colliders rewinds the current stroke; rewinding stroke 1 or 4 steps back to stroke 0
 * or 3. Finishing stroke 5 plays the closing dub and moves on to the next area.
 */
using System.Collections;
using System.Collections.Generic;

using UnityEngine;
using DragonBones;

public class Num4Manager : BaseNumManager {

    private GameObject sleigh;

    private GameObject items;

	private GameObject touchObject;

	/// <summary>
	/// True from a press on the start collider until release or the end of a group; while it is
	/// set, Update fills toward the pointer.
	/// </summary>
	private bool isTouched = false;

	/// <summary>
	/// Set while the current stroke rewinds, and cleared by Play; it blocks new presses and
	/// repeated rewinds.
	/// </summary>
	private bool resetting = false;

	/// <summary>
	/// Index of the current stroke in partList, from 0 to 5.
	/// </summary>
	private int writeIndex;
    private GameObject curPart;
    private bool writeEnd;

    private UnityArmatureComponent armatureMoveItem;

    protected string ItemIdleAnimName;
    protected string ItemMoveAnimName;

    private GameObject strokes1;
    private GameObject strokes2;
    private GameObject start1;
    private GameObject start2;
    /// <summary>
    /// Names of the colliders that accept the current stroke: a press must land on startName, and a
    /// drag may continue over either startName or strokesName.
    /// </summary>
    private string startName;
    private string strokesName;

    private WritePath writePath;
    private IList<WritePath> partList;
    private GameObject paths;
    private IList<Vector3[]> pathList;
    /// <summary>
    /// Selects the sleigh path: 0 for stroke 3, 1 for stroke 4 and 2 for stroke 5, as advanced in
    /// OnFillComplete.
    /// </summary>
    private int pathIndex;

    private bool isGuiding;

    // Use this for initialization
    void Start ()
    {
        BaseStart(4);

        strokes1 = GameObject.Find("strokes1");
        strokes2 = GameObject.Find("strokes2");
        start1 = GameObject.Find("start1");
        start2 = GameObject.Find("start2");
        sleigh = GameObject.Find("sleigh");

        partList = new List<WritePath>();
        for (int i = 0; i < parts.transform.childCount; i++)
        {
            GameObject o = parts.transform.GetChild(i).gameObject;
            WritePath writePath = o.GetComponent<WritePath>();
            if (writePath != null)
            {
                writePath.OnFillComplete = OnFillComplete;
                writePath.OnResetComplete = OnResetComplete;
                // Only strokes after index 2 get OnReset, so the sleigh follows only their
                // rewinds.
                if (i > 2)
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
        writeIndex = 0;

        startName = "start1";
        strokesName = "strokes1";
    }

    protected override void BeginPlay()
    {
        base.BeginPlay();
        Play();

        PlayAudioDub("num4/num4_dub1", false);
    }

    private void Play()
    {
        writePath = partList[writeIndex];
        writePath.EnableFill = true;
        resetting = false;
        Guide();
    }

    private void Guide()
    {
        if (isGuiding)
        {
            return;
        }
        // Strokes 1 and 4 get no demonstration; they follow on from strokes 0 and 3 while the
        // finger stays down.
        if (writeIndex != 1 && writeIndex != 4)
        {
            StartCoroutine(AutoFillCoroutine());
        }
    }

    private void StopGuide()
    {
        isGuiding = false;
        StopAllCoroutines();
    }

    private IEnumerator AutoFillCoroutine()
    {
        isGuiding = true;
        yield return new WaitForSeconds(1.5f);
        writePath.Fill(0f);
        // Fills up to 0.3 in steps of 0.01, then drains back in steps of 0.02: about 30 steps up
        // and 15 down. The demonstration unwinds the fill itself and never calls Reset.
        while (writePath.fillAmount < 0.3f)
        {
            writePath.fillAmount += 0.01f;
            writePath.Fill(writePath.fillAmount);
            if (writeIndex == 3 || writeIndex == 5)
            {
                // The sleigh is placed on the path only while fillAmount is above zero.
                if (writePath.fillAmount > 0f)
                {
                    iTween.PutOnPath(sleigh, pathList[pathIndex], writePath.fillAmount);
                }
            }
            yield return new WaitForSeconds(0.001f);
        }
        while (writePath.fillAmount > 0f)
        {
            writePath.fillAmount -= 0.02f;
            writePath.Fill(writePath.fillAmount);
            if (writeIndex == 3 || writeIndex == 5)
            {
                if (writePath.fillAmount > 0f)
                {
                    iTween.PutOnPath(sleigh, pathList[pathIndex], writePath.fillAmount);
                }
            }
            yield return new WaitForSeconds(0.001f);
        }
        yield return new WaitForSeconds(1.5f);
        yield return AutoFillCoroutine();
    }

    // Update is called once per frame
    void Update ()
	{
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
			// The stroke collider alone cannot start a drag; the press must hit the start
			// collider.
			if (hit2D.collider != null && hit2D.collider.gameObject.name  == startName)
			{
				isTouched = true;
                // Strokes 0–2 play the looping snow sound, and strokes 3–5 play the sleigh sound.
                if (writeIndex < 3)
                {
                    PlayAudioEffect("num4/snow", true);
                }
                else if (writeIndex < 6)
                {
                    PlayAudioEffect("num4/sleigh", true);
                }
			}

		}
        else if (Input.GetMouseButtonUp (0))
		{
            if (isTeaching)
			{
				return;
			}
			// After the last stroke, releases are ignored.
			if (writeIndex > 5)
			{
				return;
			}
 
            audioEffects.Stop();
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

            RaycastHit2D hit2D = Physics2D.Raycast(Camera.main.ScreenToWorldPoint(Input.mousePosition), Vector2.zero);
            // Either collider of the live pair keeps the drag going; anything else rewinds.
            if (hit2D.collider != null && (hit2D.collider.gameObject.name == startName || hit2D.collider.gameObject.name == strokesName))
            {
                if (isGuiding)
                {
                    StopGuide();
                }

                Vector3 pos = Camera.main.ScreenToWorldPoint(Input.mousePosition);
                writePath.Fill(pos);
                // From stroke 3 on, the sleigh follows the fill along the current path.
                if (writeIndex >= 3)
                {
                    if (writePath.fillAmount > 0f)
                    {
                        iTween.PutOnPath(sleigh, pathList[pathIndex], writePath.fillAmount);
                    }
                }
            }
            else
            {
                if(!resetting)
                {
                    GoOriginal();
                }
            }
		}
	}

    private void GoOriginal()
    {
        if (playNextArea)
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
            writePath.Reset();
        }
        else
        {
            resetting = false;
        }

    }

    private void OnFillComplete(GameObject o)
    {
        // Strokes 1, 2 and 4 end a group, so the touch is dropped and the next stroke needs a new
        // press. A stroke 0, 3 or 5 that completes with no finger down is undone and rewound.
        if (writeIndex == 1 || writeIndex == 2 || writeIndex == 4)
        {
            isTouched = false;
        }
        else
        {
            if (!isTouched)
            {
                writePath.completed = false;
                GoOriginal();
                return;
            }
        }

        // After strokes 1 and 4, only the second start and stroke collider pair is live; after any
        // other stroke, only the first pair is.
        if (writeIndex == 1 || writeIndex == 4)
        {
            //切换A区域
            startName = "start2";
            strokesName = "strokes2";
            start1.GetComponent<BoxCollider2D>().enabled = false;
            strokes1.GetComponent<PolygonCollider2D>().enabled = false;
            start2.GetComponent<BoxCollider2D>().enabled = true;
            strokes2.GetComponent<PolygonCollider2D>().enabled = true;
        }
        else
        {
            //切换B区域
            startName = "start1";
            strokesName = "strokes1";
            start1.GetComponent<BoxCollider2D>().enabled = true;
            strokes1.GetComponent<PolygonCollider2D>().enabled = true;
            start2.GetComponent<BoxCollider2D>().enabled = false;
            strokes2.GetComponent<PolygonCollider2D>().enabled = false;
        }

        if (writeIndex == 2)
        {
            ShowSleigh();
        }
        else if (writeIndex == 3)
        {
            // After stroke 3, the sleigh turns to 90 degrees on z for stroke 4.
            iTweenUtil.RotateTo(sleigh, this.gameObject, new Vector3(1, 1f, 90f), 0.3f, 0f, "RotateSleigh", iTween.EaseType.linear, iTween.LoopType.none);
        }
        else if (writeIndex == 4)
        {
            // After stroke 4, the sleigh shrinks to nothing; its ScaleZeroSleigh completion puts
            // it back in place and regrows it for stroke 5.
            iTweenUtil.ScaleTo(sleigh, this.gameObject, new Vector3(0f, 0f, 0f), 0.5f, 0f, "ScaleZeroSleigh", iTween.EaseType.linear, iTween.LoopType.none);
        }
        else if (writeIndex == 5)
        {
            // The last stroke blocks input and rewinds, leaves writeIndex unchanged and hands over
            // to the closing dub.
            playNextArea = true;
            iTweenUtil.ScaleTo(sleigh, this.gameObject, new Vector3(0f, 0f, 0f), 0.5f, 0f, string.Empty, iTween.EaseType.linear, iTween.LoopType.none);

            CompleteWrite();
            return;
        }

        writeIndex++;
        // pathIndex advances only on entering strokes 4 and 5. Stroke 3 therefore uses path 0,
        // stroke 4 uses path 1 and stroke 5 uses path 2.
        if (writeIndex > 3)
        {
            pathIndex++;
        }

        Play();
    }

    private void OnReset(float fillAmount)
    {
        if (writeIndex >= 3)
        {
            iTween.PutOnPath(sleigh, pathList[pathIndex], fillAmount);
        }
    }

    private void OnResetComplete(GameObject o)
    {
        // Rewinding stroke 1 falls back to stroke 0 and rewinds it too; that second completion,
        // with writeIndex at 0, reaches Play.
        if (writeIndex == 1)
        {
            writeIndex = 0;
            partList[writeIndex].Reset();
        }
        else if(writeIndex == 4)
        {
            // Rewinding stroke 4 turns the sleigh back to -16.41 on z and returns to stroke 3 on
            // path 0. Once stroke 3 has rewound as well, its completion reaches Play.
            iTweenUtil.RotateTo(sleigh, this.gameObject, new Vector3(1, 1f, -16.41f), 0.2f, 0f, string.Empty, iTween.EaseType.linear, iTween.LoopType.none);
            writeIndex = 3;
            pathIndex = 0;
            partList[writeIndex].Reset();
        }
        else
        {
            Play();
        }
    }

    private void ShowSleigh()
    {
        // Grows the sleigh from its hidden scale to full size after stroke 2, ready for stroke 3.
        iTweenUtil.ScaleTo(sleigh, this.gameObject, new Vector3(1f, 1f, 1f), 0.5f, 0f, "ShowSleigh", iTween.EaseType.linear, iTween.LoopType.none);

        PlayAudioDub("num4/num4_dub2", false);
    }

    private void iTweenOncomplete(string param)
    {
        if (param == "ScaleZeroSleigh")
        {
            // While the sleigh is invisible, its position and z rotation are reset, and then it
            // scales back to full size.
            sleigh.transform.position = new Vector3(0.66f, 1.76f, 1f);
            Vector3 localEulerAngles = sleigh.transform.localEulerAngles;
            localEulerAngles.z = 0;
            sleigh.transform.localEulerAngles = localEulerAngles;
            iTweenUtil.ScaleTo(sleigh, this.gameObject, new Vector3(1, 1, 1), 0.5f, 0f, "ScaleNormalSleigh", iTween.EaseType.linear, iTween.LoopType.none);
        }
        else
        {
            // Every other tween name is forwarded to the base class handler.
            iTweenComplete(param);
        }
    }

    private void CompleteWrite()
    {
        // The next area starts only after the closing dub has finished.
        PlayAudioDubAndCallback("num4/num4_dub3", ()=> {
            StartCoroutine(PlayNextArea());
        });
    }
}
