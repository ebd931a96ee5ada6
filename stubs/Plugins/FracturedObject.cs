// Stand-in for the fracturing plug-in's FracturedObject: no physics breaks it here; its child chunks can be put back where they started.
using UnityEngine;

public partial class FracturedObject : MonoBehaviour
{
    private Transform[] chunks;
    private Vector3[] positions;
    private Quaternion[] rotations;

    private void Awake()
    {
        chunks = new Transform[transform.childCount];
        positions = new Vector3[chunks.Length];
        rotations = new Quaternion[chunks.Length];
        for (int i = 0; i < chunks.Length; i++)
        {
            chunks[i] = transform.GetChild(i);
            positions[i] = chunks[i].localPosition;
            rotations[i] = chunks[i].localRotation;
        }
    }

    /// <summary>Returns every chunk to the place and turn it had when the object woke.</summary>
    public void ResetChunks()
    {
        if (chunks == null)
        {
            return;
        }
        for (int i = 0; i < chunks.Length; i++)
        {
            chunks[i].localPosition = positions[i];
            chunks[i].localRotation = rotations[i];
        }
    }
}
