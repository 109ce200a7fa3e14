/*
 * On start, gives its MeshFilter a pregenerated mesh from the RainsplashManager on its parent if
 * it has none, then disables itself. In the editor it draws the manager's area as a wire box.
 */
using System;
using UnityEngine;

[Serializable]
public class RainsplashBox : MonoBehaviour
{
    public void Start()
    {
        AssignMesh();
        enabled = false;
    }

    public void AssignMesh()
    {
        RainsplashManager manager = transform.parent.GetComponent<RainsplashManager>();
        MeshFilter me = this.GetComponent(typeof(MeshFilter)) as MeshFilter;

        if (!me.sharedMesh)
            me.sharedMesh = manager.GetPreGennedMesh();
    }

    public void OnDrawGizmos()
    {
        if (transform.parent)
        {
            RainsplashManager manager = transform.parent.GetComponent<RainsplashManager>();

            Gizmos.color = new Color(0.5f, 0.5f, 0.65f, 0.5f);

            if (manager)
            {
                // Setting the gizmo matrix makes the box follow this object's position, rotation
                // and scale.
                Gizmos.matrix = this.transform.localToWorldMatrix;

                Gizmos.DrawWireCube(Vector3.zero, new Vector3(manager.areaSize, manager.areaHeight, manager.areaSize));
            }
        }
    }
}
