// Stand-in for the follow camera of the outside EVP vehicle package: a plain holder of the settings
// that LevelManager and CameraAdjustment set. It moves no camera; nothing is rendered here.
using UnityEngine;

namespace EVP
{
    public class VehicleCameraController : MonoBehaviour
    {
        public enum Mode { SmoothFollow }

        public class SmoothFollowSettings
        {
            public float distance, height, viewHeightRatio;
        }

        public class OrbitSettings
        {
            public float distance, minVerticalAngle, maxVerticalAngle;
        }

        public Transform target;
        public Mode mode;
        public SmoothFollowSettings smoothFollowSettings = new SmoothFollowSettings();
        public OrbitSettings orbitSettings = new OrbitSettings();
    }
}
