/*
 * Indexes objects by every unit cell their Rect covers, keeping each object's latest Rect in
 * _dictionary. SetObject first unregisters the object's previous Rect and then adds it to each
 * covered cell's list. GetSetObjectsForBox reads the cells under a query box and keeps only the
 * objects whose stored Rect really overlaps it. The size passed to InitSetObjects is only the row
 * width for the cell key; cells are always one unit wide.
 */
namespace LANROTO.DataStructure{ 
	using UnityEngine;
	using System;
	using System.Collections.Generic;
	
	public partial class SpatialHash2 {
		Array2D<List<object>> _array;
		public Dictionary<object, Rect> _dictionary;
		
		void InitSetObjects(float size) {
			_dictionary = new Dictionary<object, Rect>();
			this._array = new Array2D<List<object>>(size);
		}

		public void SetObject(object instance, Rect rect) {
			if(this._dictionary.ContainsKey(instance)) {
				// Uses the stored Rect, since the cells to clear are those of the old placement,
				// not the new one.
				RemoveObject(instance, this._dictionary[instance]);
			}
			this._dictionary[instance] = rect;
			// Steps by 1 from the cell holding xMin while x <= xMax, so a rect 0..2 wide fills cells
			// 0, 1 and 2, and one from 0.5 to 1.2 fills cells 0 and 1.
			for(float x = Mathf.Floor(rect.xMin); x <= rect.xMax; x++) {
				for(float y = Mathf.Floor(rect.yMin); y <= rect.yMax; y++) {
					List<object> list = _array[x,y];
					if(list == null) {
						list = new List<object>();
						_array[x,y] = list;
					}
					// The Contains guard prevents duplicates when two sampled cells share the same
					// key.
					if(!list.Contains(instance)) list.Add (instance);
				}
			}
		}

		void ClearSetObjects() {
			this._array.Clear();
			this._dictionary.Clear();
		}

		/// <summary>
		/// Counts cells that have been given a list since the last clear, not objects; RemoveObject
		/// empties lists but leaves them in place.
		/// </summary>
		public int count {
			get {
				return _array.count;
			}
		}

		/// <summary>
		/// Leaves the object's entry in _dictionary, so only SetObject or ClearSetObjects replace
		/// or drop it.
		/// </summary>
		public void RemoveObject(object instance, Rect rect) {
			for(float x = Mathf.Floor(rect.xMin); x <= rect.xMax; x++) {
				for(float y = Mathf.Floor(rect.yMin); y <= rect.yMax; y++) {
					List<object> list = _array[x,y];
					if(list != null) {
						list.Remove(instance);
					}
				}
			}
		}

		List<object> GetSetObjectsForBox(Rect rect, List<object> result) {
			List<object> list;
			for(float x = Mathf.Floor(rect.xMin); x <= rect.xMax; x++) {
				for(float y = Mathf.Floor(rect.yMin); y <= rect.yMax; y++) {
					list = _array[x,y];
					if(list != null) {
						// Objects seen in an earlier cell are skipped by the Contains check, so
						// the result holds each object once.
						for(int i = list.Count-1; i >= 0; i--) {
							object instance = list[i];
							if(GetBounds(instance).Overlaps(rect)) {
								if(!result.Contains(instance)) result.Add(instance);
							}
						}
					}
				}
			}
			return result;
		}
		
		private Rect GetBounds (object instance) {
			return _dictionary[instance];
		}
	}
}
