/*
 * Serializable wave layout and tuning for levels. It covers the wave type, fire rate, HP, dropped
 * items, enemy paths, gift boxes, idle and attack timing, a DOTween Ease, boss HP stages, rocks
 * and warning positions. Enemies sit in a row-by-column grid of path and enemy ids. PathInfor
 * keeps an ordered list of grid cells with no duplicate coordinates.
 */
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;

[System.Serializable]
public class CombatDiff
{
	public float TimeFireRate;
	public float FireRateDecrease;
	public float TimeEnemyAttack;
	public float EnemyAttackDecease;
}

[System.Serializable]
public class WaveData
{
    public WaveType WaveType;
	public bool HasPower;
	public bool NoDam;
	public bool DestroyOnFinish;
	public float FireRate = 1;
	public float Hp = 1;
	public ItemsWaveData Items = new ItemsWaveData();
	public bool IsTeam = true;
    public float TimeMove = 1;
    public List<PathInfor> Paths = new List<PathInfor>();
    public GiftBoxWaveData GiftBox = new GiftBoxWaveData();
    public IdleType IdleType;
    public float SpeedMoveAttack = 5;
    public float DistanceTimeAttack = 0.3f;
    public float LoopTimeAttack = 2;
    /// <summary>
    /// DOTween easing type.
    /// </summary>
    public Ease Ease;
    public BossHpsInfor Boss = new BossHpsInfor();
    public RockData Rock = new RockData();
    public bool IsShow = true;
    /// <summary>
    /// Grid of rows, each row a list of enemy slots.
    /// </summary>
    public List<EnemyRowData> Enemies;
    public int NumEnemyAttack;

    public CombatDiff CombatDiff;
    public bool UseWarning;
    public List<Vector3> WarningPositions;

    /// <summary>
    /// Builds a 7 by 7 enemy grid in which every slot starts with EnemyId -1, and creates a fresh
    /// CombatDiff.
    /// </summary>
    public WaveData()
    {
        this.Enemies = new List<EnemyRowData>();
        for (int i = 0; i < 7; i++)
        {
            EnemyRowData enemyRowData = new EnemyRowData();
            for (int j = 0; j < 7; j++)
            {
                enemyRowData.Rows.Add(new EnemyWaveData());
            }
            this.Enemies.Add(enemyRowData);
        }

        CombatDiff = new CombatDiff();
    }
}
[System.Serializable]
public class EnemyRowData
{
    public List<EnemyWaveData> Rows = new List<EnemyWaveData>();
}
[System.Serializable]
public class EnemyWaveData
{
    public int PathId;
    /// <summary>
    /// Defaults to -1.
    /// </summary>
    public int EnemyId = -1;
}

[System.Serializable]
public class RockData
{
    public int NumSmall;    
    public int NumNormal;
    public int NumBig;
    public float Range = 3;
    public Vector3 StartPosition;
    public Vector3 EndPosition;
    public float Speed = 3;
    public float Duration = 5;
}

[System.Serializable]
public class PathInfor
{
	public float DelayTime = 0;
    public float Distance = .3f;
	public Vector2 Offset;
    public int Index;
    public bool FlipX;
    public bool FlipY;
	public float MoveSpeed = 4;

	/// <summary>
	/// Order matters: GetIndex reports a cell's position in this list.
	/// </summary>
	public List<Cell> Cells = new List<Cell>();

	/// <summary>
	/// Cells are matched by Row and Coll, not by reference, so adding a cell already present at
	/// those coordinates does nothing.
	/// </summary>
	public void AddCell(Cell cell)
	{
		Cell found = Cells.Find((Cell c) => { return c.Row == cell.Row && c.Coll == cell.Coll; });
		if (found == null)
		{
			Cells.Add(cell);
		}
	}

	public void RemoveCell(Cell cell)
	{
		// Removes the stored cell with the same coordinates, which can be a different object from
		// the one passed in.
		Cell found = Cells.Find((Cell c) => { return c.Row == cell.Row && c.Coll == cell.Coll; });
		if (found != null)
		{
			Cells.Remove(found);
		}
	}

	public void RemoveCell(int row, int coll)
	{
		Cell found = Cells.Find((Cell c) => { return c.Row == row && c.Coll == coll; });
		if (found != null)
		{
			Cells.Remove(found);
		}
	}

	public bool HasCell(int row, int coll)
	{
		Cell found = Cells.Find((Cell c) => { return c.Row == row && c.Coll == coll; });
		if (found != null)
		{
			return true;
		}
		return false;
	}
	/// <summary>
	/// Returns the cell's position in insertion order, or -1 when no cell has those coordinates.
	/// </summary>
	public int GetIndex(int row, int coll)
	{
		Cell found = Cells.Find((Cell c) => { return c.Row == row && c.Coll == coll; });
		if (found != null)
		{
			return Cells.IndexOf(found);
		}
		return -1;
	}
}

[System.Serializable]
public class Cell
{
    public int Row;
    public int Coll;
}

[System.Serializable]
public class ItemsWaveData
{
    public List<ItemWaveData> List = new List<ItemWaveData>();
    public int NumEnemiesCanHaveItem;
}

[System.Serializable]
public class ItemWaveData
{
    public ItemType Type;
    public int Num;
}

[System.Serializable]
public class GiftBoxWaveData
{
    public int NumGiftBox;
    public float Duration;
    public float Speed;
}

[System.Serializable]
public class BossHpsInfor
{
	/// <summary>
	/// Defaults to 1; Hps lists HP values, each paired with an item count.
	/// </summary>
	public int BossIndex = 1;
	public List<BossHpInfor> Hps = new List<BossHpInfor>();
}
[System.Serializable]
public class BossHpInfor
{
	public int Hp;
	public int NumItem;
}
