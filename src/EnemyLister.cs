/*
 * Keeps an on-screen row of enemy face icons. EnemyArrive reserves the next slot with a dummy face
 * and returns its index. EnemyFace and EnemyDown update that slot, and EnemyGone clears it.
 * Cleared slots are not reused one by one; the count resets to zero only when every slot is empty,
 * so new arrivals then start again from the left. OnGUI draws the row through the GUI matrix from
 * ScreenManager, or one passed later to ChangeGuiMatrix.
 */
using System;
using UnityEngine;

[Serializable]
public class EnemyLister : MonoBehaviour
{
    public Texture itsDummyFacePicture;
    public Texture itsDownFacePicture;
    public int itsMaxEnemys;
    private Texture[] itsEnemyFace;
    private bool[] itsDownFlag;
    private int itsEnemyCount;
    private Matrix4x4 itsGuiMatrix;

    public EnemyLister()
    {
    }

    public virtual void Awake()
    {
        this.itsEnemyFace = new Texture[this.itsMaxEnemys];
        this.itsDownFlag = new bool[this.itsMaxEnemys];
        this.itsEnemyCount = 0;
    }

    public virtual void Start()
    {
        this.itsGuiMatrix = ScreenManager.GetGuiMatrix(Vector2.zero, 1f, 0f);
    }

    public virtual void OnGUI()
    {
        int index;
        int left;
        int top;
        if (0 < this.itsEnemyCount)
        {
            GUI.matrix = this.itsGuiMatrix;
            index = 0;
            for (; index < this.itsEnemyCount; index++)
            {
                // A null face marks a gone enemy and leaves a gap in the row.
                if (itsEnemyFace[index])
                {
                    // Icons sit 24 units apart, starting at x 4 on a fixed row at y 578 in
                    // GUI-matrix space; for example, slot 2 draws at x 52.
                    left = index * 24 + 4;
                    top = 578;
                    // A downed enemy's face is squashed into the lower half of its cell, with the
                    // down picture drawn centred over it.
                    if (itsDownFlag[index])
                    {
                        GUI.DrawTexture(new Rect(left, top + 8, 24f, 8f), itsEnemyFace[index]);
                        GUI.DrawTexture(new Rect(left + 4, top, 16f, 16f), itsDownFacePicture);
                    }
                    else
                    {
                        GUI.DrawTexture(new Rect(left, top, 24f, 16f), itsEnemyFace[index]);
                    }
                }
            }
        }
    }

    public virtual int EnemyArrive()
    {
        int index;
        index = 0;
        // Returns -1 when all itsMaxEnemys slots are taken; EnemyGone skips negative indexes.
        if (this.itsEnemyCount < this.itsMaxEnemys)
        {
            index = this.itsEnemyCount;
            this.itsEnemyFace[index] = this.itsDummyFacePicture;
            this.itsDownFlag[index] = false;
            this.itsEnemyCount++;
        }
        else
        {
            index = -1;
        }
        return index;
    }

    public virtual void EnemyFace(int theIndex, Texture theFace)
    {
        this.itsEnemyFace[theIndex] = theFace;
        return;
    }

    public virtual void EnemyGone(int theIndex)
    {
        if (0 <= theIndex)
            this.itsEnemyFace[theIndex] = null;
        // Checked after every removal so the row resets once the last face is cleared.
        this.EnemyTest();
    }

    public virtual void EnemyDown(int theIndex, bool theValue)
    {
        this.itsDownFlag[theIndex] = theValue;
    }

    private void EnemyTest()
    {
        int index;
        bool allGone;
        if (0 < this.itsEnemyCount)
        {
            allGone = true;
            index = 0;
            while (index < this.itsEnemyCount)
            {
                if (itsEnemyFace[index])
                    allGone = false;
                index++;
            }
            if (allGone)
                this.itsEnemyCount = 0;
        }
    }

    public virtual void ChangeGuiMatrix(Matrix4x4 theGuiMatrix)
    {
        this.itsGuiMatrix = theGuiMatrix;
        return;
    }

    public virtual void Main()
    {
        return;
    }
}
