// Stand-in for the 2DxFX sprite effect _2dxFX_ColorChange: a holder of its settings (no shader runs); not its code.
using UnityEngine;

public class _2dxFX_ColorChange : MonoBehaviour
{
    public float _Tolerance;
    public float _Saturation;
}
