/*
 * Finds walkable routes over a cost grid loaded from a binary file, using A* search and then
 * thinning the route with straight-line checks. Initialize must run first: it fills the static
 * grid and builds the node array and the heap whose comparer reads F values from that same array.
 * FindPath calls GetPath, which maps world points to cells, expands neighbors in eight directions
 * until the end cell is reached, and walks parent links back into mClose. SmoothPath then drops
 * cells a straight walk can skip, and FindPath turns the rest into world points. All state is
 * static and reused between calls.
 */
using UnityEngine;
using System.Collections; 
using System.Collections.Generic; 

[System.Serializable]
public class mpPath
{
	//----------------------------------------------
	public static byte[,] mGrid = null;		
	/// <summary>
	/// Column (x) and row (z) counts of mGrid, which is indexed [x,z]; a flat cell index is
	/// z*mGridX+x, so cell (3,2) in a 10-wide grid is 23.
	/// </summary>
	public static ushort mGridX=0; 		
	public static ushort mGridZ=0; 
	
	/// <summary>
	/// One search record per cell at its flat index; its F values also order mOpen through the
	/// comparer built in Initialize.
	/// </summary>
	private static PathFinderNodeFast[] mCalcGrid = null;	
	private static List<PathFinderNode> mClose = new List<PathFinderNode>();	
	/// <summary>
	/// Holds flat cell indices; a cell can appear more than once, since an improved cell is pushed
	/// again without removing its older entry.
	/// </summary>
	private static PriorityQueueB<int> mOpen = null;			
	private static bool mStop=false;
	private static bool mStopped=true;	
	
	static float mMinX;
	static float  mMinZ; 
	static float  mMaxX; 
	static float  mMaxZ; 
	
	private static HeuristicFormula mFormula = HeuristicFormula.Custom1;	
	private static int mHEstimate = 2;						
	private static bool mTieBreaker = true;					
	private static int mSearchLimit = 10000;					
	/// <summary>
	/// Status values meaning open and closed for the current search; GetPath raises both by 2 each
	/// time.
	/// </summary>
	private static byte mOpenNodeValue=1;
    private static byte mCloseNodeValue=2; 
	
	private static int mH=0; 
	private static int mLocation=0; 
	private static int mNewLocation=0;
	private static ushort mLocationX=0; 
	private static ushort mLocationZ=0;  
	private static ushort mNewLocationX=0; 
	private static ushort mNewLocationZ=0; 
	private static ushort mEndLocationX=0; 
	private static ushort mEndLocationZ=0; 

	private static int mCloseNodeCounter=0; 	
	private static bool mFound = false; 
	/// <summary>
	/// (dx,dz) steps: four orthogonal ones first, then four diagonal ones.
	/// </summary>
	private static sbyte[,] mDirection=new sbyte[,] { {0,-1}, {1,0}, {0,1}, {-1,0}, {1,-1}, {1,1}, {-1,1}, {-1,-1} };	
	private static int mEndLocation =0; 
	private static int mNewG=0;
	/// <summary>
	/// Cell edge length from the file, with its inverse, half (for cell centers) and quarter (the
	/// step used by RemoveUnneededNodes).
	/// </summary>
	static float mGridSize; 
	static float mInvGridSize; 
	static float mHalfGridSize; 	
	static float mCrawlDistance; 
	/// <summary>
	/// Scratch points set by GetDistanceBetweenNodes and then read by RemoveUnneededNodes.
	/// </summary>
	private static Vector2 mNode1;
	private static Vector2 mNode2; 
	
	/// <summary>
	/// Column and row of the last point passed to GetWorldToGridPosition.
	/// </summary>
	private static int mMx = 0; 
	private static int mMz = 0; 

	/// <summary>
	/// Returns false only when the file is absent; otherwise it reads the header and grid, sets the
	/// derived sizes and prepares the search buffers.
	/// </summary>
	public static bool Initialize( string filename)
	{			
		if(!System.IO.File.Exists(filename))
		{
			Debug.Log("No File"); 
			return false; 
		}
		else
		{
			Debug.Log("File found"); 
		}
		
		using System.IO.BinaryReader r = new System.IO.BinaryReader( System.IO.File.Open(filename,System.IO.FileMode.Open));
		
		// Header: minimum x and z, maximum x and z and cell size as floats, then the x and z cell
		// counts as unsigned 16-bit values.
		mMinX =r.ReadSingle(); 
		mMinZ =r.ReadSingle(); 
		mMaxX=r.ReadSingle(); 
		mMaxZ=r.ReadSingle(); 
		mGridSize =r.ReadSingle(); 
		mGridX=r.ReadUInt16(); 
		mGridZ=r.ReadUInt16(); 		

		mGrid=new byte[mGridX,mGridZ];
		
		byte [] temp; 
		
		mInvGridSize = 1.0f/ mGridSize; 
		mHalfGridSize = mGridSize/2.0f; 
		mCrawlDistance = mGridSize/4.0f; 
		
		// Each following record is one z row of mGridX bytes, stored transposed into mGrid[x,z].
		for (int i=0;i<mGridZ;i++)
		{
			temp=r.ReadBytes(mGridX); 
			
			for(int j=0; j< mGridX; j ++)
			{
				mGrid[j,i] = temp[j]; 				
			}			
		}					
		r.Close(); 
	    
	    // The node array is kept when its size matches, but the queue is rebuilt each time so its
	    // comparer points at the current array.
	    if (mCalcGrid == null || mCalcGrid.Length!=mGridX*mGridZ)	    
	        mCalcGrid=new PathFinderNodeFast[mGridX*mGridZ];			
	    
	    mOpen=new PriorityQueueB<int> (new mpComparePFNodeMatrix(mCalcGrid)); 	    

		return true;
	}

	/// <summary>
	/// Returns null when no path is found or the search limit is hit; otherwise world points whose
	/// y stays 0.
	/// </summary>
	public static Vector3[] FindPath(Vector3 start, Vector3 end)
	{
		List<PathFinderNode> path =GetPath(start,end);				
		if (path == null)
			return null;
		// GetPath lists the cells end first; the points run from start to end.
		path.Reverse();
		
		path = SmoothPath(path); 
		
		// With two or fewer nodes there is no middle node left to drop.
		if (path.Count>2)
		{	
			path = SmoothPath(path);
		}
		
		Vector3 [] final_path=new Vector3[path.Count]; 
		
		// Interior nodes become cell centers: with cell size 2 and minimum x -10, cell X 3 gives
		// 3*2+1-10 = -3.
		for (int i=1;i<path.Count-1;i++)
		{			
			final_path[i].x = path[i].X*mGridSize + mHalfGridSize+mMinX;			
			final_path[i].z = path[i].Z*mGridSize + mHalfGridSize+mMinZ; 
		}
		
		// The ends use the exact requested points; if both fall in one cell, the single entry ends
		// up with end's x and z.
		final_path[0].x = start.x; 
		final_path[0].z = start.z; 
		final_path[path.Count-1].x = end.x; 
		final_path[path.Count-1].z  = end.z; 
		return final_path; 
	}

	/// <summary>
	/// Truncates toward zero, so with minimum x 0 and cell size 2, x 5.3 maps to column 2; the
	/// column and row are also kept in mMx and mMz for GetPath.
	/// </summary>
	private static int GetWorldToGridPosition(Vector3 pos)
	{
		mMx = (int) ((pos.x-mMinX)/mGridSize);
		mMz = (int)((pos.z-mMinZ)/mGridSize); 
		
		Debug.Log (" mMx = "+mMx +" mMz = "+mMz);
		
		return (mMz*mGridX + mMx); 
	}
	
	/// <summary>
	/// A* over mCalcGrid from the start cell to the end cell; returns mClose holding the route, or
	/// null when the open set empties or too many cells have been expanded.
	/// </summary>
	private static List<PathFinderNode> GetPath(Vector3 start, Vector3 end) 
	{
		mFound=false;
		mStop=false; 
		mStopped=false; 
		mCloseNodeCounter=0;
		// New marker values for each search make the Status left from earlier searches count as
		// neither open nor closed; before the markers wrap, mCalcGrid is cleared and they restart.
		if (mCloseNodeValue >= 254)
		{
			System.Array.Clear(mCalcGrid, 0, mCalcGrid.Length);
			mOpenNodeValue=1;
			mCloseNodeValue=2;
		}
		mOpenNodeValue+=2;
		mCloseNodeValue+=2;
		mOpen.Clear(); 
        mClose.Clear();
	
		// The start is mapped last so that mMx and mMz hold the start cell, used for its parent
		// link and for the tie breaker.
		mEndLocation = GetWorldToGridPosition(end);
		mLocation = GetWorldToGridPosition(start);
		
		mEndLocationX=(ushort) (mEndLocation%mGridX); 
		mEndLocationZ=(ushort) (mEndLocation/mGridX); 	
		
		Debug.Log ("end position = "+mEndLocationX+" "+mEndLocationZ); 
		
		mCalcGrid[mLocation].G =0; 
		mCalcGrid[mLocation].F = mHEstimate;
		// The start cell is its own parent, which is what stops the walk back along parent links.
		mCalcGrid[mLocation].PX = (ushort) mMx;
		mCalcGrid[mLocation].PZ = (ushort) mMz; 
		mCalcGrid[mLocation].Status = mOpenNodeValue; 
		
		mOpen.Push(mLocation); 		
		while(mOpen.Count > 0 && !mStop)
		{	
			// The index with the lowest F comes out first.
			mLocation=mOpen.Pop();	
			
			//Is it in closed list? means this node was already processed
            if(mCalcGrid[mLocation].Status==mCloseNodeValue)
                continue;

			mLocationX = (ushort) (mLocation%mGridX); 
			mLocationZ = (ushort) (mLocation/mGridX); 
			
			if(mLocation==mEndLocation)
            {
                mCalcGrid[mLocation].Status=mCloseNodeValue;
                mFound=true;
                break;	
            }
				
			// mCloseNodeCounter counts expanded cells, so the search gives up once 10001 cells
			// have been expanded.
			if(mCloseNodeCounter > mSearchLimit)
            {
                mStopped=true; 
				Debug.Log("Search limit reached");
                return null; 
            }
								
			for(int i=0;i<8;i++)
            {
                // Casting to ushort turns a -1 step from column or row 0 into 65535, which the
                // bounds test below rejects; mNewLocation is used only after that test.
                mNewLocationX=(ushort)(mLocationX+mDirection[i,0]);
                mNewLocationZ=(ushort) (mLocationZ+mDirection[i,1]);
                mNewLocation=mNewLocationZ*mGridX+mNewLocationX;

                if (mNewLocationX>=mGridX || mNewLocationZ >= mGridZ)
                    continue; 
				
				// 0 cells are never entered.
				if (mGrid[mNewLocationX,mNewLocationZ]==0)	
					continue; 
            
                // Step cost depends only on the target cell's value and is the same for straight
                // and diagonal moves: value 1 costs (int)2.41 = 2, value 3 costs 7.
                mNewG=mCalcGrid[mLocation].G 	+ (int)(mGrid[mNewLocationX,mNewLocationZ]*2.41); 

                // A cell already open or closed is updated only when this route is strictly
                // cheaper; a closed cell updated here is reopened below.
                if((mCalcGrid[mNewLocation].Status==mOpenNodeValue || 
					mCalcGrid[mNewLocation].Status==mCloseNodeValue) 
				   				    && mCalcGrid[mNewLocation].G <= mNewG)
                    continue;                              

                mCalcGrid[mNewLocation].PX=mLocationX;
                mCalcGrid[mNewLocation].PZ=mLocationZ;

                mCalcGrid[mNewLocation].G=mNewG;  
				
				
				// HeuristicFormula values not listed fall back to the Manhattan estimate.
				switch(mFormula)
                {
					default:
					case HeuristicFormula.Manhattan:
						mH=mHEstimate*(Mathf.Abs(mNewLocationX-mEndLocationX) + Mathf.Abs(mNewLocationZ - mEndLocationZ));
						break; 
					case HeuristicFormula.MaxDXDY:
						mH=mHEstimate*Mathf.Max(Mathf.Abs(mNewLocationX-mEndLocationX), Mathf.Abs(mNewLocationZ-mEndLocationZ)); 
						break; 
					case HeuristicFormula.DiagonalShortCut:
						int h_diagonal = Mathf.Min(Mathf.Abs(mNewLocationX-mEndLocationX), Mathf.Abs(mNewLocationZ-mEndLocationZ)); 
						int h_straight= Mathf.Abs(mNewLocationX-mEndLocationX)+ Mathf.Abs(mNewLocationZ-mEndLocationZ);
						mH=mHEstimate*2*h_diagonal +  mHEstimate*(h_straight-2*h_diagonal); 
						break; 
					case HeuristicFormula.Euclidean:
						mH=(int)(mHEstimate*Mathf.Sqrt(Mathf.Pow((mNewLocationX-mEndLocationX),2) +Mathf.Pow((mNewLocationZ-mEndLocationZ),2)));
						break; 
					case HeuristicFormula.EuclideanNoSQR:
						mH=(int)(mHEstimate*(Mathf.Pow((mNewLocationX-mEndLocationX),2) +Mathf.Pow((mNewLocationZ-mEndLocationZ),2)));
						break; 
					case HeuristicFormula.Custom1:
						
						
						// Custom1 example: for dx 3 and dz 1, Orthogonal is 2, Diagonal is (4-2)/2
						// = 1, and mH is 2*(1+2+3+1) = 14.
						Vector3 dxy=new Vector3(Mathf.Abs(mEndLocationX-mNewLocationX),Mathf.Abs(mEndLocationZ-mNewLocationZ));
						int Orthogonal =(int)Mathf.Abs(dxy.x-dxy.y);
						int Diagonal=(int)Mathf.Abs(((dxy.x+dxy.y)-Orthogonal)/2.0f);
						mH=(int) (mHEstimate*(Diagonal+Orthogonal+dxy.x+dxy.y));						
						break; 
					
				}
				
				
				if(mTieBreaker)
                {
					//There are ways, to make the H heuristic value more precise, 
					//this results in a better looking and optimized path, we call it
					//a tie breaker. 
                    int dx1=mLocationX-mEndLocationX; 
                    // cross is the cross product of the current cell's offset from the end and the
                    // start cell's offset from the end; it grows as the current cell strays from
                    // the straight start-end line.
                    int dz1=mLocationZ-mEndLocationZ;
                    int dx2=mMx-mEndLocationX; 
                    int dz2=mMz-mEndLocationZ; 
                    int cross=Mathf.Abs(dx1*dz2-dx2*dz1);  
                    // Scaled by 0.001 and truncated, so it adds to mH only once cross reaches
                    // 1000.
                    mH= (int) (mH + cross*0.001);
                }
				
				// F must be set before Push, since the heap orders indices by reading F from
				// mCalcGrid.
				mCalcGrid[mNewLocation].F=mNewG+mH;
				
				mOpen.Push(mNewLocation); 
				mCalcGrid[mNewLocation].Status=mOpenNodeValue;			
				
			}
			
			mCloseNodeCounter++;             
			// Marked closed after its neighbors are handled, so a later stale copy of it in the
			// heap is skipped.
			mCalcGrid[mLocation].Status=mCloseNodeValue;	
		}
		
		// Follow parent links from the end cell back to the start, copying each cell's record into
		// a node value with H 0.
		if(mFound)
        {
            mClose.Clear(); 
            int posx= mEndLocationX;
            int posz=mEndLocationZ;			
						
		    PathFinderNodeFast fNodeTmp=mCalcGrid[posz*mGridX+posx]; 
			
			PathFinderNode fNode=new PathFinderNode();
			fNode.F=fNodeTmp.F;
			fNode.G=fNodeTmp.G;
			fNode.H=0;
			fNode.PX=fNodeTmp.PX;
			fNode.PZ=fNodeTmp.PZ;
			fNode.X=mEndLocationX;
			fNode.Z=mEndLocationZ;

            while(fNode.X!=fNode.PX || fNode.Z!=fNode.PZ)
            {		
				mClose.Add(fNode);
				        
				posx=fNode.PX; 
			    posz=fNode.PZ; 
				fNodeTmp=mCalcGrid[posz*mGridX+posx]; 
				fNode.F=fNodeTmp.F;
				fNode.G=fNodeTmp.G;
				fNode.H=0;
				fNode.PX=fNodeTmp.PX;
				fNode.PZ=fNodeTmp.PZ;
				fNode.X=posx;
				fNode.Z=posz;
			    
            }
			
			// The start cell, whose parent is itself, is added last.
			mClose.Add(fNode);				
			
            mStopped=true;
			
			Debug.Log("number of searches = " + mCloseNodeCounter); 
			
            
            // The returned list is the static mClose, which the next search clears.
            return mClose; 
        }
        else
        {
            mStopped=true; 
            return null;
        }	
	}

	/// <summary>
	/// Distance between two cell centers in world units; it also leaves those centers in mNode1 and
	/// mNode2 for RemoveUnneededNodes.
	/// </summary>
	private static float GetDistanceBetweenNodes(PathFinderNode n1, PathFinderNode n2)
	{		
		mNode1.x = n1.X*mGridSize + mHalfGridSize+mMinX;		
		mNode1.y = n1.Z*mGridSize + mHalfGridSize+ mMinZ; 		
		mNode2.x = n2.X*mGridSize + mHalfGridSize+mMinX;		
		mNode2.y = n2.Z*mGridSize + mHalfGridSize+ mMinZ; 		
		return (Vector2.Distance(mNode1,mNode2)); 	
	}
	
	/// <summary>
	/// For each kept node i, tries the node two ahead: while the straight walk from i to it crosses
	/// no 0 cell, the node between them is removed and the new node two ahead is tried. Edits and
	/// returns the list passed in.
	/// </summary>
	private static List<PathFinderNode> SmoothPath(List<PathFinderNode> pathNodes)
	{
		for (int i = 0; i < pathNodes.Count-1;i++)
		{
			int index = i+2;	
			bool bContinue = true; 
			while (bContinue && index < pathNodes.Count)
			{
				float distance  = GetDistanceBetweenNodes(pathNodes[i],pathNodes[index]);
				// Number of quarter-cell steps: with cell size 2 (crawl 0.5), a distance of 4
				// gives 8 steps.
				bContinue = RemoveUnneededNodes((int) (distance / mCrawlDistance));	
				if (bContinue)
				{
					pathNodes.RemoveAt(index-1);	
				}
			}
		}	
		return pathNodes; 	
	}
	
	/// <summary>
	/// Steps from mNode1 toward mNode2 in quarter cells, along x or along z if steep, for the given
	/// number of steps. It fails on a 0 cell and succeeds on reaching mNode2's cell; 0 steps succeeds.
	/// </summary>
	private static bool RemoveUnneededNodes(int steps)
	{
		// Lines steeper than 45 degrees, or with equal x, are walked along z; others are walked
		// along x.
		bool b_vertical = false; 
		float slope; 	
		if (mNode1.x-mNode2.x == 0.0f)
		{
			b_vertical = true; 
			// With equal x, this large slope keeps x = (z - b)/slope at about mNode1's x.
			slope =  10000000000.0f;				
		}
		else 
		{
			slope = (mNode1.y-mNode2.y)/ (mNode1.x-mNode2.x);	
			if (slope > 1 || slope < -1)
			{
				b_vertical= true; 	
			}		
		}
		float d;
		if (!b_vertical)
		{
			d = mNode1.x-mNode2.x; 
		}
		else 
		{
			d = mNode1.y-mNode2.y; 	
		}			
		float x = mNode1.x;
		float z = mNode1.y;
		float b = z - slope * x; 		
		// Steps move toward mNode2: positive when mNode2 lies at a higher x (or z), negative
		// otherwise.
		if (d < 0.0f)
		{
			d = mCrawlDistance;			
		}
		else 
		{
			d = -mCrawlDistance; 	
		}
				
		for(int ii = 0; ii < steps; ii++) 
		{
			if (!b_vertical)
			{
				x = x + d; 
				z = slope * x + b;
			}
			else 
			{
				z = z + d;
				x = (z - b)/ slope; 
			}		
	
			// The sample point and mNode2 are turned into cells by truncation.
			int ix = (int) ((x-mMinX) *mInvGridSize);
			int iz = (int) ((z-mMinZ) *mInvGridSize);
			int end_ix = (int) ((mNode2.x-mMinX) *mInvGridSize);
			int end_iz = (int) ((mNode2.y-mMinZ) *mInvGridSize);
			
			// Reaching mNode2's cell ends the walk with success before that cell's value is
			// checked.
			if (ix == end_ix)	
			{
				if (iz == end_iz)
				{
					break; 	
				}
			}	
			if ( mGrid[ix,iz]==0)
			{
				return false; 	
			}								
		}
		return true; 
	}	

/// <summary>
/// Orders flat cell indices by F in the shared array, lowest first; equal F compares as 0, so ties
/// come out in no set order.
/// </summary>
internal class mpComparePFNodeMatrix : IComparer<int>
    {
        PathFinderNodeFast [] mMatrix; 
        public mpComparePFNodeMatrix( PathFinderNodeFast[] matrix) 
        { 
			mMatrix = matrix;  
		}
					
	    public int Compare(int a, int b)
        {
            if (mMatrix[a].F > mMatrix[b].F)
                return 1;
            else if (mMatrix[a].F < mMatrix[b].F)
                return -1;
            return 0;
        }
    }

	/// <summary>
	/// Binary min-heap in a list: the parent of slot p is (p-1)/2 and its children are 2p+1 and
	/// 2p+2.
	/// </summary>
	internal class PriorityQueueB<T>
	    {
		    public PriorityQueueB()
		    { 
			        InnerList = new List<T>();
			        mComparer = Comparer<T>.Default;
		    }

	    protected List<T> InnerList = new List<T>();
	    protected IComparer<T> mComparer;

	    public PriorityQueueB(IComparer<T> comparer)
	    {
	        mComparer = comparer;
	    }

	    public PriorityQueueB(IComparer<T> comparer,int capacity)
	    {
	        mComparer = comparer;
	        InnerList.Capacity = capacity; 
	    }

	    protected void SwitchElements(int i, int j)
	    {
	        T h = InnerList[i];
	        InnerList[i] = InnerList[j];
	        InnerList[j] = h;
	    }

	    protected virtual int OnCompare(int i, int j)
	    {
	        return mComparer.Compare(InnerList[i], InnerList[j]);
	    }

	    /// <summary>
	    /// Appends at the end and swaps upward while the item is smaller than its parent; returns
	    /// the slot where it settles.
	    /// </summary>
	    public int Push(T item)
	    {

	        int p = InnerList.Count, p2;
	        InnerList.Add(item); // E[p] = O

	        do
	        {
	            if (p == 0)
	                break;
	            p2 = (p - 1) / 2;
	            if (OnCompare(p, p2) < 0)
	            {
	                SwitchElements(p, p2);
	                p = p2;
	            }
	            else
	                break;
	        } while (true);
	        return p;
	    }

	   /// <summary>
	   /// Takes the root, moves the last item into its place and swaps it down with the smaller
	   /// child until neither child is smaller. On an empty queue the list indexer throws; GetPath
	   /// pops only while Count is above 0.
	   /// </summary>
	   public T Pop()
 	   {
	        T result = InnerList[0];
	        int p = 0, p1, p2, pn;
	        InnerList[0] = InnerList[InnerList.Count - 1];
	        InnerList.RemoveAt(InnerList.Count - 1);
	        do
	        {
	            pn = p;
	            p1 = 2 * p + 1;
	            p2 = 2 * p + 2;
	            if (InnerList.Count > p1 && OnCompare(p, p1) > 0) // links kleiner
	                p = p1;
	            if (InnerList.Count > p2 && OnCompare(p, p2) > 0) // rechts noch kleiner
	                p = p2;

	            if (p == pn)
	                break;
	            SwitchElements(p, pn); 
	        } while (true);
	        return result;

	     }


	     /// <summary>
	     /// Returns the default value instead of throwing when empty.
	     /// </summary>
	     public T Peek()
	     {
	         if (InnerList.Count > 0)
	             return InnerList[0];
	         return default(T);
    	 }

	     public void Clear()
	     {
	        InnerList.Clear();
	     }

	    public int Count
		{
		    get { return InnerList.Count; }
		}

	     /// <summary>
	     /// Scans every item and removes the last one the comparer rates equal to item; with
	     /// mpComparePFNodeMatrix that means equal F, not the same index.
	     /// </summary>
	     public void RemoveLocation(T item)
	     {
	        int i = -1;
            for(int j=0;j<InnerList.Count;j++)
            {
                if(mComparer.Compare(InnerList[j],item)==0)
                    i=j;
            }
             
	        if (i != -1)
	            InnerList.RemoveAt(i);
	     }
 	}	
}
