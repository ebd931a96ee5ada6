/*
 * Plays a skeletal animation at a level node, calls CompleteShowLevel when animation "1" finishes,
 * then destroys itself.
 */
using System;
using UnityEngine;

public class ShowLevel : MonoBehaviour
{
    // 骨骼动画
    public DragonBones.UnityArmatureComponent armature;
    // 动画播放完回调
    public Action CompleteShowLevel;

    // Use this for initialization
    void Start()
    {
        armature.AddEventListener(DragonBones.EventObject.COMPLETE, this.eventArmature);
    }

    /// <summary>
    /// 骨骼动画回调
    /// </summary>
    /// <param name="type"></param>
    /// <param name="eventObject"></param>
    private void eventArmature(string type, DragonBones.EventObject eventObject)
    {
        if (type == DragonBones.EventObject.COMPLETE && eventObject.animationState.name == "1")
        {
            // The callback must be set by then, and Main sets it right after Instantiate.
            this.CompleteShowLevel();
            Destroy(gameObject);
        }
    }

}
