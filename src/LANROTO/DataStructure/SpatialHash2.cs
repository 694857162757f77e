/*
 * Buckets objects into square grid cells of side cell_size, keyed in a Hashtable by their Vector2
 * cell coordinates, for lookup by point or by rectangle. Inserting a box adds the object to every
 * cell the box overlaps, and a box query gathers those same cells and then passes the results
 * through GetSetObjectsForBox. Query methods append to a list the caller supplies, so one list can
 * be reused across calls.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;


namespace LANROTO.DataStructure
{
	[System.Serializable]
	public partial class SpatialHash2
	{
		float cell_size;  // length of a cell in the spatial hash
 		Hashtable contents;  // the contents of our spatial hash

		/*
		 * Initialization
		 */
		public SpatialHash2(float cell_size)
		{		
			this.cell_size		= cell_size;
			contents			= new Hashtable();
			// The constructor also hands the cell size to InitSetObjects.
			InitSetObjects(cell_size);
		}
		
		public void InsertObjectForPoint(float x, float y, object obj)
		{
			Vector2 key 				= Hash(x, y);

			if (!contents.ContainsKey(key))
			{
				contents.Add(key, new List<object>());
			}

			List<object> bucket 		= (List<object>)contents[key];

			// Each object is stored at most once per bucket.
			if (!bucket.Contains(obj))
			{
				bucket.Add(obj);
			}
		}
		
		/*
		 * Access methods
		 */
		public List<object> GetObjectsForPoint(float x, float y)
		{
			return GetObjectsForPoint(x, y, new List<object>());
		}

		public List<object> GetObjectsForPoint(float x, float y, List<object> results)
		{
			Vector2 key = Hash(x, y);

			if (contents.ContainsKey(key))
			{
				results.AddRange((List<object>)contents[key]);
			}

			return results;
		}

		public void InsertObjectForBox(Rect box, object obj)
		{
			Vector2 start 				= Hash(box.xMin, box.yMin);
			Vector2 end 				= Hash(box.xMax, box.yMax);
			
			// Both ends are inclusive: with cell_size 10, a box from x 5 to 25 covers columns 0, 1
			// and 2.
			for (int i = (int)start.x; i < (int)end.x+1; i++)
			{
				for (int j = (int)start.y; j < (int)end.y+1; j++)
				{
					InsertObjectForKey(new Vector2(i, j), obj);
				}
			}
		}

		public List<object> GetObjectsForBox(Rect box)
		{
			return GetObjectsForBox(box, new List<object>());
		}

		public List<object> GetObjectsForBox(Rect box, List<object> results)
		{
			Vector2 start 				= Hash(box.xMin, box.yMin);
			Vector2 end 				= Hash(box.xMax, box.yMax);
			Vector2 key					= new Vector2();
			
			for (int i = (int)start.x; i < (int)end.x+1; i++)
			{
				for (int j = (int)start.y; j < (int)end.y+1; j++)
				{
					key.x = i;
					key.y = j;

					// Buckets are appended without removing duplicates, so an object stored in
					// several covered cells appears once per cell.
					GetObjectsForKey(key, results);
				}
			}

			return GetSetObjectsForBox(box, results);
		}

		public void RemoveObject(object obj)
		{
			// Removal scans every bucket because objects are not indexed by the cells they occupy.
			foreach (Vector2 key in contents.Keys)
			{
				((List<object>) contents[key]).Remove(obj);
			}
		}

		public void RemoveObjectForPoint(float x, float y, object obj)
		{
			Vector2 key				 = Hash(x, y);
			
			if (contents.ContainsKey(key))
			{
				List<object> bucket = (List<object>) contents[key];
				bucket.Remove(obj);
			}
		}
		
		public void Clear()
		{
			// Buckets are emptied, but their keys stay in the table.
			foreach (Vector2 key in contents.Keys)
			{
				((List<object>) contents[key]).Clear();
			}
			ClearSetObjects();
		}

		/*
		 * Private Methods
		 */
		
		private Vector2 Hash(float x, float y)
		{
			// Flooring rather than truncating keeps negative coordinates in their own cells: with
			// cell_size 10, the point (-3, 25) maps to (-1, 2) rather than (0, 2).
			return new Vector2(
				Mathf.Floor(x/cell_size), 
				Mathf.Floor(y/cell_size));
		}

		private void InsertObjectForKey(Vector2 key, object obj)
		{
			// create the bucket if we need to
			if (!contents.ContainsKey(key))
			{
				contents.Add(key, new List<object>());
			}
			
			List<object> bucket = (List<object>) contents[key];
			
			// add the values to the bucket
			if (!bucket.Contains(obj)) {
				bucket.Add(obj);
			}
		}

		private List<object> GetObjectsForKey(Vector2 key)
		{
			return GetObjectsForKey(key, new List<object>());
		}
		private List<object> GetObjectsForKey(Vector2 key, List<object> results)
		{
			if (contents.ContainsKey(key)) {
				results.AddRange((List<object>)contents[key]);
			}
			
			return results;
		}


	}
}
