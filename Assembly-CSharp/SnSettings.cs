/*
 * Plain serializable settings fields; volume, pitch and maximum volume default to 1, rolloff to
 * 0.1, release-on-stop to true.
 */
using UnityEngine;
using System; 

[Serializable]
public class SnSettings{
	
	public float _MinVolume;
	public bool _Loop;
	
	public string _Channel ="";
	public string _Pool ="";
	public float _Volume = 1.0f;
	public float _Pitch = 1.0f;
	public float _MaxVolume = 1.0f;
	public float _RolloffFactor = 0.1f;
	public bool _ReleaseOnStop = true; 
	
}
