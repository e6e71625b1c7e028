// Stand-in for the Unity engine (not Unity itself): physics raycasts against box colliders,
// collisions, UI texts and images, animation and audio. Nothing is rendered or heard: animation
// and audio log what they would play.
using System;

namespace UnityEngine
{
    public static class Physics
    {
        /// <summary>The nearest box collider on an active object in the mask within maxDistance is hit.</summary>
        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance, int layerMask)
        {
            hitInfo = default;
            float nearest = maxDistance;
            // Only box colliders are tested, unlike Unity, whose raycasts hit every collider
            // shape.
            foreach (var box in Object.FindObjectsOfType<BoxCollider>())
            {
                float distance = box.Distance(origin, direction * (1 / direction.magnitude));
                if ((layerMask & 1 << box.gameObject.layer) != 0 && distance <= nearest)
                {
                    nearest = distance;
                    hitInfo.transform = box.transform;
                }
            }
            return hitInfo.transform != null;
        }
    }

    public struct RaycastHit
    {
        /// <summary>
        /// Only the transform is filled in, unlike Unity's RaycastHit, which also gives the point,
        /// normal, distance and collider.
        /// </summary>
        public Transform transform;
    }

    public struct LayerMask
    {
        int value;

        public static implicit operator int(LayerMask mask) => mask.value;
        public static implicit operator LayerMask(int value) => new LayerMask { value = value };
    }

    public class Collider : Component { }

    /// <summary>Axis aligned in world space around the object's position.</summary>
    public class BoxCollider : Collider
    {
        public Vector3 center, size;

        /// <summary>How far along the ray the box is entered; infinity for a miss or a ray that starts inside.</summary>
        internal float Distance(Vector3 origin, Vector3 direction)
        {
            var c = transform.position + center;
            float[] o = { origin.x - c.x, origin.y - c.y, origin.z - c.z }, d = { direction.x, direction.y, direction.z }, h = { size.x / 2, size.y / 2, size.z / 2 };
            float enter = float.NegativeInfinity, exit = float.PositiveInfinity;
            for (int i = 0; i < 3; i++)
            {
                if (d[i] == 0)
                {
                    if (Math.Abs(o[i]) > h[i]) return float.PositiveInfinity;
                    continue;
                }
                float t1 = (-h[i] - o[i]) / d[i], t2 = (h[i] - o[i]) / d[i];
                enter = Math.Max(enter, Math.Min(t1, t2));
                exit = Math.Min(exit, Math.Max(t1, t2));
            }
            return enter > 0 && enter <= exit ? enter : float.PositiveInfinity;
        }
    }

    public class Collision
    {
        public GameObject gameObject;
        /// <summary>
        /// Always empty in this stub, unlike Unity, which passes the collision's contact points.
        /// </summary>
        public ContactPoint[] contacts = new ContactPoint[0];
    }

    public struct ContactPoint { }

    public class Animator : Behaviour
    {
        /// <summary>
        /// Only logs the trigger; unlike Unity, no animator state change follows.
        /// </summary>
        public void SetTrigger(string name) => Debug.Log(gameObject.name + " animator trigger " + name);
    }

    public struct AnimatorStateInfo { }

    public abstract class StateMachineBehaviour : Object
    {
        public virtual void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex) { }
        public virtual void OnStateExit(Animator animator, AnimatorStateInfo stateInfo, int layerIndex) { }
        public virtual void OnStateUpdate(Animator animator, AnimatorStateInfo stateInfo, int layerIndex) { }
        public virtual void OnStateMove(Animator animator, AnimatorStateInfo stateInfo, int layerIndex) { }
        public virtual void OnStateIK(Animator animator, AnimatorStateInfo stateInfo, int layerIndex) { }
    }

    public class Animation : Behaviour
    {
        public bool Play(string animation)
        {
            Debug.Log(gameObject.name + " plays animation " + animation);
            return true;
        }
    }

    public class Sprite : Object { }

    public class AudioClip : Object { }

    public class AudioSource : Behaviour
    {
        public void Play() => Debug.Log(gameObject.name + " music plays");

        public void Stop() => Debug.Log(gameObject.name + " music stops");

        public void PlayOneShot(AudioClip clip) => Debug.Log(gameObject.name + " plays sound " + clip.name);
    }

    [AttributeUsage(AttributeTargets.Field)]
    public class HeaderAttribute : Attribute
    {
        public HeaderAttribute(string header) { }
    }

    [AttributeUsage(AttributeTargets.Field)]
    public class SpaceAttribute : Attribute
    {
        public SpaceAttribute(float height) { }
    }
}

namespace UnityEngine.UI
{
    public class Text : Behaviour
    {
        public string text = "";
    }

    public class Image : Behaviour
    {
        public float fillAmount = 1;
    }
}
