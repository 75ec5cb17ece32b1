// Stand-in for the standard assets' SmoothFollow camera script: only the members the game's
// scripts call.
using UnityEngine;

namespace UnityStandardAssets.Utility
{
    public class SmoothFollow : MonoBehaviour
    {
        public float distance;
        public float height;
    }
}
