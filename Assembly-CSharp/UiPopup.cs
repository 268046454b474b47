using UnityEngine;

/// <summary>
/// An interface that works like a modal: it sits on its parent interface's GameObject, opens when
/// the parent's open item is clicked (the parent is disabled meanwhile), and is updated and drawn
/// by the parent through PopupUpdate and PopupOnGUI.
/// </summary>
public class UiPopup : UiInterface
{
	public string _ParentInterfaceName;
	public string _OpenBtnName;
	public UiItem mOpenItem;

	public override void Awake()
	{
	}

	public override void Start()
	{
		UiInterface pi = (UiInterface)gameObject.GetComponent(_ParentInterfaceName);
		if (pi == null)
		{
			Debug.LogError("Popup parent "+_ParentInterfaceName+" not found");
			return;
		}
		Initialize(pi);
		mHasGameObject = true;
	}

	public virtual void Initialize(UiInterface parentInt)
	{
		Initialize(parentInt.GetCamera());
		mParentInterface = parentInt;
		mOpenItem = parentInt.FindItem(_OpenBtnName);
		parentInt.AddPopup(this);
	}

	// Without sliding the popup hides at once, so the parent is enabled here; a slide out
	// enables it in SlideOutEnd.
	public override void Show(bool t)
	{
		base.Show(t);
		if (!t && _SlideDuration <= 0 && mParentInterface != null)
		{
			mParentInterface.Enable();
		}
	}

	// Popups are drawn outside the parent's group, so their points convert as a top-level
	// interface's do; mParentInterface is kept for the disable and enable pairing.
	public override Vector2 ScreenToGUIPoint(Vector2 screenpos)
	{
		return new Vector2(screenpos.x * _ScreenHorRes / Screen.width - mRect.x, screenpos.y * _ScreenVerRes / Screen.height - mRect.y);
	}

	public override Vector2 GUIToScreenPoint(Vector2 uipos, bool finalscale)
	{
		Vector2 vt = new Vector2(uipos.x + mRect.x, uipos.y + mRect.y);
		if (finalscale)
		{
			vt.x = vt.x * Screen.width / _ScreenHorRes;
			vt.y = vt.y * Screen.height / _ScreenVerRes;
		}
		return vt;
	}

	// called by the parent interface, after R has rebuilt the parent's items
	public void PopupUpdate()
	{
		if (Input.GetKeyUp(KeyCode.R))
		{
			mOpenItem = mParentInterface.FindItem(_OpenBtnName);
		}
		base.Update();
	}

	public void PopupOnGUI()
	{
		base.OnGUI();
	}

	public override void OnGUI(){
	}
	public override void Update(){
	}
}
