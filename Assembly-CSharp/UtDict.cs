using System.Collections.Generic;
using System;
using UnityEngine;


/// <summary>
/// To use it: UtDict dict=new UtDict();
/// </summary>
public class UtDict : Dictionary<System.Object,System.Object>
{
	

	/// <summary>
	/// Starts empty; keys match by their own Equals, null keys throw.
	/// </summary>
	public UtDict ()
	{
	}
	
}
