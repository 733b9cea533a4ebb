/*
 * Orders enemies ascending by their index field, for sorting Enemy lists.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class EnemyComparer : IComparer<Enemy>
{
    public int Compare(Enemy x, Enemy y)
    {
        return x.index.CompareTo(y.index);
    }
}
