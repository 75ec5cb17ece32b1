// Stand-in for the UltimateRope package: only the members the game's scripts call.
using UnityEngine;

/// <summary>
/// An extensible rope: how far it is extended, within 0..ExtensibleLength.
/// </summary>
public class UltimateRope : MonoBehaviour
{
    public enum ERopeExtensionMode
    {
        LinearExtensionIncrement
    }

    public float ExtensibleLength;
    public float m_fCurrentExtension;

    /// <summary>
    /// Adds delta to the current extension, kept within 0..ExtensibleLength.
    /// </summary>
    public void ExtendRope(ERopeExtensionMode mode, float delta)
    {
        m_fCurrentExtension = Mathf.Clamp(m_fCurrentExtension + delta, 0, ExtensibleLength);
    }
}
