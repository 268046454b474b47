using UnityEngine;
using System.Xml.Serialization; 


public class RsResourceManager : MonoBehaviour {

	// Use this for initialization
	
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
		
	}
	
	
	/// <summary>
	/// Always returns null for any name.
	/// </summary>
	public static Texture FindTexture(string tname)
	{		
		return null; 	
	}
}
