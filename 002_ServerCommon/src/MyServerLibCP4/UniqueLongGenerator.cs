/*
 * Hands out long IDs stepping by multiple from start, reusing released IDs first in release order;
 * with start 0 and multi 1 the first new ID is 1, since the step comes before the return. release
 * ignores bCheck.
 */
using System;
using System.Collections.Generic;

namespace MyServerLibCP4
{
	public class UniqueLongGenerator
	{
		long currentNumber = 0L;
		long multiple = 1L;
		List<long> reuseList = new List<long>();
		
		public UniqueLongGenerator( long start, long multi )
		{
			multiple = multi;
			currentNumber = start;
		}
		
		public void		reset( long start )
		{
			reuseList.Clear();
			currentNumber = start;
		}
		
		public long		retrieve()
		{
			if ( 0 >= reuseList.Count )
			{
				currentNumber += multiple;
				return currentNumber;
			}
			
			long first = reuseList[0];
			reuseList.RemoveAt(0);
			
			return first;
		}
		
		public bool		release( long n, bool bCheck = false )
		{
			reuseList.Add(n);
			return true;
		}
	}
}
