/*
 * Empty component; it declares no fields or methods.
 */
using VelvoNia.Objects;
using UnityEngine;

[System.Serializable]
public class gui_plane_selection : MonoBehaviour
{
}
