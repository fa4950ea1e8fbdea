/*
 * Keeps two static depth orders and rewrites z positions after each insertion. Flying enemies keep
 * insertion order, with z starting at -5 and falling by 0.1 per slot. Ground items are ordered by
 * GetY, with z starting at 0.7 and falling by 0.1. Removal only drops the entry, so the remaining
 * z values stay until the next add. Resort reinserts an item whose y has changed.
 */
using System.Collections;
using UnityEngine;

public class EnemyDepthSort
{
	static private ArrayList _flyEnemies = new ArrayList();
	static private ArrayList _enemyItems = new ArrayList();

	public static void AddFly(Transform enemy)
	{
		AddFly(enemy, true);
	}

	public static void AddFly(Transform enemy, bool front)
	{
		if(front)
		{
			_flyEnemies.Add(enemy);
		}else
		{
			_flyEnemies.Insert(0, enemy);
		}
		SortFly();
	}

	public static void RemoveFly (Transform enemy)
	{
		_flyEnemies.Remove(enemy);
	}

	static private void SortFly()
	{
		for(int i = 0; i < _flyEnemies.Count; i ++)
		{
			Transform tr = (Transform)_flyEnemies[i];
			Vector3 v = tr.position;
			v.z = -5 - 0.1f * i;
			tr.position = v;
		}
	}

	static public ArrayList enemyItems
	{
		get{return _enemyItems;}
	}

	public static void AddItem(BaseEnemy item)
	{
		AddItem(item, true);
	}

	/// <summary>
	/// Front scans from the end and inserts after the last item with y at or below the new one.
	/// Back scans from the start and inserts before the first item with y at or above it. For ys
	/// [1,3,3,5] and a new 3, front inserts at index 3 and back at index 1.
	/// </summary>
	public static void AddItem(BaseEnemy item, bool front)
	{
		if(front)
		{
			int i = 0;
			for(i = _enemyItems.Count - 1; i >= 0; i --)
			{
				BaseEnemy bitem = ((BaseEnemy)_enemyItems[i]);
				if(bitem.GetY() <= item.GetY())
				{
					break;
				}
			}
			_enemyItems.Insert(i + 1, item);
		}else
		{
			int i = 0;
			for(i = 0; i < _enemyItems.Count; i ++)
			{
				BaseEnemy bitem = ((BaseEnemy)_enemyItems[i]);
				if(bitem.GetY() >= item.GetY())
				{
					break;
				}
			}
			_enemyItems.Insert(i, item);
		}
		SortItem();
	}

	public static void RemoveItem(BaseEnemy item)
	{
		_enemyItems.Remove(item);
	}

	private static void SortItem()
	{
		for(int i = 0; i < _enemyItems.Count; i ++)
		{
			Transform tr = ((BaseEnemy)_enemyItems[i]).transform;
			Vector3 v = tr.position;
			v.z = 0.7f - 0.1f * i;
			tr.position = v;
		}
	}

	public static void Resort(BaseEnemy item, bool front)
	{
		EnemyDepthSort.RemoveItem(item);
		EnemyDepthSort.AddItem(item, front);
	}
}
