namespace LANROTO.DataStructure {
	using UnityEngine;
	using System.Collections;
	using System.Collections.Generic;
	
	/// <summary>
	/// Grid lookup over integer cell coordinates, with cellSize used as the row width of the
	/// underlying Array2D.
	/// </summary>
	public class SpatialHash<t> {
		Hashtable _hashtable;
		Array2D<t> _array;
		float _width;
		
		public SpatialHash(float cellSize) {
			_hashtable = new Hashtable();
			this._array =  new Array2D<t>(cellSize);
			this._width = cellSize;
		}

		public int count {
			get {
				return _array.count;
			}
		}
		
		public t this[int x, int y] {
			get { 
				return _array[x, y];
			}
			set { 
				_array[x, y] = value;
			}
		}
		
		public void findNearestPoints(float x, float y, float distance, t point) {
			
		}
		
		/// <summary>
		/// Scans the (2*radius+1)^2 cells centred on (rangeX, rangeY), e.g. radius 1 checks 9
		/// cells; columns outside the row width are skipped, as they would wrap into other rows.
		/// </summary>
		public List<t> getObjectsInRange(int rangeX, int rangeY, int radius) {
			List<t> list = new List<t>();
			for(int x = -radius; x <= radius; x++) {
				if(rangeX+x < 0 || rangeX+x >= _width) continue;
				for(int y = -radius; y <= radius; y++) {
					// A radius below zero skips both loops and yields an empty list.
					if(this[rangeX+x,rangeY+y] != null) list.Add(this[rangeX+x,rangeY+y]);
				}
			}
			return list;
		}
		
		public List<t> getObjects() {
			return _array.getObjects();
		}
	}
}
