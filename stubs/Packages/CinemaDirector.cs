// Stand-in for the CinemaDirector package's Cutscene component: only the members the game's
// scripts call.
using UnityEngine;

namespace CinemaDirector
{
    public class Cutscene : MonoBehaviour
    {
        /// <summary>True once Play() has been called.</summary>
        public bool isPlaying;

        public void Play()
        {
            isPlaying = true;
            Debug.Log("Cutscene playing: " + name);
        }
    }
}
