/*
 * Hands out guest textures and a material by index; an index outside an array throws
 * IndexOutOfRangeException.
 */
using UnityEngine;

public class Guest_Manager : MonoBehaviour
{
    [SerializeField]
    private Texture[] texFood;
    [SerializeField]
    private Texture[] texRecipe;
    [SerializeField]
    private Texture[] texClothes;
    [SerializeField]
    private Texture[] texEyes;
    [SerializeField]
    private Material matHpBar;
    void Start()
    {
        // Replaces the inspector-set arrays with every texture found under these Resources
        // folders.
        texFood = Resources.LoadAll<Texture>("Textures/Stroke");
        texRecipe = Resources.LoadAll<Texture>("Textures/Recipe");
    }
    public Texture GetTextureRecipe(int foodnum)
    {
        return texRecipe[foodnum];
    }
    public Texture GetTextureFood(int foodnum)
    {
        return texFood[foodnum];
    }
    public Texture GetTextureEyes(int idx)
    {
        return texEyes[idx];
    }
    public Texture GetTextureClothes(int idx)
    {
        return texClothes[idx];
    }
    public Material GetMakeHpBar()
    {
        // Returns a new copy, so each caller can change its HP bar without affecting the others.
        return Instantiate<Material>(matHpBar);
    }
}
