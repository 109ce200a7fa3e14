/*
 * Unity component storing a name prefix plus instance and skip object lists; Main is empty.
 */
using UnityEngine;

[System.Serializable]
public class MeshInstance : MonoBehaviour
{
  public string instances_name_prefix;
  public GameObject[] instances_list;
  public GameObject[] skip_list;

  public virtual void Main()
  {
  }
}
