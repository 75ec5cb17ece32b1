using UnityEngine;

public class LogicRopeWithCoil : MonoBehaviour
{
	public UltimateRope Rope;
	public float RopeExtensionSpeed;

	public float m_fRopeExtension;

	// Use this for initialization
	void Start ()
	{
		m_fRopeExtension = (Rope == null) ? 0 : Rope.m_fCurrentExtension;
	}
	
	void OnGUI()
	{
		LogicGlobal.GlobalGUI();
	}

	// Update is called once per frame
	void Update ()
	{
		if (Input.GetKey(KeyCode.O))
		{
			m_fRopeExtension += Time.deltaTime*RopeExtensionSpeed;
		}
		if (Input.GetKey(KeyCode.I))
		{
			m_fRopeExtension -= Time.deltaTime*RopeExtensionSpeed;
		}

		if (Rope!=null)
		{
			m_fRopeExtension=Mathf.Clamp(m_fRopeExtension,0,Rope.ExtensibleLength);
			// Hands the rope the gap between the target and its current extension as an increment,
			// rather than the absolute target.
			Rope.ExtendRope(UltimateRope.ERopeExtensionMode.LinearExtensionIncrement,m_fRopeExtension-Rope.m_fCurrentExtension);
		}
	}
}
