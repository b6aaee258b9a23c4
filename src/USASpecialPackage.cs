/*
 * At start, copies the package data into the item slots by index, stopping at whichever list is
 * shorter.
 */
using UnityEngine;

public class USASpecialPackage : MonoBehaviour
{
    public SpecialItemUSAItem[] Items;

    private void Start()
    {
        for (int i = 0; i < Items.Length && i < GameData.Instance.SpecialData.SpeciallUSA.Count; i++)
        {
            Items[i].Package=GameData.Instance.SpecialData.SpeciallUSA[i];
        }
    }
}
