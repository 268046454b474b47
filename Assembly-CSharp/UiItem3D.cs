/*
 * Wraps a 3D Transform as a UI item. With the positioned constructor, Update scales the object
 * from mScale, places it in front of the interface camera at the GUI point cached by the last
 * OnGUI, and turns it toward the camera. The other constructor leaves the object where it is.
 * Hiding moves the object's hierarchy to mInvisibleLayer, and showing restores the saved layer.
 * Hover and click come from a camera raycast masked to the object's own layer.
 */
using UnityEngine;

public class UiItem3D : UiItem 
{
	public Transform 		mObject;

	//Whether face to camera all the time.
	private bool 			mFaceCamera = true;
	private float 			mCurX;
	private float 			mCurY;

	//Show anywhere in screen.
	private bool			mOn2D = true;
	private int  			mOldLayer           = 0;
	private int  			mInvisibleLayer 	= 30;

	public UiItem3D(UiInterface u3dinterface, Transform obj, float px, float py, int priority) : 
	base( u3dinterface, px, py, priority)
	{
		mObject = obj;
		mVisible = true;
		
		if ( mObject == null ) 
		{
			Debug.LogError( "3D UiItem missing 3D object resource." );
			return;
		}
		UtUtilities.SetObjectCastShadow( obj, false );
		UtUtilities.SetObjectReceiveShadow( obj, false );
		mOldLayer = mObject.gameObject.layer;
		mOn2D = true;		
	}
	
	// 3D object will keep its position.
	public UiItem3D(UiInterface u3dinterface, Transform obj, int priority) : 
	base( u3dinterface, 0, 0, priority)
	{
		mObject = obj;
		mVisible = true;
		
		if ( mObject == null ) 
		{
			Debug.LogError( "3D UiItem missing 3D object resource." );
			return;
		}
		mOldLayer = mObject.gameObject.layer;
		mOn2D = false;		
	}		

	public GameObject GetGameObject() { return mObject.gameObject; }	

	public override void SetVisibility(bool t) 
	{
		// Returning on an unchanged value keeps the saved layer from being overwritten with the
		// invisible one.
		if ( mVisible == t ) return;
		mVisible = t;
		
		if ( mObject == null ) return;
		if ( t )
      	{
			UtUtilities.SetLayerRecursively( mObject.gameObject, mOldLayer);
		}
		else 
		{
			Debug.Log("Hiding 3D menu item " + mObject.name );
			// The current layer is saved at hide time, so showing restores it even if it changed
			// after construction.
			mOldLayer = mObject.gameObject.layer;
			UtUtilities.SetLayerRecursively( mObject.gameObject, mInvisibleLayer);
		}
	}
	
	public override void Update() 
	{
		if ( mObject == null ) return;
		
		if ( mOn2D ) {
			mObject.localScale = new Vector3(mScale.x, mScale.y, mScale.x);
			
			// ScreenToWorldPoint treats z as distance from the camera, so the object sits 2 units
			// in front of it.
			Vector3 v = new Vector3(0, 0, 2);
			Vector2 pos = new Vector2( mCurX, mCurY);
			
			pos = mInterface.GUIToScreenPoint( pos, true);
			v.x = pos.x;
			// GUI points have a top-left origin and Unity screen space a bottom-left one, hence
			// the flip.
			v.y = Screen.height - pos.y;
			mObject.position = mInterface.GetCamera().ScreenToWorldPoint( v );
			
			if ( mFaceCamera ) 
			{
				Vector3 vr = mInterface.GetCamera().transform.forward * -1;
				mObject.forward = vr;
			}
		}
		
		base.Update();
	}

	public override bool CheckMouseState() 
	{ 
		if (mDisabled || mNotInteractive || !mVisible || mInterface._Disabled || mInterface._NotInteractive) 
		{
			return false;
		}
		
		Ray ray = mInterface.GetCamera().ScreenPointToRay(Input.mousePosition ); 
		RaycastHit hit;
		
		// Only the first hit within 1000 units on the object's layer is considered. A closer
		// collider on that layer, or a hit on a child transform, does not count.
		if (Physics.Raycast( ray, out hit, 1000f, 1 << mObject.gameObject.layer) ) 
		{
			if (hit.transform == mObject) 
			{
				UpdateToolTipPos();
				mInterface.SetMouseOverItem( this );
				if ( Input.GetMouseButtonUp(0) ) 
				{
					mInterface.SetClickedItem( this );
				}
				return true;
			}
		}
		return false;
	}	

	public override void OnGUI() 
	{
		// Update positions the object from these cached values, so it follows the rect as of the
		// most recent OnGUI.
		mCurX = mRect.x;
		mCurY = mRect.y;		
	}
};
