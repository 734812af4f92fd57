/*
 * Holds generic list helpers that compare elements with Equals. Intersect works on copies of its
 * inputs, and IsEqualExceptT filters a copy, so neither changes the lists passed in.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
 
namespace ServerCommon.CodeUtils
{
    public class ListUtil
    {
        /// <summary>
        /// Counts duplicates: each match is removed from aList, so it is used once. Example:
        /// a=[1,1,2] and b=[1,2,2] append [1,2]. The result list is not cleared first.
        /// </summary>
        public static void Intersect<T>(IList<T> a, IList<T> b, IList<T> result)
        {
            IList<T> aList = a.ToList<T>(); // 복사하여
            IList<T> bList = b.ToList<T>();
            // b가 기준
            for (int e = 0; e < bList.Count; e++)
            {
                for (int f = aList.Count - 1; f >= 0; f--)
                {
                    if (bList[e].Equals(aList[f]))
                    {
                        result.Add(aList[f]);
                        aList.RemoveAt(f);
                        break;
                    }
                }
            }
        }

        public static bool IsEqual<T>(IList<T> a, IList<T> b)
        {
            if (a.Count != b.Count)
                return false;

            for (int i = 0; i < a.Count; ++i)
            {
                if (a[i].Equals(b[i]) == false)
                    return false;
            }

            return true;
        }
        
        /// <summary>
        /// Drops every copy of except from a copy of a only, then compares in order. Example:
        /// a=[0,5,0,7] with except 0 equals b=[5,7].
        /// </summary>
        public static bool IsEqualExceptT<T>(IList<T> a, IList<T> b, T except)
        {
            IList<T> aList = a.ToList<T>();
            while (aList.Contains(except))
                aList.Remove(except);

            if (aList.Count != b.Count)
                return false;

            for (int i = 0; i < aList.Count; ++i)
            {
                if (aList[i].Equals(b[i]) == false)
                    return false;
            }

            return true;

        }
    }
}
