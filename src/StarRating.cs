/*
 * Sets or clears one checkbox in ratingStars by index; starId must be within the list, and null
 * entries are skipped.
 */
using UnityEngine;
using System.Collections.Generic;

public class StarRating : MonoBehaviour {

    public List<UICheckbox> ratingStars;

	public void CheckStar(int starId, bool checkState)
	{
        if (ratingStars[starId] != null)
		{
			ratingStars[starId].isChecked = checkState;
		}		
	}
}
