/*
 * Asset holding sprites for three currency icons, three item icons and a bomb.
 */
using UnityEngine;

[CreateAssetMenu(fileName = "ImageData", menuName = "Datas/ImageData")]

public class ImageData : ScriptableObject
{ 
    public Sprite GoldIcon;
    public Sprite GemIcon;
    public Sprite FuelIcon;

    public Sprite Item3;
    public Sprite Item5;
    public Sprite Item10;
    public Sprite Bomb;

}
