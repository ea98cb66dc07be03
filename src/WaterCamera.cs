/*
 * Runs this camera's finished image through waterMaterial when one is assigned and otherwise
 * copies it unchanged, in edit mode as well.
 */
using UnityEngine;
 
[ExecuteInEditMode]
public class WaterCamera : MonoBehaviour
{
    public Material waterMaterial;

    void Start()
    {
      
    }
 
    void OnRenderImage(RenderTexture source, RenderTexture destination)
    {
        if (waterMaterial) 
        { 
            Graphics.Blit(source, destination,waterMaterial);
        }
        else
        {
            Graphics.Blit(source, destination);
        }
    }
}   
