/*
 * WordCount splits on spaces, periods and question marks, ignoring empties. EnumParse returns the
 * enum value 0–99 whose name matches exactly, else -1.
 */
using System;

namespace SolriRix
{
	public static class StringExt 
	{
		public static int WordCount(this string str)
		{
			return str.Split(new char[] { ' ',  '.', '?' },
				StringSplitOptions.RemoveEmptyEntries).Length;
		}

		public static int EnumParse<T>(this string value)
		{
			for(int i = 0; i < 100; i++)
			{
				if(Enum.GetName(typeof(T), i) == value)
				{
					return i;
				}
			}
			return -1;
		}
	}
		
}
