// Part of the Unity engine stand-in: the animation controller component (Animator), held in a field only.
namespace UnityEngine
{
    public partial class Animator : Behaviour { }
}
