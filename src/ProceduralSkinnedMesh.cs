/*
 * Builds a two-bone skinned quad five units tall at startup and plays a clip that moves its lower
 * bone along local z. Its bottom vertices follow a "Lower" bone at this object's origin and its
 * top vertices follow an "Upper" bone five units up. Both components are added first because the
 * code below reads them back.
 */
using System;
using UnityEngine;

[Serializable]
public class ProceduralSkinnedMesh : MonoBehaviour
{
    public void Start()
    {
        gameObject.AddComponent(typeof(Animation));
        gameObject.AddComponent(typeof(SkinnedMeshRenderer));

        SkinnedMeshRenderer skin = (SkinnedMeshRenderer)GetComponent(typeof(SkinnedMeshRenderer));

        Mesh mesh = new Mesh();

        mesh.vertices = new Vector3[]{
            new Vector3(-1, 0, 0),
            new Vector3(1, 0, 0),
            new Vector3(-1, 5, 0),
            new Vector3(1, 5, 0)
        };

        mesh.uv = new Vector2[]{
            new Vector2(0, 0),
            new Vector2(1, 0),
            new Vector2(0, 1),
            new Vector2(1, 1)
        };

        mesh.triangles = new int[]{
            0, 1, 2,
            1, 3, 2
        };

        mesh.RecalculateNormals();

        skin.material = new Material(Shader.Find("Diffuse"));

        // Each vertex is bound with weight 1 to one bone: vertices 0 and 1 (y = 0) to bone 0,
        // vertices 2 and 3 (y = 5) to bone 1.
        BoneWeight[] weights = new BoneWeight[4];

        weights[0].boneIndex0 = 0;
        weights[0].weight0 = 1;

        weights[1].boneIndex0 = 0;
        weights[1].weight0 = 1;

        weights[2].boneIndex0 = 1;
        weights[2].weight0 = 1;

        weights[3].boneIndex0 = 1;
        weights[3].weight0 = 1;

        mesh.boneWeights = weights;

        Transform[] bones = new Transform[2];
        Matrix4x4[] bindPoses = new Matrix4x4[2];

        bones[0] = new GameObject("Lower").transform;
        bones[0].parent = transform;
        bones[0].localRotation = Quaternion.identity;
        bones[0].localPosition = Vector3.zero;
        // The bind pose maps mesh space into the bone's space as the bone stands now, so bones and
        // bindPoses must keep matching indices.
        bindPoses[0] = bones[0].worldToLocalMatrix * transform.localToWorldMatrix;

        bones[1] = new GameObject("Upper").transform;
        bones[1].parent = transform;
        bones[1].localRotation = Quaternion.identity;
        bones[1].localPosition = new Vector3(0, 5, 0);
        bindPoses[1] = bones[1].worldToLocalMatrix * transform.localToWorldMatrix;

        mesh.bindposes = bindPoses;

        skin.bones = bones;
        skin.sharedMesh = mesh;

        // Flat-tangent keys push the lower bone 3 units out at one second and back to 0 at two, so
        // only the bottom edge moves.
        AnimationCurve curve = new AnimationCurve();
        curve.keys = new Keyframe[]{
            new Keyframe(0, 0, 0, 0),
            new Keyframe(1, 3, 0, 0),
            new Keyframe(2, 0, 0, 0)
        };

        AnimationClip clip = new AnimationClip();
        // The path must match the "Lower" child's name given above.
        clip.SetCurve("Lower", typeof(Transform), "m_LocalPosition.z", curve);
        animation.AddClip(clip, "test");
        animation.Play("test");
    }
}
