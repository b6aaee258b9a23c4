/*
 * Exposes a shared read-only array holding two identifier strings.
 */
using UnityEngine;

public class USASpecial : MonoBehaviour
{
    public static readonly string[] Special = new string[] { "API1", "API2" };
}
