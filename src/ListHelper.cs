/*
 * Shuffles a list in place with Fisher–Yates swaps, each index i drawing from i to Count−1, and
 * returns that same list.
 */
using UnityEngine;
using System.Collections.Generic;

public static class ListHelper<T>
{
    public static List<T> ShuffleList(List<T> list)
    {
        T temp;

        for (int i = 0; i < list.Count; i++)
        {
            temp = list[i];
            int rand = Random.Range(i, list.Count);

            list[i] = list[rand];
            list[rand] = temp;
        }
        return list;
    }
}
