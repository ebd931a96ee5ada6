/*
 * Sets the clip names L2Role plays for this character; Awake fills them in before OnEnable runs.
 */
using UnityEngine;

public class L2LeLe : L2Role
{
    private void Awake()
    {
        animIdle = "3";
        animWalk = "1";
        animBeginRaiseHand = "5";
        animRaiseHand = "6";
        animThrow = "7";
        animCelebrate = "12";
    }
}
