// Stand-in for the DOTween package's DOTweenAnimation component: only the members the game's
// scripts call, kept as state (nothing is animated).
using UnityEngine;

namespace DG.Tweening
{
    public class DOTweenAnimation : MonoBehaviour
    {
        /// <summary>True once played (DOPlay, DOPlayForward or DOPlayBackwards).</summary>
        public bool isPlaying;
        /// <summary>True after DOPlayBackwards, false after DOPlayForward.</summary>
        public bool isBackwards;

        public void DOPlay()
        {
            isPlaying = true;
        }

        public void DOPlayForward()
        {
            isBackwards = false;
            isPlaying = true;
        }

        public void DOPlayBackwards()
        {
            isBackwards = true;
            isPlaying = true;
        }
    }
}
