/*
 * After each camera render, draws one full-screen quad over the image with the first pass of
 * TransitionMaterial.
 */
using UnityEngine;



public class SceneTransition : MonoBehaviour
{
    public Material TransitionMaterial;

    void Start()
    {

    }

    void OnPostRender()
    {
        // With no material assigned, it logs an error every frame and draws nothing.
        if (!TransitionMaterial)
        {
            Debug.LogError("Please Assign a materials");
            return;
        }
        GL.PushMatrix();
        // The orthographic 0 to 1 projection makes the unit quad cover the whole screen.
        GL.LoadOrtho();

        TransitionMaterial.SetPass(0);

        GL.Begin(GL.QUADS);
        GL.Color(Color.white);
        GL.TexCoord2(0, 0);
        GL.Vertex3(0, 0, 0);
        GL.TexCoord2(0, 1);
        GL.Vertex3(0, 1, 0);
        GL.TexCoord2(1, 1);
        GL.Vertex3(1, 1, 0);
        GL.TexCoord2(1, 0);
        GL.Vertex3(1, 0, 0);
        
        GL.End();
        GL.PopMatrix();
    }
}
