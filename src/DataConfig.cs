/*
 * Scene component that holds shared text colors, button sprites and currency icons. Its static
 * Instance is set in Awake and stays null until then.
 */
using UnityEngine;

public class DataConfig : MonoBehaviour
{
    public static DataConfig Instance;

    [Header("Color text")]
    public Color GemColor;
    public Color GemPriceColor;
    public Color GoldColor;
    public Color FuelColor;
    public Color VideoColor;
    public Color DolarColor;
    public Color WarningColor;
    public Color AlphaZeroColor;

    [Header("Button")]
    public Sprite BtnActive;
    public Sprite BtnDeactive;

    [Header("Currency Icon")]
    public Sprite GemSprite;
    public Sprite CoinSprite;
    public Sprite FuelSprite;
	
    void Awake()
    {
        Instance = this;
    }

	[ContextMenu("Change")]
    public void ChangeToWhite()
    {
        GemColor = Color.white;
        GoldColor = Color.white;
        FuelColor = Color.white;
        VideoColor = Color.white;
        DolarColor = Color.white;
    }

}
