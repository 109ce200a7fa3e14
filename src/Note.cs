/*
 * Holds a multiline text note on a game object, editable in the inspector.
 */
using UnityEngine;

[System.Serializable]
public class Note : MonoBehaviour
{
    [Multiline]
    public string note_text;
}
