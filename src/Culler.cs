/*
 * Connects a character's skinned mesh to the ManAI on its parent object: on becoming visible or
 * invisible it calls the parent's Optimize, and on Start it can give the mesh a random suit
 * texture. Awake caches the mesh, its materials and the parent ManAI, which the later callbacks
 * rely on. Removal destroys the whole parent object.
 */
using UnityEngine;

public class Culler : MonoBehaviour
{
    private ManAI _ManAi;
    public Transform root;

    public SkinnedMeshRenderer mesh;
    public Material[] mats;

    private void OnBecameVisible()
    {
        _ManAi.Optimize(true);
    }

    private void OnBecameInvisible()
    {
        _ManAi.Optimize(false);
    }

    void CheckNDestroy()
    {
        // Removes the character once its root is more than 40 units from the player.
        if (Vector3.Distance(GameManager.Instance.player.transform.position, root.position) > 40) DestroyMe();
    }

    void Awake()
    {
        mesh = GetComponent<SkinnedMeshRenderer>();
        // Renderer.materials returns per-renderer instances, so the texture changes below affect
        // only this character.
        mats = mesh.materials;
        _ManAi = transform.parent.GetComponent<ManAI>();
    }

    void DestroyMe()
    {
        if (_ManAi.IsPolice)
        {
            Destroy(transform.parent.gameObject);
        }
        else
        {
            // Non-police characters are replaced by a new one at a random position, but police
            // characters are not.
            Destroy(transform.parent.gameObject);
            AIManager.Instance.SpawnAIManRandomPos();
        }
    }

    private void Start()
    {
        if (_ManAi.Randomise) RandomClothes();
    }

    void RandomClothes()
    {
        // Police characters keep their textures even when randomisation is on.
        if (!_ManAi.IsPolice)
        {
            Texture tex = FxManager.Instance.GetRandomSuit();
            foreach (Material mat in mats)
            {
                mat.SetTexture("_MainTex", tex);
            }
        }
    }
}
