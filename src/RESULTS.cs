/*
 * Keeps each level's best star count; a level counts as passed once more than zero stars are
 * recorded.
 */
using System.Collections.Generic;

public class RESULTS
{
	private static Dictionary<int, int> stars = new Dictionary<int, int>();
	
	public static void Add(int level, int starsNum)
	{
		if(!stars.ContainsKey(level) || stars[level] < starsNum)
			stars[level] = starsNum;
	}
	
	public static bool isPassed(int level)
	{
		return stars.ContainsKey(level) && stars[level] > 0;
	}
}
