/// <summary>
/// Look of an item: NORMAL at rest, HIGHLIGHT while hovered, CLICKED while the button is held on it.
/// </summary>
public enum UiItemState
{
	NORMAL,
	HIGHLIGHT,
	CLICKED
}
