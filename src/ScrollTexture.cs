/*
 * Holds a target material and lists of texture names and speeds; Update loops over the names only
 * in a built player, never in the editor.
 */
using UnityEngine;
using System.Collections.Generic;

public class ScrollTexture : MonoBehaviour 
{
    public Material TargetMaterial;
    public List<string> TextureNames = new List<string>();
    public List<Vector2> Speeds = new List<Vector2>();

    // Update is called once per frame
    void Update () 
    {
        if(!Application.isEditor)
            for(int i = 0; i < TextureNames.Count; i++)
            {
            }
    }
}
