using UnityEngine;

public class AnimateTexture : MonoBehaviour
{
    [SerializeField] private Vector2 animSpeed;
    [SerializeField] private Vector2 place;
    private MeshRenderer meshRend;
    private Vector2 startOffset;

    // Start is called before the first frame update
    void Start()
    {
        meshRend = GetComponent<MeshRenderer>();
    }

    // Update is called once per frame
    void Update()
    {
        // place grows without bound. With repeat wrapping and animSpeed (0.5, 0), the texture
        // scrolls across once every 2 seconds.
        place += animSpeed * Time.deltaTime;
        meshRend.material.mainTextureOffset = place;
    }

    /// <summary>
    /// Next Update overwrites this with place, so it lasts one frame.
    /// </summary>
    public void SetPos(Vector2 Pos)
    {
        meshRend.material.mainTextureOffset = Pos;
    }
}
