/*
 * Moves the object along x at one unit per second and sets y from the curve at that time; the
 * default curve makes y equal x for the first ten seconds.
 */
using System;
using UnityEngine;

[Serializable]
public class ResponseCurveTest : MonoBehaviour
{
    public AnimationCurve curve;

    public ResponseCurveTest()
    {
        curve = AnimationCurve.Linear(0, 0, 10, 10);
    }

    public void Update()
    {
        Vector3 position = transform.position;
        position.x = Time.time;
        transform.position = position;

        position = transform.position;
        position.y = curve.Evaluate(Time.time);
        transform.position = position;
    }
}
