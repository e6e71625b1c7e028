using UnityEngine;

/// <summary>
/// An enemy of the level. LevelManager points it at whichever form the player has taken.
/// </summary>
public class AI : MonoBehaviour
{
    public Transform target;

    public void ReAssignTarget(Transform newTarget)
    {
        target = newTarget;
    }
}
