/*
 * Stores values sparsely in a Dictionary keyed by one int computed from a float (x, y) pair and
 * the row width given at construction. Reading an empty cell returns the default value, storing
 * null removes the cell, and count tracks how many keys are held.
 */
namespace LANROTO.DataStructure{ 
	using System.Collections.Generic;
	
	public class Array2D<t> {
		Dictionary<int, t> _dictionary;
		float _width;
		private int _count;
		
		public Array2D(float width) {
			_dictionary = new Dictionary<int, t>();
			_width = width;
		}
		
		public t this[float x, float y] {
			get { 
				// The key is the truncated (y * width + x), so with width 10 the cell (3, 2) maps
				// to 23, and (0.7, 0) maps to 0; different pairs can share one key.
				int i = (int)(y * _width + x);
				return _dictionary.ContainsKey(i) ? _dictionary[i] : default(t);
			}
			set { 
				int i = (int)(y * _width + x);
				// For a value-type t this comparison is never true, so such values are always
				// stored.
				if(value == null) {
					if(_dictionary.ContainsKey(i)) {
						_dictionary.Remove(i);
						_count--;
					}
				} else {
					if(!_dictionary.ContainsKey(i)) _count++;
					_dictionary[i] = value;
				}
			}
		}

		public int count {
			get {
				return _count;
			}
		}
		
		public List<t> getObjects() {
			List<t> list = new List<t>();
			foreach(int key in this._dictionary.Keys) {
				list.Add (_dictionary[key]);
			}
			return list;
		}

		public void Clear() {
			_dictionary.Clear();
			_count = 0;
		}
	}
}
