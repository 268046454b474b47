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

	// called by the parent interface
	public void PopupUpdate()
	{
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
