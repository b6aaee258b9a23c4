/*
 * Scrolls the renderer's main texture upward by GameSpeed times Speed per second, and resets the
 * offset to zero on each enable.
 */
using UnityEngine;

public class BackgoundScroll : MonoBehaviour
{
    public Renderer Render;
    public float Speed = 1;
    private readonly string _mainTex = "_MainTex";

    void OnEnable()
    {
        Render.material.SetTextureOffset(_mainTex, Vector2.zero);
    }

    void Update()
    {
        Render.material.SetTextureOffset(_mainTex, GameController.GameSpeed * Speed * Vector2.up * Time.deltaTime + Render.material.GetTextureOffset(_mainTex));
    }
}
