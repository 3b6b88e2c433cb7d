/*
 * Copies the given material, colors the copy through GenerateColors using the saturation,
 * brightness and main color, and assigns it to the mesh renderer. If a trail renderer is set, it
 * is tinted with the same RGB.
 */
using UnityEngine;

public class SetRandomColor : MonoBehaviour {

    [SerializeField]
    private Material m_pMaterial;

    [UnityEngine.Serialization.FormerlySerializedAs("m_pMr")]
    [SerializeField]
    private MeshRenderer m_pMeshRenderer;

    [SerializeField]
    private int m_saturation;

    [SerializeField]
    private int m_brightness;

    [SerializeField]
    private GenerateColors.EnumColor m_mainColor;

    [SerializeField]
    private TrailRenderer m_pTrailRenderer;

	// Use this for initialization
	void Start ()
    {
        Material material = new Material(m_pMaterial);
        material.color = GenerateColors.GenerateColor(m_saturation, m_brightness, m_mainColor);

        if (m_pTrailRenderer != null)
        {
            // The integer overload of Random.Range returns 1, 2, 3 or 4, which is used as the
            // alpha.
            m_pTrailRenderer.material.SetColor("_TintColor", new Color(material.color.r, material.color.g, material.color.b, Random.Range(1, 5)));
        } // if

        m_pMeshRenderer.material = material;
	}
}
