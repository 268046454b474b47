/*
 * Describes one avatar part as a set of named variations, each pairing a prefab with an optional
 * skinned mesh and materials. Every lookup goes through FindVariation, which returns null when the
 * array is unset or no name matches. A variation can be instantiated from its prefab, or, when
 * mesh swapping is enabled, applied to an existing part instance by replacing its skinned mesh and
 * materials.
 */
using UnityEngine;

[System.Serializable]
public class AvPart : MonoBehaviour
{
    [System.Serializable]
    public class Variation
    {
        public string _Name;
        public Transform _Prefab;
        public SkinnedMeshRenderer _Mesh;
        public Material[] _Materials;
    }

    public int VariationCount()
    {
        if ( _Variations != null )
        {
            return _Variations.Length;
        }

        return 0;
    }

    public Variation FindVariation( string inName )
    {
        if ( _Variations != null )
        {
            foreach ( Variation v in _Variations )
            {
                // Null entries are skipped, and with duplicate names the earliest entry wins.
                if ( v != null && v._Name == inName )
                {
                    return v;
                }
            }
        }

        return null;
    }

    // Create the part from prefab
    private Object InstantiateVariation( string inName )
    {
        Variation v = FindVariation( inName );
        // Unity's object truthiness treats an unassigned or destroyed prefab as false, so null is
        // returned instead of an instance.
        if ( v != null && v._Prefab )
        {
            return Object.Instantiate( v._Prefab );
        }

        return null;
    }

    /// <summary>
    /// Returns false and leaves the instance unchanged when swapping is disabled, the variation is
    /// unknown or it has no source mesh; returns true after a swap.
    /// </summary>
    private bool SwapMesh( Transform inPartInstance, string inVariationName )
    {
        if ( !_MashSwapEnabled )
        {
            return false;
        }

        // get the variation
        Variation v = FindVariation( inVariationName );
        if ( v == null )
        {
            return false;
        }

        if ( v._Mesh == null )
        {
            return false;
        }

        // get the skinned mesh renderer
        SkinnedMeshRenderer smr = inPartInstance.GetComponentInChildren( typeof(SkinnedMeshRenderer) ) as SkinnedMeshRenderer;

        // mesh swap
        smr.sharedMesh = v._Mesh.sharedMesh;
        // Only the first skinned mesh renderer found under the instance is changed, taking both
        // mesh and materials from the same variation.
        smr.materials = v._Materials;

        return true;
    }

    public Variation[] _Variations;
    public string _Name = "";
    public string _ParentBone = "";
    public AvPart _ParentPart;
    public string _PickAnimation = "";
    public bool _MashSwapEnabled;
    public AudioClip _PickSound;
}
