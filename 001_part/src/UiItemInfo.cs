using System;
using UnityEngine;

[Serializable]
public class UiItemInfo
{
    public int      _Type;
    public string   _Name;
    /// <summary>
    /// For example, (0.5, 0.5) is the centre and (1, 0) the upper right, so y grows downward.
    /// </summary>
    public Vector3  _Pos; //in  relative coordinates, 0,0 is upper left, 1,1 lower-right
    public bool     _CenterReg;
    public Vector3  _Scale; //in pixels; Image buttons only; Z scale assumed 1
    public bool     _ScaleInPixels;
    public GUISkin  _Skin;
    public Texture  _Bitmap;
    public UiAnimInfo[] _AnimInfo;
    public int      _PlayAtStartIdx;
    public int      _LoopTimes;
    public string   _Text;
    public Rect     _TextRect;
    public int      _Priority;
    public bool     _Invisible;
    public bool     _Disabled;
    public bool     _NotInteractive;
    public AudioClip _ClickSound;

    public UiToolTipInfo _ToolTip;
    public Vector2  _AttachCursorOffset;
    public string   _RollOverCursorName  = null; // If value set, RolloverCursor object invoke CurosrBase.ChangeRollOverImage( value )
    /// <summary>
    /// Children use UiItemInfoC, which has no child list, so nesting stops at one level.
    /// </summary>
    public UiItemInfoC[]    _ChildItems;
}

/// <summary>
/// UiItemInfoC repeats every field of UiItemInfo except _ChildItems, so child items cannot hold
/// children of their own. A field added to one class has to be added to the other for both to carry
/// the same settings.
/// </summary>
[Serializable]
public class UiItemInfoC
{
    public int      _Type;
    public string   _Name;
    public Vector3  _Pos; //in  relative coordinates, 0,0 is upper left, 1,1 lower-right
    public bool     _CenterReg;
    public Vector3  _Scale; //in pixels; Image buttons only; Z scale assumed 1
    public bool     _ScaleInPixels;
    public GUISkin  _Skin;
    public Texture  _Bitmap;
    public UiAnimInfo[] _AnimInfo;
    public int      _PlayAtStartIdx;
    public int      _LoopTimes;
    public string   _Text;
    public Rect     _TextRect;
    public int      _Priority;
    public bool     _Invisible;
    public bool     _Disabled;
    public bool     _NotInteractive;
    public AudioClip _ClickSound;

    public UiToolTipInfo _ToolTip;
    public Vector2  _AttachCursorOffset;
    public string   _RollOverCursorName  = null; // If value set, RolloverCursor object invoke CurosrBase.ChangeRollOverImage( value )
}
