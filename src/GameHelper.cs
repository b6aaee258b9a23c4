using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Small helpers shared by the game: transforms, paths, angles, UI image sizing and shuffling.
/// </summary>
public static class GameHelper
{
    public static void DeleteImmediateAllChilds(Transform trans)
    {
        for (int i = trans.childCount - 1; i >= 0; i--)
        {
            Object.DestroyImmediate(trans.GetChild(i).gameObject);
        }
    }

    /// <summary>
    /// The same path mirrored on the x axis.
    /// </summary>
    public static List<Vector3> FlipList(List<Vector3> list)
    {
        List<Vector3> flip = new List<Vector3>(list.Count);
        foreach (Vector3 pos in list)
        {
            flip.Add(new Vector3(-pos.x, pos.y, pos.z));
        }
        return flip;
    }

    /// <summary>
    /// Angle of the direction in degrees, counter-clockwise from the x axis.
    /// </summary>
    public static float GetAngle(Vector3 direct)
    {
        return Mathf.Atan2(direct.y, direct.x) * Mathf.Rad2Deg;
    }

    /// <summary>
    /// The vector turned counter-clockwise about z by the given degrees.
    /// </summary>
    public static Vector3 Rotate(Vector3 v, float degrees)
    {
        float rad = degrees * Mathf.Deg2Rad;
        float sin = Mathf.Sin(rad);
        float cos = Mathf.Cos(rad);
        return new Vector3(v.x * cos - v.y * sin, v.x * sin + v.y * cos, v.z);
    }

    /// <summary>
    /// Sets the image's height and keeps the sprite's width/height ratio.
    /// </summary>
    public static void SetSizeFollowHeight(Image img, int height)
    {
        if (img.sprite == null) return;
        var rt = img.GetComponent<RectTransform>();
        float aspect = img.sprite.bounds.size.x / img.sprite.bounds.size.y;
        rt.sizeDelta = new Vector2(height * aspect, height);
    }

    /// <summary>
    /// Sets the image's width and keeps the sprite's height/width ratio.
    /// </summary>
    public static void SetSizeFollowWidth(Image img, int width)
    {
        if (img.sprite == null) return;
        var rt = img.GetComponent<RectTransform>();
        float aspect = img.sprite.bounds.size.y / img.sprite.bounds.size.x;
        rt.sizeDelta = new Vector2(width, width * aspect);
    }

    public static void Shuffle<T>(T[] array)
    {
        for (int i = array.Length - 1; i > 0; i--)
        {
            int j = Random.Range(0, i + 1);
            T temp = array[i];
            array[i] = array[j];
            array[j] = temp;
        }
    }
}
