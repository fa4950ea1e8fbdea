/*
 * Links grid nodes on shelves into a graph of possible moves. Nodes are registered in the static
 * list all through Add. Analyze sorts them by x, then walks forward: a node gets predecessors once
 * it is an end node for a path or already has links on that path, and it registers itself in each
 * reachable later node's shelfNodes list. A second, reverse pass builds the BORDER path after two
 * shelves at x = -1 are added. Clear drops the list, and the next Add starts a new one.
 */
using System;
using System.Collections;
using UnityEngine;

public class Node
{
	
	/// <summary>
	/// Analyze fills only startNodes[3], startNodes[4] and endNodes[2]. The lower slots are read
	/// but not set in this file.
	/// </summary>
	public static Node[] startNodes = new Node[5];
	public static Node[] endNodes = new Node[3];
	
	public int x, y;
	/// <summary>
	/// One list per path index. Each list holds nodes that lead into this node, and Analyze keeps
	/// at most one of them per shelf.
	/// </summary>
	public ArrayList[] shelfNodes = new ArrayList[]{new ArrayList(), new ArrayList(), new ArrayList()};
	public Shelf shelf;
	public bool isBusy;

	public Node(int x, int y, Shelf shelf)
	{
		this.x = x;
		this.y = y;
		this.shelf = shelf;
		isBusy = false;
	}

	public override string ToString()
	{
		return "Node(x = " + x + ", y = " +y+")";
	}
	
	public const int START_COUNT = 3;
	public const int END_COUNT = 2;
	public static ArrayList all = null;
	
	static public Node Add( Node node)
	{
		if( all == null) all = new ArrayList();
		all.Add( node);
		return node;
	}
	
	public static void Sort()
	{
		all.Sort( new CompareNode());
	}
	
	/// <summary>
	/// On the same shelf, or into column 12, only the next cell to the right on the same row
	/// counts. Otherwise the current x must be between 1 and 10, and the target may be up to two
	/// rows away and 1 to 3 columns right. For example, (4,5) to (6,6) is allowed.
	/// </summary>
	private static bool CanMoveFromNextNode( Node currentNode, Node nextNode)
	{
		if( currentNode.shelf == nextNode.shelf || nextNode.x == 12)
		{
			return currentNode.y == nextNode.y && currentNode.x == nextNode.x - 1;
		}else if( currentNode.x >= 1 && currentNode.x < 11)
		{
			return 
				currentNode.y == nextNode.y - 2 && (currentNode.x == nextNode.x - 1 || currentNode.x == nextNode.x - 2) ||
				currentNode.y == nextNode.y - 1 && (currentNode.x == nextNode.x - 1 || currentNode.x == nextNode.x - 2 || currentNode.x == nextNode.x - 3) ||
				currentNode.y == nextNode.y && (currentNode.x == nextNode.x - 2 || currentNode.x == nextNode.x - 3) ||
				currentNode.y == nextNode.y + 1 && (currentNode.x == nextNode.x - 2 || currentNode.x == nextNode.x - 3) ||
				currentNode.y == nextNode.y + 2 && (currentNode.x == nextNode.x - 1 || currentNode.x == nextNode.x - 2);
		}else return false; 
	}
	
	/// <summary>
	/// This is the mirror of CanMoveFromNextNode, moving leftward, and it needs the current x to be
	/// at least 3 off-shelf.
	/// </summary>
	private static bool CanMoveFromNextNodeReverse( Node currentNode, Node nextNode)
	{
		if( currentNode.shelf == nextNode.shelf)
		{
			return currentNode.y == nextNode.y && currentNode.x == nextNode.x + 1;
		}else if( currentNode.x >= 3)
		{
			return 
				currentNode.y == nextNode.y - 2 && (currentNode.x == nextNode.x + 1 || currentNode.x == nextNode.x + 2) ||
				currentNode.y == nextNode.y - 1 && (currentNode.x == nextNode.x + 1 || currentNode.x == nextNode.x + 2 || currentNode.x == nextNode.x + 3) ||
				currentNode.y == nextNode.y && (currentNode.x == nextNode.x + 2 || currentNode.x == nextNode.x + 3) ||
				currentNode.y == nextNode.y + 1 && (currentNode.x == nextNode.x + 2 || currentNode.x == nextNode.x + 3) ||
				currentNode.y == nextNode.y + 2 && (currentNode.x == nextNode.x + 1 || currentNode.x == nextNode.x + 2);
		}else return false;  
	}
	
	/// <summary>
	/// The forward pass relies on the sort by x, so only nodes later in the list can be next nodes.
	/// </summary>
	public static void Analyze()
	{
		Sort();
		for( int __i = 0; __i < all.Count; __i++)
		{
			Node __currentNode = (Node)all[__i];
			bool[] __needNext = new bool[END_COUNT];
			for( int __j = 0; __j < END_COUNT; __j++) 
				__needNext[__j] = __currentNode == endNodes[__j] || __currentNode.shelfNodes[__j].Count > 0;
			ArrayList[] __shelfs = new ArrayList[]{new ArrayList(), new ArrayList(), new ArrayList()};
			
			// __shelfs lets the current node link into only the first reachable node of each shelf
			// for each path.
			for( int __j = __i + 1; __j < all.Count; __j++) 
			{
				Node __nextNode = (Node)all[__j];
				if(CanMoveFromNextNode(__currentNode, __nextNode))
				{
					for( int __path = 0; __path < END_COUNT; __path++) 
					{
						if(__needNext[__path] && !__shelfs[__path].Contains(__nextNode.shelf))
						{
							// Removing earlier links from the current shelf keeps one predecessor
							// per shelf, namely the last one processed, which has the largest x.
							for( int __k = __nextNode.shelfNodes[__path].Count - 1; __k >= 0; __k--)
							{
								Node __shelfNode = (Node)__nextNode.shelfNodes[__path][__k];
								if(__shelfNode.shelf == __currentNode.shelf)
								{
									__nextNode.shelfNodes[__path].Remove(__shelfNode);
								}
							}
							__nextNode.shelfNodes[__path].Add(__currentNode);
							__shelfs[__path].Add(__nextNode.shelf);
						}
					}
				}
			}
		}
		// The reverse pass looks for nodes at x = -1 on rows 4 and 6 after these shelves are added
		// and the list is sorted again.
		Shelf.Add(new Shelf(-1, 4, 4));
		Shelf.Add(new Shelf(-1, 6, 4));
		Sort();
		for( int __i = all.Count - 1; __i >= 0; __i--)
		{
			Node __currentNode = (Node)all[__i];			
			if( __currentNode == endNodes[0] || __currentNode == endNodes[1] )
				continue;
			if( __currentNode.x == 11 && __currentNode.y == 4)
			{
				endNodes[2] = __currentNode;
			}
			if( __currentNode.x == -1 && __currentNode.y == 4)
			{
				startNodes[3] = __currentNode;
			}
			if( __currentNode.x == -1 && __currentNode.y == 6)
			{
				startNodes[4] = __currentNode;
			}		
			// BORDER propagation starts at (11,4) and spreads through nodes that already have
			// BORDER links.
			bool __needNext = __currentNode.x == 11 && __currentNode.y == 4 || __currentNode.shelfNodes[(int)PathBrain.PATH_TYPE.BORDER].Count > 0;
			ArrayList __shelfs = new ArrayList();
			for( int __j = __i - 1; __j >= 0; __j--) 
			{
				Node __nextNode = (Node)all[__j];
				if(CanMoveFromNextNodeReverse(__currentNode, __nextNode) && __needNext && !__shelfs.Contains(__nextNode.shelf))
				{
					for( int __k = __nextNode.shelfNodes[(int)PathBrain.PATH_TYPE.BORDER].Count - 1; __k >= 0; __k--)
					{
						Node __shelfNode = (Node)__nextNode.shelfNodes[(int)PathBrain.PATH_TYPE.BORDER][__k];
						if(__shelfNode.shelf == __currentNode.shelf)
						{
							__nextNode.shelfNodes[(int)PathBrain.PATH_TYPE.BORDER].Remove(__shelfNode);
						}
					}
					__nextNode.shelfNodes[(int)PathBrain.PATH_TYPE.BORDER].Add(__currentNode);
					__shelfs.Add(__nextNode.shelf);
				}
			}
		}
	}
	
	/// <summary>
	/// The entries are nulled before the list is dropped.
	/// </summary>
	public static void Clear()
	{
		if( all != null)
		{
			for( int __i = 0; __i < all.Count; __i++)
				all[__i] = null;
			all = null;
		}
	}

	/// <summary>
	/// Compares by x only. ArrayList.Sort is not stable, so nodes in the same column can come out
	/// in any order.
	/// </summary>
	private class CompareNode : System.Collections.IComparer
	{
		public int Compare(System.Object x, System.Object y)
		{
			return ((Node)x).x - ((Node)y).x;
		}
	}
}
