/*
 * Represents a horizontal shelf on the grid with a collision segment along its bottom edge, and
 * keeps a static list of all shelves. The first Add after a Clear seeds five fixed shelves and
 * their nodes, recording the end and start nodes in Node, before adding the caller's shelf.
 */
using UnityEngine;
using System.Collections;

public class Shelf {
	public int x,y,width;
	private TorreNor.Segment _collider;
	public Shelf(int x,int y,int width,bool mustGenerateNodes)
	{
		this.x = x;
		this.y = y;
		this.width = width;
		if (mustGenerateNodes)
		{
			for (int i=0;i<width;i++)
			{
				Node.Add(new Node(x+i,y,this));
			}
		}
		// The segment runs from the left edge of cell x to the left edge of cell x+width, which is
		// the right edge of the last cell.
		_collider = new TorreNor.Segment(new Vector2(PathClass.XToCellLeftX(this.x),PathClass.YToCellBottomY(this.y)),new Vector2(PathClass.XToCellLeftX(this.x+this.width),PathClass.YToCellBottomY(this.y)));
	}

	public Shelf(int x,int y,int width)
		:this(x,y,width,true)
	{
	}

	public static ArrayList all = null;

	public override string ToString ()
	{
		return "Shelf(x = "+x+", y = "+y+", width = "+width+")";
	}

	public TorreNor.IntersectResult IsCollision(TorreNor.Circle circle)
	{
		TorreNor.IntersectResult result = TorreNor.IntersectResult.noExist;
		// One-sided test: only circles whose centre is at or above the shelf line are checked for
		// intersection.
		if (circle.center.y>=_collider.center.y)
			result =TorreNor.CollisionClass.GetIntersect(circle,_collider);
		return result;
	}

	public TorreNor.IntersectResult IsCollision(TorreNor.Segment segment)
	{
		TorreNor.IntersectResult result = TorreNor.IntersectResult.noExist;
		result =TorreNor.CollisionClass.GetIntersect(segment,_collider);
		return result;
	}


	static public Shelf Add(Shelf shelf)
	{
		if (all==null)
		{		
			// The fixed shelves pass false and add their nodes explicitly so chosen nodes can be
			// stored. The nested Add calls do not reseed because all is already non-null here.
			all = new ArrayList();
			//LevelTableEnd
			Shelf newShelf = Add(new Shelf(2,4,1,false));
			Node.endNodes[0] = Node.Add(new Node(2,4,newShelf));
			newShelf = Add(new Shelf(2,6,1,false));
			Node.endNodes[1] = Node.Add(new Node(2,6,newShelf));

			//LevelTableStart		
			newShelf = Add(new Shelf(11,2,2,false));
			Node.Add(new Node(11,2,newShelf));
			Node.startNodes[0] = Node.Add(new Node(12,2,newShelf));
			newShelf = Add(new Shelf(11,4,2,false));
			Node.Add(new Node(11,4,newShelf));
			Node.startNodes[1] = Node.Add(new Node(12,4,newShelf));
			newShelf = Add(new Shelf(11,6,2,false));
			Node.Add(new Node(11,6,newShelf));
			Node.startNodes[2] = Node.Add(new Node(12,6,newShelf));

		}
		all.Add(shelf);
		return shelf;
	}

	static public void Clear()
	{
		if (all!=null)
		{
			for (int i=0;i<all.Count;i++)
				all[i]=null;
			// Dropping the list makes the next Add seed the fixed shelves again.
			all = null;
		}
	}
}
