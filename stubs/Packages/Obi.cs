// Stand-in for the Obi rope package: only the members the game's scripts call. Particles are
// laid out in a straight line and only their inverse masses are kept; nothing is simulated.
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace Obi
{
    /// <summary>
    /// Holds the inverse mass of every particle added to it, by solver index.
    /// </summary>
    public class ObiSolver : MonoBehaviour
    {
        /// <summary>Inverse mass of each particle; the list index is the particle's solver index.</summary>
        public List<float> invMasses = new List<float>();

        /// <summary>
        /// Handle that identifies this solver in calls to Oni. In this stand-in it is the solver
        /// itself.
        /// </summary>
        public ObiSolver OniSolver
        {
            get { return this; }
        }
    }

    /// <summary>
    /// Shape of a rope's cross-section (an asset set in the inspector).
    /// </summary>
    public class ObiRopeSection : ScriptableObject
    {
    }

    /// <summary>
    /// A curve through control points, in the local space of its object.
    /// </summary>
    public class ObiCatmullRomCurve : MonoBehaviour
    {
        public List<Vector3> controlPoints = new List<Vector3>();
    }

    /// <summary>
    /// A rope made of particles laid along its path. The renderer is required because the
    /// scripts set the material of the rope object's MeshRenderer.
    /// </summary>
    [RequireComponent(typeof(MeshRenderer))]
    public class ObiRope : MonoBehaviour
    {
        private const int ParticleCount = 10;

        public ObiSolver Solver;
        public ObiCatmullRomCurve ropePath;
        public ObiRopeSection Section;

        /// <summary>Particle positions, in the same space as the path's control points.</summary>
        public List<Vector3> particlePositions = new List<Vector3>();
        /// <summary>Solver index of each particle, filled by AddToSolver.</summary>
        public List<int> particleIndices = new List<int>();

        /// <summary>
        /// Lays the particles evenly on a straight line from the path's first inner control
        /// point to its last one (controlPoints[1] .. controlPoints[count - 2]), then yields once.
        /// </summary>
        public IEnumerator GeneratePhysicRepresentationForMesh()
        {
            particlePositions.Clear();
            particleIndices.Clear();

            List<Vector3> points = ropePath.controlPoints;
            if (points.Count > 0)
            {
                int first = points.Count >= 4 ? 1 : 0;
                int last = points.Count >= 4 ? points.Count - 2 : points.Count - 1;
                Vector3 from = points[first];
                Vector3 to = points[last];

                for (int i = 0; i < ParticleCount; i++)
                {
                    float t = i / (float)(ParticleCount - 1);
                    particlePositions.Add(from + (to - from) * t);
                }
            }

            yield return null;
        }

        /// <summary>
        /// Adds the particles to the solver: each gets the next free solver index and inverse
        /// mass 1.
        /// </summary>
        public void AddToSolver(object info)
        {
            particleIndices.Clear();
            for (int i = 0; i < particlePositions.Count; i++)
            {
                particleIndices.Add(Solver.invMasses.Count);
                Solver.invMasses.Add(1f);
            }
        }
    }

    /// <summary>
    /// Calls into the solver by its handle.
    /// </summary>
    public static class Oni
    {
        /// <summary>
        /// Writes count values into the solver's inverse masses, starting at solver index offset.
        /// </summary>
        public static void SetParticleInverseMasses(ObiSolver solver, float[] values, int count, int offset)
        {
            for (int i = 0; i < count; i++)
            {
                solver.invMasses[offset + i] = values[i];
            }
        }
    }
}
