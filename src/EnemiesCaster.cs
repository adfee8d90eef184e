/*
 * Chooses which enemy prefab to hand out by index. When weather mode is on and the matching
 * itsEnemiesWt entry is set, it uses that alternate entry instead.
 */
using System;
using UnityEngine;

[Serializable]
public class EnemiesCaster : MonoBehaviour
{
    public GameObject[] itsEnemies;
    public GameObject[] itsEnemiesWt;
    private bool isWtMode;

    public EnemiesCaster()
    {
    }

    public virtual void Awake()
    {
        this.isWtMode = false;
    }

    public virtual GameObject GetEnemy(int theIndex)
    {
        GameObject prefab = null;
        if (0 <= theIndex && theIndex < itsEnemies.Length)
        {
            if (isWtMode)
            {
                // itsEnemiesWt is indexed over the same range as itsEnemies, so it must be at
                // least as long.
                prefab = ((!itsEnemiesWt[theIndex]) ? itsEnemies[theIndex] : itsEnemiesWt[theIndex]);
            }
            else
            {
                prefab = itsEnemies[theIndex];
            }
        }
        // Out-of-range indexes and empty entries fall back to itsEnemies[0]; for example, index 7
        // with five enemies returns the first prefab.
        if (!prefab)
            prefab = itsEnemies[0];
        return prefab;
    }

    public virtual void ChangeWeather(int theValue)
    {
        // Any positive value turns weather mode on, and zero or a negative value turns it off.
        if (0 < theValue)
        {
            if (!this.isWtMode)
                this.isWtMode = true;
        }
        else if (this.isWtMode)
            this.isWtMode = false;

        return;
    }

    public virtual void Main()
    {
        return;
    }
}
