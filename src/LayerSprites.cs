using UnityEngine;

public class LayerSprites : MonoBehaviour
{
    [SerializeField]
    private LineRenderer _line;
    [SerializeField]
    private int _numSprites;
    [SerializeField]
    private int _curIndex;

    private float _countTime;
    [SerializeField]
    private float _timeSwitch = 0.02f;
    // Update is called once per frame
    void Update()
    {
        UpdateLaserAnim();
    }

    void UpdateLaserAnim()
    {
        _countTime += Time.deltaTime;
        if (_countTime >= _timeSwitch)
        {
            _countTime = 0;
            _curIndex++;
            // The index runs from 0 to _numSprites inclusive, giving _numSprites + 1 frames.
            if (_curIndex > _numSprites) _curIndex = 0;
            // Vertical offset = index / _numSprites in texture (UV) units. With 4 sprites the
            // offsets are 0, 0.25, 0.5, 0.75 and 1. Using .material changes only this
            // line's own material copy.
            _line.material.mainTextureOffset = new Vector2(_line.material.mainTextureOffset.x, _curIndex / (float)_numSprites);   
        }
    }

    void UpdateLaserAnim2()
    {
        _countTime += Time.deltaTime;
        if (_countTime >= _timeSwitch)
        {
            _countTime = 0;
            _curIndex++;
            if (_curIndex > _numSprites) _curIndex = 0;
            // sharedMaterial changes the shared asset, so every renderer using it moves together.
            _line.sharedMaterial.mainTextureOffset = new Vector2(_line.sharedMaterial.mainTextureOffset.x, _curIndex / (float)_numSprites);
        }
    }
}
