// Stand-in for TPMeshTexture of the TexturePacker Unity util (outside code no registry serves), the
// base of the game's CrackTPObject and DMTPMeshTexture: a plain stand-in. It keeps the atlas name and
// the texture (frame) name; UpdateView records that frame of that atlas as the one shown on the mesh.
// No mesh or UVs are built. TPFrameHolder is declared by the game itself and is not repeated.
using UnityEngine;

public class TPMeshTexture : MonoBehaviour
{
    public string atlas = string.Empty;
    public string texture = string.Empty;

    private TPAtlas _textureAtlas;
    private string shownAtlas;
    private string shownTexture;

    public TPAtlas TextureAtlas
    {
        get
        {
            if (_textureAtlas == null || _textureAtlas.name != atlas)
            {
                _textureAtlas = new TPAtlas(atlas);
            }
            return _textureAtlas;
        }
    }

    protected virtual void Awake()
    {
    }

    public void UpdateView()
    {
        shownAtlas = TextureAtlas.name;
        shownTexture = texture;
    }
}

// The atlas named by TPMeshTexture.atlas. The stand-in has no atlas data, so every atlas is a 1 x 1
// square (the game reads only the aspect of width and height).
public class TPAtlas
{
    internal readonly string name;

    internal TPAtlas(string name)
    {
        this.name = name;
    }

    public float width
    {
        get { return 1f; }
    }

    public float height
    {
        get { return 1f; }
    }
}
