// Stand-in for the outside Malbers animal controller: the wolf's life, input and death reset as
// PlayerHealth uses them. It neither moves nor animates the wolf.
using UnityEngine;

namespace MalbersAnimations
{
    public class Animal : MonoBehaviour
    {
        public float life;

        public void resetdeath() => Debug.Log(name + " is alive again");
    }

    public class MalbersInput : MonoBehaviour { }
}
