/*
 * Builds a rope between the start and end transforms when the component wakes: it wires the rope
 * to the solver, path, section and material, then lays a straight four-point path. A coroutine
 * then generates the rope's particles, adds them to the solver and pins its end particles.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

namespace Obi{
	[RequireComponent(typeof(ObiRope))]
	[RequireComponent(typeof(ObiCatmullRomCurve))]
	public class ObiRopeHelper : MonoBehaviour
	{

		public ObiSolver solver;
		public ObiRopeSection section;
		public Material material;

		public Transform start;
		public Transform end;

		private ObiRope rope;
		private ObiCatmullRomCurve path;
		
		private void Awake()
		{
			rope = GetComponent<ObiRope>();
			path = GetComponent<ObiCatmullRomCurve>();
			
			rope.Solver = solver;
			rope.ropePath = path;
			rope.Section = section;
			GetComponent<MeshRenderer>().material = material;

			// setup rope:
			Vector3 pointA = transform.InverseTransformPoint(start.position);
			Vector3 pointB = transform.InverseTransformPoint(end.position);
			Vector3 unit = (pointB - pointA).normalized;
     
			// The outer points extend the line one unit past each end. For example, start at
			// (0,0,0) and end at (0,0,4) give the points (0,0,-1), (0,0,0), (0,0,4) and (0,0,5).
			path.controlPoints.Clear();
			path.controlPoints.Add(pointA-unit);
			path.controlPoints.Add(pointA);
			path.controlPoints.Add(pointB);
			path.controlPoints.Add(pointB+unit);

			StartCoroutine(Setup());
		}

		IEnumerator Setup(){

			// Waits for particle generation to finish, because the calls after it read
			// rope.particleIndices.
			yield return StartCoroutine(rope.GeneratePhysicRepresentationForMesh());

			rope.AddToSolver(null);

			// change inverse mass for some particles to make them stationary:
			Oni.SetParticleInverseMasses(solver.OniSolver,new float[1]{0},1,rope.particleIndices[0]);
			// Count-1 picks the last particle, so both ends get an inverse mass of zero.
			Oni.SetParticleInverseMasses(solver.OniSolver,new float[1]{0},1,rope.particleIndices[rope.particleIndices.Count-1]);
		}

	}
}
