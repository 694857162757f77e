using UnityEngine;
using System.Collections;
using System.Collections.Generic;

namespace LANROTO.DataStructure
{
	/// <summary>
	/// One-dimensional spatial hash: each bucket holds the objects whose value or range falls in a
	/// cell of width cell_size. Buckets are created on insert and never removed, only emptied.
	/// </summary>
	[System.Serializable]
	public class SpatialHash1
	{
		float cell_size;  // length of a cell in the spatial hash
 
		Hashtable contents;  // the contents of our spatial hash
 
 		// hack variables to eliminate memory allocations
		List<object> tempBucket,tempList;
		object tempObj;
		List<object> tempBox;

		/*
		 * Initialization
		 */
		public SpatialHash1(float cell_size)
		{		
			this.cell_size = cell_size;
			contents = new Hashtable();
		}

		public void InsertObjectForValue(float val, object obj)
		{
			// Cells are floor(val / cell_size), so with cell_size 2, values 0 to 1.99 share cell 0
			// and -0.5 lands in cell -1.
			int hash = Hash(val);
			
			// create the bucket if we need to
			if (!contents.ContainsKey(hash))
			{
				contents.Add(hash, new List<object>());
			}
			
			// do hack assignment
			tempBucket = (List<object>) contents[hash];
				
			// add to the bucket if we need to
			if (!tempBucket.Contains(obj)) 
			{
				tempBucket.Add(obj);
			}
		}
		public void InsertObjectForRange(float _from, float _to, object obj)
		{
			int hashFrom = Hash(_from);
			int hashTo = Hash(_to);
			
			// Both ends are inclusive; a range from 1 to 5 with cell_size 2 fills cells 0, 1 and
			// 2. If _from is greater than _to nothing is inserted.
			for (int i = hashFrom; i <= hashTo; i++)
			{
				// create the bucket if we need to
				if (!contents.ContainsKey(i))
				{
					contents.Add(i, new List<object>());
				}
				
				// do hack assignment
				tempBucket = (List<object>) contents[i];
					
				// add to the bucket if we need to
				if (!tempBucket.Contains(obj)) 
				{
					tempBucket.Add(obj);
				}
			}
			
		}

		/*
		 * Access methods
		 */
		public List<object> GetObjectsForValue(float val)
		{
			return GetObjectsForValue(val, new List<object>());
		}
		/// <summary>
		/// Appends to results without removing duplicates, and returns the same list so a caller
		/// can reuse it.
		/// </summary>
		public List<object> GetObjectsForValue(float val, List<object> results)
		{
			int hash = Hash(val);
			
			if (contents.ContainsKey(hash)) {
				results.AddRange((List<object>)contents[hash]);
			}
			
			return results;
		}
		public List<object> GetObjectsForRange(float _from, float _to)
		{
			return GetObjectsForRange(_from, _to, new List<object>());
		}
		/// <summary>
		/// Unlike the single-value query, an object spanning several cells is added only once,
		/// though each check scans the whole results list.
		/// </summary>
		public List<object> GetObjectsForRange(float _from, float _to, List<object> results)
		{
			int hashFrom = Hash(_from);
			int hashTo = Hash(_to);
			
			for (int i = hashFrom; i <= hashTo; i++)
			{
				// see if the bucket exsits
				if (contents.ContainsKey(i))
				{
					// do hack assignment
					tempList = (List<object>) contents[i];
					
					for (int j = 0; j < tempList.Count; j++)
					{
						// hack temp object assignment
						tempObj = tempList[j];
						
						// if we don't have it, add it to the results
						if (results.Contains(tempObj))
						{
							continue;
						}
						else
						{
							results.Add(tempList[j]);
						}
					}
				}
			}
			
			return results;
		}
		
		/*
		 * Utility functions
		 */
		
		public Vector2 GetRangeForObject(object obj)
		{
			// (-1,-1) is returned when the object is in no bucket. Because -1 doubles as the
			// "unset" marker, an object that really starts in cell -1 gets its start overwritten
			// by a later cell.
			Vector2 range = new Vector2(-1,-1);
			
			// loop through each bucket, seeing if our object
			// is in the bucket
			// if it is, update the range
			foreach (int i in contents.Keys)
			{
				tempBox = (List<object>) contents[i];
				
				if (tempBox.Contains(obj))
				{
					if (range.x == -1) range.x = i;
					// The key order of a Hashtable is not defined, so range.x is the first
					// matching key visited, not necessarily the smallest.
					if (i >= range.y) range.y = i;
				}
			}
			
			return range;
		}
		
		public void Clear()
		{
			// Only the bucket lists are emptied; the keys stay, so later removals still visit
			// every cell ever used.
			foreach (int i in contents.Keys)
			{
				((List<object>) contents[i]).Clear();
			}
		}
		
		public void RemoveObject(object obj)
		{
			foreach (int i in contents.Keys)
			{
				tempBox = (List<object>) contents[i];
				tempBox.Remove(obj);
			}
		}
		
		public void RemoveObjects(List<object> objs)
		{
			// for each bucket, remove any of the objs
			// passed
			

			foreach (int i in contents.Keys)
			{
				tempBox = (List<object>) contents[i];
				for (int j = objs.Count-1; j >= 0; j--) 
				{
					tempBox.Remove(objs[j]);
				}
			}			
		}
		
		/// <summary>
		/// Removes the object from the one cell holding val only, leaving any other cells a range
		/// insert put it in.
		/// </summary>
		public void RemoveObjectForValue(float val, object obj)
		{
			int hash = Hash(val);
			
			if (contents.ContainsKey(hash))
			{
				tempBox = (List<object>) contents[hash];
				tempBox.Remove(obj);
			}
		}
		

		
		/*
		 * Private Methods
		 */
		private int Hash(float val)
		{
			return (int)Mathf.Floor(val / cell_size);
		}


	}
}
