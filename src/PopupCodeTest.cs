/*
 * Holds a reference to a UI InputField and exposes a public CheckCode method.
 */
using UnityEngine;

public class PopupCodeTest : MonoBehaviour
{
    public UnityEngine.UI.InputField field;
    public void CheckCode()
    {
       
    }
}
