/*
 * Holds a cursor texture and draws it, tinted by _BlendColor, as a borderless GUI button. Its
 * top-left corner is the stored position minus the registration offset. SetPosition only records
 * the point; the rect is recomputed on each OnDraw.
 */
using UnityEngine;

public class UiCursor
{
	public Texture			mTexture;
	public UiItem			mItem;
	public Rect				mRect;
	public Vector2			mRegOffset;
	public Vector2			mPos;

	public Color 			_BlendColor;
	
	// rx, ry are the cursor's width and height, sx, sy its position.
	public UiCursor(Texture2D tex, float rx, float ry, float sx, float sy)
	{
		mTexture = tex;
		mRect = new Rect(sx, sy, rx, ry);
		mPos = new Vector2(sx, sy);
		_BlendColor = Color.white;
	}

	public void SetPosition(float mx, float my) { mPos.x = mx;  mPos.y = my; }
	
	public string GetName() { return mTexture.name; }
	public Texture GetTexture() { return mTexture; }
	
	public void OnDraw() 
	{
		if ( mTexture) 
		{
			mRect.x = mPos.x - mRegOffset.x;
			mRect.y = mPos.y - mRegOffset.y;

			GUI.skin = null;
			GUI.contentColor = _BlendColor;
			GUI.backgroundColor = _BlendColor;
			
			// A fresh style with the texture as background for the normal, active and hover states
			// makes the button show only the image.
			GUIStyle tS = new GUIStyle();
			tS.normal.background = mTexture as Texture2D;
			tS.active.background = mTexture as Texture2D;
			tS.hover.background = mTexture as Texture2D;
			
			GUI.Button( mRect, "", tS);
			// Colours go back to white so that later GUI drawing isn't tinted.
			GUI.contentColor = Color.white;
			GUI.backgroundColor = Color.white;
		}
	}
};
