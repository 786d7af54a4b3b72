/*
 * Replaces a child trigger with a juice glass: Start finds the child anchor named glass_trans, and
 * Set_glass later destroys the child glass_trigger and spawns the glass prefab at that anchor
 * under the Cook object.
 */
using UnityEngine;

public class JuiceManager : MonoBehaviour
{
    GameObject glass;
    public Transform glass_trans;

    [SerializeField]
    GameObject objGlassCup;

    [SerializeField]
    GameObject objBlender;

    // Start is called before the first frame update
    void Start()
    {
        glass_trans = gameObject.transform.Find("glass_trans");
    }

    public void Set_glass()
    {
        Destroy(this.gameObject.transform.Find("glass_trigger").gameObject);

        // Uses the anchor that Start found, so Set_glass must not run before Start.
        glass = Instantiate(Resources.Load<GameObject>("Thema/glass_cup_on_tray_juice"), glass_trans.position, glass_trans.rotation);
        glass.transform.SetParent(GameObject.Find("Cook").transform);

    }
}
