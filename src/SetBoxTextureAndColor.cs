/*
 * Gives a box a random overlay texture chosen by its type, plus one random color. The first mesh
 * renderer gets the box texture, the remaining renderers get the flap texture, and all of them
 * share the color. Textures are loaded once into static fields.
 */
using UnityEngine;

public class SetBoxTextureAndColor : MonoBehaviour
{
    private const string ONE_BY_ONE_DIR = "TexturesOneByOne";
    private const string THREE_BY_ONE_DIR = "TexturesThreeByOne";
    private const string BOX_FLAP_DIR = "bg";

    public enum BoxType { ONE_BY_ONE, THREE_BY_ONE, CREDITS }

    [SerializeField]
    private const int MAIN_MESH_INDEX = 0;

    [SerializeField]
    private MeshRenderer[] m_pMeshRenderers;

    private static Texture[] ms_pOneByOneTextures;
    private static Texture[] ms_pThreeByOneTextures;
    private static Texture ms_pBoxFlap;

    [SerializeField]
    private BoxType m_BoxType;

    void Start()
    {
        if (ms_pOneByOneTextures == null)
        {
            ms_pOneByOneTextures = Resources.LoadAll<Texture>(ONE_BY_ONE_DIR);
            ms_pThreeByOneTextures = Resources.LoadAll<Texture>(THREE_BY_ONE_DIR);
            ms_pBoxFlap = Resources.Load<Texture>(BOX_FLAP_DIR);
        }// if

        SetBoxColor();
    } // func

    public void SetBoxColor()
    {
        Texture boxTexture = null;

        // CREDITS matches no case, so its main renderer gets a null overlay texture.
        switch (m_BoxType)
        {
            case BoxType.ONE_BY_ONE:
                boxTexture = ms_pOneByOneTextures[Random.Range(0, ms_pOneByOneTextures.Length)];
                break;
            case BoxType.THREE_BY_ONE:
                boxTexture = ms_pThreeByOneTextures[Random.Range(0, ms_pThreeByOneTextures.Length)];
                break;
        }// switch

        Color color = GenerateColors.GetRandomBoxColor();
        m_pMeshRenderers[MAIN_MESH_INDEX].material.SetTexture("_OverlayTex", boxTexture);
        // Starting at 1 skips the main mesh, which already received the box texture.
        for (int i = 1; i < m_pMeshRenderers.Length; ++i)
        {
            m_pMeshRenderers[i].material.SetTexture("_OverlayTex", ms_pBoxFlap);
        }// for

        // Reading Renderer.material gives each renderer its own material instance, so the color
        // does not spread to other boxes that use the same asset.
        foreach (MeshRenderer renderer in m_pMeshRenderers)
        {
            renderer.material.color = color;
        }// foreach
    } // func
}
