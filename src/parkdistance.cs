/*
 * Decides each physics step whether hitting a building should fail the level, and watches for a
 * parked position while the object touches a landing area. FixedUpdate casts one ray from each of
 * two offset points and sets dontdestroy when both rays hit a building. OnCollisionEnter reads
 * dontdestroy when a building is touched and starts GoToFail if it is false. Touching "Landing"
 * starts PerfectPark, which compares the distances to four park points every frame until
 * OnCollisionExit stops it.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class parkdistance : MonoBehaviour {
    public GameObject ray1Point;
    public GameObject ray2Point;
    public GameObject parkPointFr;
    public GameObject parkPointFl;
    public GameObject parkPointRr;
    public GameObject parkPointRl;
    private float distanceFr;
    private float distanceFl;
    private float distanceRr;
    private float distanceRl;
    public LayerMask layer;
    public float raycast1offsetZ;
    public float raycast1offsetY;
    public float raycast1offsetX;

    public float raycast2offsetZ;
    public float raycast2offsetY;
    public float raycast2offsetX;

    public float RayCastRange;
    RaycastHit hit1;
    RaycastHit hit2;
    /// <summary>
    /// FixedUpdate rewrites this on every physics step, so any value set in the Inspector is
    /// replaced.
    /// </summary>
    public bool dontdestroy;
    public GameObject explosion;
    bool inperfection;
    int onetime;
    int oneetime;

    // Use this for initialization
    void Start() {
    }

    void FixedUpdate() {
        // Points along the ray point's own downward axis in world space. The length is scaled by
        // RayCastRange, which sets how long the drawn debug line is.
        var ray1Direction = ray1Point.transform.TransformDirection(-Vector3.up) * RayCastRange;
        var ray2Direction = ray2Point.transform.TransformDirection(-Vector3.up) * RayCastRange;
        Debug.DrawRay(ray1Point.transform.position + new Vector3(raycast1offsetX, raycast1offsetY, raycast1offsetZ), ray1Direction, Color.green);
        Debug.DrawRay(ray2Point.transform.position + new Vector3(raycast2offsetX, raycast2offsetY, raycast2offsetZ), ray2Direction, Color.red);
        if (Physics.Raycast(ray1Point.transform.position + new Vector3(raycast1offsetX, raycast1offsetY, raycast1offsetZ), ray1Direction, out hit1, RayCastRange, layer)) {
        }
        if (Physics.Raycast(ray2Point.transform.position + new Vector3(raycast2offsetX, raycast2offsetY, raycast2offsetZ), ray2Direction, out hit2, RayCastRange, layer)) {
        }
        // Both rays must hit "Buildings" within RayCastRange on the layer mask; a ray that hits
        // nothing leaves no transform. If either misses, a building collision starts the fail delay.
        if (hit1.transform != null && hit1.transform.gameObject.tag.Contains("Buildings") && hit2.transform != null && hit2.transform.gameObject.tag.Contains("Buildings")) {
            dontdestroy = true;
        } else {
            dontdestroy = false;
        }
    }
    void OnCollisionEnter(Collision collision) {
        // Contains matches any tag that includes the text, not only an exact tag.
        if (collision.gameObject.tag.Contains("Buildings")) {
            if (!dontdestroy) {
                foreach (ContactPoint contact in collision.contacts) {
                }
                // Each building collision that starts while dontdestroy is false starts its own
                // GoToFail.
                StartCoroutine("GoToFail");
            }
        } else if (collision.gameObject.tag.Contains("Landing")) {
            StartCoroutine("PerfectPark");
        }
    }
    void OnTriggerEnter(Collider other) {
        if (other.gameObject.tag.Contains("CheckPoint")) {
        } else if (other.gameObject.tag.Contains("Plaza")) {
        }
    }
    void OnCollisionExit(Collision collision) {
        if (collision.gameObject.tag.Contains("Landing")) {
            // Stopping PerfectPark leaves inperfection, onetime and oneetime at their last values.
            StopCoroutine("PerfectPark");
        }
    }
    IEnumerator PerfectPark() {
        while (true) {
            distanceFl = Vector3.Distance(parkPointFl.transform.position, gameObject.transform.position);
            distanceFr = Vector3.Distance(parkPointFr.transform.position, gameObject.transform.position);
            distanceRl = Vector3.Distance(parkPointRl.transform.position, gameObject.transform.position);
            distanceRr = Vector3.Distance(parkPointRr.transform.position, gameObject.transform.position);
            // All four park points must be closer than 33 units to this object's pivot. For
            // example, distances of 20, 25, 30 and 34 fail because of the 34.
            if (distanceFl < 33 && distanceFr < 33 && distanceRl < 33 && distanceRr < 33) {
                // The flags are set after this wait without measuring the distances again.
                yield return new WaitForSeconds(0.2f);
                inperfection = true;
                onetime = 1;
                if (oneetime == 0) {
                    oneetime = 1;
                }
            } else if (onetime == 1) {
                onetime = 0;
                oneetime = 0;
                inperfection = false;
            }
            yield return null;
        }
    }
    IEnumerator GoToFail() {
        yield return new WaitForSeconds(0.5f);
        // Takes the first active LevelManager that the search finds.
        LevelManager levelmanager = FindObjectOfType(typeof(LevelManager)) as LevelManager;
        levelmanager.hitfail = true;
        levelmanager.levelFail();
    }
}
