using System;
using UnityEngine;

[Serializable]
public class UiItemInfo
{
    /// <summary>
    /// Values of _Type that UiItem.CreateItem builds from; GroupEnd makes no item.
    /// </summary>
    public static class Type
    {
        public const int Item = 0;
        public const int Button = 1;
        public const int ToggleButton = 2;
        public const int Text = 3;
        public const int EditBox = 4;
        public const int Anim2D = 5;
        public const int GroupEnd = 6;
    }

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
    public Texture2D _ClickMask; // clicks on pixels of alpha under 0.5 are ignored
    public float    _RotateAngle;
    public Vector2  _RotationPivot; // relative to _Pos
    /// <summary>
    /// Children use UiItemInfoC, which has no child list, so nesting stops at one level.
    /// </summary>
    public UiItemInfoC[]    _ChildItems;

    public UiItemInfo()
    {
    }

    public UiItemInfo(UiItemInfoC c)
    {
        _Type = c._Type;
        _Name = c._Name;
        _Pos = c._Pos;
        _CenterReg = c._CenterReg;
        _Scale = c._Scale;
        _ScaleInPixels = c._ScaleInPixels;
        _Skin = c._Skin;
        _Bitmap = c._Bitmap;
        _AnimInfo = c._AnimInfo;
        _PlayAtStartIdx = c._PlayAtStartIdx;
        _LoopTimes = c._LoopTimes;
        _Text = c._Text;
        _TextRect = c._TextRect;
        _Priority = c._Priority;
        _Invisible = c._Invisible;
        _Disabled = c._Disabled;
        _NotInteractive = c._NotInteractive;
        _ClickSound = c._ClickSound;
        _ToolTip = c._ToolTip;
        _AttachCursorOffset = c._AttachCursorOffset;
        _RollOverCursorName = c._RollOverCursorName;
        _ClickMask = c._ClickMask;
        _RotateAngle = c._RotateAngle;
        _RotationPivot = c._RotationPivot;
    }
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
    public Texture2D _ClickMask; // clicks on pixels of alpha under 0.5 are ignored
    public float    _RotateAngle;
    public Vector2  _RotationPivot; // relative to _Pos
}
