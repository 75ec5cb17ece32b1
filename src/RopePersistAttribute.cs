using UnityEngine;
using System;

// Attributes for meta-data in the rope
public class RopePersistAttribute : Attribute
{
	/// <summary>
	/// Marker only: it holds no data, its presence is the meta-data.
	/// </summary>
	public RopePersistAttribute()
	{
    }
}
