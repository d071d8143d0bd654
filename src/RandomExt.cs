/*
 * Picks an index at random with probability in proportion to its weight.
 */
using System.Collections.Generic;
using UnityEngine;

public static class RandomExt
{
	public static int Chances(IEnumerable<float> chances)
	{
		int index = 0;
		float sum = 0;
		
		foreach (var chance in chances)
			sum += chance;
		
		if (sum <= 0)
			return -1;
		
		// chances is enumerated twice and must give the same values both times. With weights {1,
		// 3} the sum is 4, and a roll of 2.5 leaves 1.5 and then -1.5, so 1 is returned.
		float rand = Random.Range(0f, sum);
		
		foreach (var chance in chances)
		{
			rand -= chance;
			
			if (rand <= 0)
				break;
			
			++index;
		}
		
		return index;
	}
}
