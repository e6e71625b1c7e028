/*
 * Drives a helicopter's guns and missiles: while ShootFire leaves the firing flag true, Update
 * launches weapons 0, 1 and 2 every frame, and MissileFire launches one missile per call.
 */
using UnityEngine;
using UnityEngine.UI;


public class HeliShooting : MonoBehaviour
{
    public HWRWeaponSystem.WeaponController weaponControler;

    public bool firing;

    public Image missileButtonImg;

    // Use this for initialization
    void Start()
    {
    }

    // Update is called once per frame
    void Update()
    {
        if (firing && weaponControler)
        {
           
            weaponControler.LaunchWeapon(0);
            weaponControler.LaunchWeapon(1);
            weaponControler.LaunchWeapon(2);
        }
    }

    public void ShootFire(bool fire)
    {
        firing = fire;


    }

    public void MissileFire()
    {
        // The integer overload of Random.Range excludes its maximum, so i is 0 or 1, picking
        // weapon 3 or 4 with even odds.
        int i = Random.Range(0, 2);
        if (i == 0)
            weaponControler.LaunchWeapon(3);
        else if (i == 1)
            weaponControler.LaunchWeapon(4);
        
    }
}
