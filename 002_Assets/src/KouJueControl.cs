/*
 * Switches between an addition panel and a subtraction panel, keeping one instantiated panel in
 * KouJueInst. The _change armature's animation shows the current mode. Start picks the first panel
 * from LevelSceneHelper. Update turns a press on an object named "change" into startChange, which
 * plays a transition, replaces the panel and flips isAdd, while gameWorking keeps Update idle
 * until it finishes.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using DragonBones;

public class KouJueControl : MonoBehaviour
{
    public GameObject AddObject;
    public GameObject SubObject;
    /// <summary>
    /// False while startChange plays its transition, so Update skips input until the new panel is
    /// in place.
    /// </summary>
    private bool gameWorking;
    private bool isTouched;
    /// <summary>
    /// True while the addition panel is shown; it decides which way the next switch goes.
    /// </summary>
    private bool isAdd;
    //change 加减切换button
    public UnityArmatureComponent _change;
    private GameObject KouJueInst;

    // Start is called before the first frame update
    void Start()
    {
        gameWorking = true;
		// GuideType 1 opens on the subtraction panel with change animation "3"; any other value
		// opens on addition with "1".
		if(LevelSceneHelper.IsKouJue)
		{
		    if(LevelSceneHelper.GuideType==1)
		    {
                 SubObject = Resources.Load<GameObject>("Prefabs/KoujueSubInst");
                 KouJueInst = Instantiate(SubObject);
			     KouJueInst.SetActive(true);
				 _change.animation.Play("3", -1);
			     isAdd = false;
		    }
		    else
		    {
              AddObject = Resources.Load<GameObject>("Prefabs/AddKouJueInst");
              KouJueInst = Instantiate(AddObject);
              KouJueInst.SetActive(true);
		      _change.animation.Play("1", -1);
			  isAdd = true;
		    }

		}
		else
		{
              // Outside this mode, the panel comes from the AddObject set in the Inspector and the
              // mode starts as addition.
              KouJueInst = Instantiate(AddObject);
              AddObject = Resources.Load<GameObject>("Prefabs/AddKouJueInst");
              KouJueInst.SetActive(true);
              isAdd=true;
		}

    }
	 /// <summary>
	 /// From addition, it plays "2"; from subtraction, it plays "4". It waits that animation's
	 /// length, then destroys the current panel, loads and instantiates the other prefab, and flips
	 /// isAdd.
	 /// </summary>
	 IEnumerator startChange() {
        if (isAdd)
        {
          
            gameWorking = false;
            _change.animation.Play("2", -1);
            yield return new WaitForSeconds(_change.animation.lastAnimationState.totalTime);
            // The old panel is destroyed, so one instance stays in the scene.
            Destroy(KouJueInst);
            SubObject = Resources.Load<GameObject>("Prefabs/KoujueSubInst");
            KouJueInst = Instantiate(SubObject);
            KouJueInst.SetActive(true);
            isAdd = false;
            SubObject.SetActive(true);
            AddObject.SetActive(false);
            gameWorking = true;
        }
        else
        {
            gameWorking = false;
            _change.animation.Play("4", -1);
            yield return new WaitForSeconds(_change.animation.lastAnimationState.totalTime);
            Destroy(KouJueInst);
            AddObject = Resources.Load<GameObject>("Prefabs/AddKouJueInst");
            KouJueInst = Instantiate(AddObject);
            KouJueInst.SetActive(true);
            isAdd = true;
            AddObject.SetActive(true);
            SubObject.SetActive(false);
            gameWorking = true;
        }
         yield return null;
    }

    // Update is called once per frame
    void Update()
    {
        if (gameWorking)
        {
            if (Input.GetMouseButtonDown(0))
            {
                // A press sets isTouched, and the handling below clears it at once, so each press
                // runs a single hit test.
                isTouched = true;
            }

            if (Input.GetMouseButtonUp(0))
            {
                isTouched = false;
            }
            if (isTouched)
            {
                isTouched = false;
                Vector3 mousePosition = Camera.main.ScreenToWorldPoint(Input.mousePosition);
                // OverlapPointAll returns every collider at the point, so "change" is found even
                // when other colliders overlap it.
                Collider2D[] colls = Physics2D.OverlapPointAll(mousePosition);
                if (colls.Length != 0)
                {
                    foreach (Collider2D col in colls)
                    {
                        if (col.gameObject.name.Equals("change"))
                        {
                             StartCoroutine(startChange());
                        }
                    }
                }
            }
        }
       
    }
    public void OnClickReturn(){
        // Leaves for the Main scene.
        SceneManager.LoadScene("Main");
    }
}
