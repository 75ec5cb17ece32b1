/*
 * Destroys its game object after accumulated frame time exceeds SecondsToDie seconds.
 */
using UnityEngine;

public class DieTimer : MonoBehaviour
{
	public float SecondsToDie=10;

	float m_fTimer=0;

	void Start ()
	{
		m_fTimer = 0;
	}

	void Update ()
	{
		m_fTimer += Time.deltaTime;
		if (m_fTimer > SecondsToDie)
		{
			Destroy(gameObject);
		}
	}
}
