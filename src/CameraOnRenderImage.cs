/*
 * Passes each rendered image through unchanged by blitting source straight to destination.
 */
using UnityEngine;

public class CameraOnRenderImage : MonoBehaviour
{ 
    void OnRenderImage(RenderTexture source, RenderTexture destination)
    {
        Graphics.Blit(source, destination);
    }
}
