using System;
using UnityEngine;

/// <summary>
/// Shows a row of enemy faces at the bottom of the GUI. Slots are handed out in order and are
/// reused only after all are gone.
/// </summary>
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
        int num;
        int num2;
        int num3;
        if (0 < this.itsEnemyCount)
        {
            GUI.matrix = this.itsGuiMatrix;
            num = 0;
            for (; num < this.itsEnemyCount; num++)
            {
                if (itsEnemyFace[num])
                {
                    // Slots are 24 px apart starting at x 4, at y 578 in GUI-matrix space. Downed
                    // enemies show a half-height face with the down icon over it.
                    num2 = num * 24 + 4;
                    num3 = 578;
                    if (itsDownFlag[num])
                    {
                        GUI.DrawTexture(new Rect(num2, num3 + 8, 24f, 8f), itsEnemyFace[num]);
                        GUI.DrawTexture(new Rect(num2 + 4, num3, 16f, 16f), itsDownFacePicture);
                    }
                    else
                    {
                        GUI.DrawTexture(new Rect(num2, num3, 24f, 16f), itsEnemyFace[num]);
                    }
                }
            }
        }
    }

    /// <summary>
    /// Returns a new slot index, or -1 when all itsMaxEnemys slots are used. The count never drops
    /// until every face is cleared.
    /// </summary>
    public virtual int EnemyArrive()
    {
        int num;
        num = 0;
        if (this.itsEnemyCount < this.itsMaxEnemys)
        {
            num = this.itsEnemyCount;
            this.itsEnemyFace[num] = this.itsDummyFacePicture;
            this.itsDownFlag[num] = false;
            this.itsEnemyCount++;
        }
        else
        {
            num = -1;
        }
        return num;
    }

    public virtual void EnemyFace(int theIndex, Texture theFace)
    {
        // The index is not range-checked, so a -1 from EnemyArrive throws here.
        this.itsEnemyFace[theIndex] = theFace;
        return;
    }

    public virtual void EnemyGone(int theIndex)
    {
        // A negative index is ignored, but the emptiness check still runs.
        if (0 <= theIndex)
            this.itsEnemyFace[theIndex] = null;
        this.EnemyTest();
    }

    public virtual void EnemyDown(int theIndex, bool theValue)
    {
        this.itsDownFlag[theIndex] = theValue;
    }

    /// <summary>
    /// Resets the count to zero only when every slot face is null, so the row restarts from slot 0.
    /// </summary>
    private void EnemyTest()
    {
        int num;
        bool flag;
        if (0 < this.itsEnemyCount)
        {
            flag = true;
            num = 0;
            while (num < this.itsEnemyCount)
            {
                if (itsEnemyFace[num])
                    flag = false;
                num++;
            }
            if (flag)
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
