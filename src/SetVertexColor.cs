using UnityEngine;

/// <summary>
/// Writes one colour into every vertex of this object's mesh, so models sharing one vertex-colour
/// material can each be tinted (gray or black for items the player does not own).
/// </summary>
[RequireComponent(typeof(MeshFilter))]
public class SetVertexColor : MonoBehaviour
{
    public Color DeffaultColor = Color.white;

    private Color startColor;

    /// <summary>
    /// The colour the object starts with is kept so SetStartColor can bring it back after tinting.
    /// </summary>
    void Awake()
    {
        startColor = DeffaultColor;
        SetColor();
    }

    public void SetColor()
    {
        // mesh (not sharedMesh) gives this object its own copy, so other users of the mesh keep
        // their colour.
        Mesh mesh = GetComponent<MeshFilter>().mesh;
        Color[] colors = new Color[mesh.vertexCount];
        for (int i = 0; i < colors.Length; i++)
        {
            colors[i] = DeffaultColor;
        }
        mesh.colors = colors;
    }

    public void SetStartColor()
    {
        DeffaultColor = startColor;
        SetColor();
    }
}
