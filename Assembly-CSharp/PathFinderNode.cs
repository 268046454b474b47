using UnityEngine;

/// <summary>
/// PathFinderNode is node structure on grid to store pathnodes information on search
/// </summary>
public struct PathFinderNode
{
	public int F;
	public int G;
	public int H;
	public int X;
	public int Z;
	public int PX;
	public int PZ;
}

/// <summary>
/// PathFinderNodeFast is fast node structure on grid to store pathnodes information on search
/// </summary>
struct PathFinderNodeFast
{
	public int F;
	public int G;
	/// <summary>
	/// Parent coordinates are ushort here, so they must lie in 0 to 65535, unlike the int fields of
	/// PathFinderNode.
	/// </summary>
	public ushort PX;
	public ushort PZ;
	public byte Status;
}

/// <summary>
/// Heuristic formula
/// </summary>
public enum HeuristicFormula
{
	/// <summary>
	/// Numbering starts at 1, so 0 names no formula.
	/// </summary>
	Manhattan=1,
	MaxDXDY,
	DiagonalShortCut,
	Euclidean,
	EuclideanNoSQR,
	Custom1
}

/// <summary>
/// PathFinderNodeType is an enumeration that represent types of path nodes
/// </summary>
public enum PathFinderNodeType
{
	/// <summary>
	/// Values are powers of two, so types can be combined as bit flags.
	/// </summary>
	Start=1,
	End=2,
	Open=4,
	Close=8,
	Current=16,
	Path=32
}
