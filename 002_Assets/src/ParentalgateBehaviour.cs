/*
 * A parental gate that asks for a missing factor. Each time the panel is enabled, it picks two
 * random integers from 1 to 8, shows their product and one of them, and expects the other. An
 * answer button passes its digit to OnClickAnswer. After 0.1 seconds the panel closes and runs
 * either the correct callback or the cancel callback stored by ShowParentalgate. The close button
 * also runs the cancel callback.
 */
using UnityEngine;
using System.Collections;
using System;
using UnityEngine.UI;

public class ParentalgateBehaviour : MonoBehaviour 
{
	public Text textQuestion1;
	public Text textQuestion2;
	public Text textAnswer;
	
	private int answer;
	private int result;
	private int secondResult;
    private bool isShowParentalgate;
    private Action correctAction;
    private Action cancelAction;

    public ParentalgateBehaviour()
    {
    }

    public bool IsShowParentalgate
    {
        get { return isShowParentalgate; }
    }

    void Awake()
    {
        isShowParentalgate = false;
    }
    
	void OnEnable ()
    {
		// Random.Range with int arguments excludes the upper bound, so both numbers fall between 1
		// and 8.
		int first_num = UnityEngine.Random.Range (1, 9);
		answer = UnityEngine.Random.Range (1, 9);
		
		int show_result = first_num * answer;
		textQuestion1.text = show_result.ToString ();
		textQuestion2.text = first_num.ToString ();
		textAnswer.text = string.Empty;
		result = -1;
		secondResult = -1;
	}

    public void ShowParentalgate(Action correctAction, Action cancelAction = null)
    {
        this.correctAction = correctAction;
        this.cancelAction = cancelAction;
        // SetActive(true) fires OnEnable, which draws a new question each time the gate goes from
        // hidden to shown.
        gameObject.SetActive(true);
        isShowParentalgate = true;
    }
	
	void CheckAnswer(int num)
    {
        
		if (answer >= 10) {
			if (result == -1) {
				result = num;
				textAnswer.text = result.ToString ();
			} else {
				secondResult = num;
				textAnswer.text = result.ToString () + secondResult.ToString ();
			}
			
			if (result == 0) {
				StartCoroutine (AnswerWrong ());
			} else if (secondResult > -1) {
				if (answer == result * 10 + secondResult) {
					StartCoroutine (AnswerCorrect ());
				} else {
					StartCoroutine (AnswerWrong ());
				}
			}
		} else {
			// One press decides the result. Example: with 21 and 3 shown, pressing 7 passes and
			// any other digit fails at once.
			result = num;
			textAnswer.text = result.ToString ();
			if (result == answer) {
				StartCoroutine (AnswerCorrect ());
			} else {
				StartCoroutine (AnswerWrong ());
			}
		}

	}
	
	IEnumerator AnswerCorrect ()
	{
		yield return new WaitForSeconds (0.1f);
		gameObject.SetActive (false);
        if (correctAction != null)
        {
            correctAction.Invoke();
        }

        isShowParentalgate = false;
    }
	
	IEnumerator AnswerWrong ()
	{
		yield return new WaitForSeconds (0.1f);
		gameObject.SetActive (false);

        if (cancelAction != null)
        {
            cancelAction.Invoke();
        }

        isShowParentalgate = false;
    }

	public void OnClickAnswer (int index)
    {
		CheckAnswer (index);
	}
	
	public void OnBtnClose ()
    {
		gameObject.SetActive (false);

        if (cancelAction != null)
        {
            cancelAction.Invoke();
        }

        isShowParentalgate = false;
    }
}
