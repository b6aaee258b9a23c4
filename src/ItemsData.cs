/*
 * Asset listing item visuals, each holding an icon plus InRotate and OutRotate sprites.
 */
using System.Collections.Generic;
using UnityEngine;
using System;

[CreateAssetMenu(fileName = "ItemsData", menuName = "Datas/ItemsData")]
public class ItemsData : ScriptableObject
{
    public List<ItemData> Items;
}

[Serializable]
public class ItemData
{
    public Sprite InRotate;
    public Sprite OutRotate;
    public Sprite Icon;
}
