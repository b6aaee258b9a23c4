/*
 * An empty MonoBehaviour whose constructor, Start and Update do nothing.
 */
using UnityEngine;

public class RevicePopup : MonoBehaviour
{
    public RevicePopup()
    {
    }

    void Start()
    {
        
    }
    

    void Update()
    {
        
    }
}
