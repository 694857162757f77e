/*
 * Sorts raycast hits by distance from origin with a recursive quicksort that builds new lists at
 * every level.
 */
using UnityEngine;
using System.Collections.Generic;

public class RaycastUtilities {
	public static List<RaycastHit> QuicksortHitsByDistance(List<RaycastHit> list, Vector3 origin) {
		if (list.Count <= 1) {
			return list;
		} else {
			// The pivot index is ceil(count / 2), which gives 1 for two hits and 3 for five, and
			// always stays in range.
			int middleIndex = Mathf.CeilToInt(list.Count / 2.0f);
			RaycastHit middle = list[middleIndex];
			
			float middleDistance = Vector3.Distance(origin, middle.point);
			// Removing the pivot changes the caller's list, so the input should not be reused as
			// it was.
			list.RemoveAt(middleIndex);

			List<RaycastHit> left = new List<RaycastHit>();
			List<RaycastHit> right = new List<RaycastHit>();
			{
				for(int i = 0; i < list.Count; i++) {
					// Hits at the same distance as the pivot go left, so the pivot follows hits
					// that tie with it.
					if (Vector3.Distance(origin, list[i].point) <= middleDistance) {
						left.Add(list[i]);
					} else {
						right.Add(list[i]);
					}
				}
			}
			
			List<RaycastHit> leftQuicksorted = QuicksortHitsByDistance(left, origin);
			List<RaycastHit> rightQuicksorted = QuicksortHitsByDistance(right, origin);
			List<RaycastHit> result = new List<RaycastHit>();
			result.AddRange(leftQuicksorted);
			result.Add(middle);
			result.AddRange(rightQuicksorted);
			return result;
		}
	}
}
