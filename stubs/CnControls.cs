// Stand-in for the outside CnControls on-screen input package: virtual axes that on-screen sticks
// and swipes set (here the host's swipe command) and scripts read.
using System.Collections.Generic;
using UnityEngine;

namespace CnControls
{
    public static class CnInputManager
    {
        static readonly Dictionary<string, float> axes = new Dictionary<string, float>();

        /// <summary>The axis' current value; 0 while nothing has set it.</summary>
        public static float GetAxis(string axisName) => axes.TryGetValue(axisName, out var value) ? value : 0;

        public static void SetAxis(string axisName, float value) => axes[axisName] = value;
    }

    public class SimpleJoystick : MonoBehaviour
    {
        public string HorizontalAxisName = "Horizontal";
        public string VerticalAxisName = "Vertical";

        /// <summary>Lets go of the stick: its own axes go back to 0.</summary>
        public void ResetJoyStick()
        {
            CnInputManager.SetAxis(HorizontalAxisName, 0);
            CnInputManager.SetAxis(VerticalAxisName, 0);
        }
    }
}
