/*
 * Keeps one avatar GameObject and its state in static fields shared by every caller, alongside a
 * plain data class holding one animation's playback settings. Init must run before either
 * SetPosition overload, since both use the stored object directly. Init loads and instantiates the
 * "PfAvatar" resource only when no object is stored yet, keeps it across scene loads, and
 * reactivates it on every call.
 */
using UnityEngine;

public class AvAvatarAnimation
{
	public AvAvatarAnimation( string name )
	{
		mName = name;
	}

	public AvAvatarAnimation( string name, float offset, float fadelength, UnityEngine.WrapMode wrapmode, float speed )
	{
		mName = name;
		mOffset = offset;
		mFadeLength = fadelength;
		mWrapMode = wrapmode;
		mSpeed = speed;
	}

	public string mName;
	public float mOffset;
	/// <summary>
	/// These defaults hold only for the name-only constructor; the full constructor overwrites
	/// every field.
	/// </summary>
	public float mFadeLength = 0.2f;
	public UnityEngine.WrapMode mWrapMode = WrapMode.Once;
	public float mSpeed = 1f;
}

public class AvAvatar
{
    private static GameObject mObject;
    private static AvAvatarState mState;

	public static GameObject pObject
	{
		get
		{
			return mObject;
		}

		set
		{
			mObject = value;
		}
	}

	public static AvAvatarState pState
	{
		get
		{
			return mState;
		}

		set
		{
			mState = value;
		}
	}

	public static void Init()
	{
		if ( mObject == null )
		{
            mObject = Object.Instantiate(Resources.Load("PfAvatar")) as GameObject;
            mObject.name = "PfAvatar";
            Object.DontDestroyOnLoad(mObject);
		}

        mObject.SetActive( true );
    }

    public static void SetPosition(Transform t)
    {
        mObject.transform.position = t.position;
        mObject.transform.rotation = t.rotation;
        // Raises the avatar 1.1 units above the given transform, e.g. a marker at y=0 places it at
        // y=1.1; the Vector3 overload applies no such lift.
        mObject.transform.position += Vector3.up * 1.1f;
    }

    public static void SetPosition(Vector3 position)
    {
        mObject.transform.position = position;
    }
}
