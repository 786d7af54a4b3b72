/*
 * Logs a line to the Unity console each time the object is enabled.
 */
using UnityEngine;

public class TestActive : MonoBehaviour
{
    private void OnEnable()
    {
        Debug.Log("Who Active?");
    }
}
