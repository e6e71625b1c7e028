// Stand-in for the outside HWR weapon system: no projectiles fly; each launch is counted per
// weapon slot and logged, so what fired can be seen.
using UnityEngine;

namespace HWRWeaponSystem
{
    public class WeaponController : MonoBehaviour
    {
        /// <summary>Launches so far of each of the five weapon slots.</summary>
        public int[] shots = new int[5];

        public void LaunchWeapon(int index)
        {
            shots[index]++;
            Debug.Log("weapon " + index + " launched, shot " + shots[index]);
        }
    }
}
