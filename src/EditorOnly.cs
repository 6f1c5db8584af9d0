/*
 * Hides its own GameObject at Start, so it shows in the editor but not once the scene runs.
 */
using UnityEngine;

public class EditorOnly : MonoBehaviour
{
    void Start ()
    {
        gameObject.SetActive(false);
    }
}
