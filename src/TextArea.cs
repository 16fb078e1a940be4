/*
 * Runs in edit mode too, copying longString into the attached TextMesh only when it differs from
 * the last value copied, so the mesh text follows the field in the editor and at runtime.
 */
using UnityEngine;

[ExecuteInEditMode]
[RequireComponent(typeof(TextMesh))]
public class TextArea : MonoBehaviour
{
    TextMesh textMesh;
    string previousLongString = string.Empty;

    public string longString = string.Empty;


    void Awake()
    {
        textMesh = GetComponent<TextMesh>();
        previousLongString = string.Empty;
    }

	[ContextMenu("Update")]
    void Update()
    {
        if (!longString.Equals(previousLongString))
        {
            textMesh.text = longString;
            previousLongString = longString;
        }
    }
}
