/*
 * Stacks copies of sandwich ingredients on the parent dish. MakeMaterial maps a name to a prefab
 * and places a copy under the dish's transMaterial at a growing local z. It then records the copy
 * in the Dish_Free_Coll dictionaries and asks Dish_Free_Coll to rescale.
 */
using UnityEngine;

public class Sandwich_Free : MonoBehaviour
{
    [SerializeField] private GameObject[] objMaterial;
    /// <summary>
    /// Local z of the next layer; it starts at 0.015 and grows with every ingredient added.
    /// </summary>
    private float fBase = 0.015f;

    public const int MAX_MAKE_COUNT = 5;

    private float fCalc;

    public void MakeMaterial(string name)
    {
        int nIndex = 0;

        // The first matching word wins, tested in the order Bread, Cabbage, Ham, Tomato; any other
        // name adds nothing.
        if (name.Contains("Bread"))
        {
            nIndex = 0;
            fCalc = 0.01f;
        }
        else if (name.Contains("Cabbage"))
        {
            nIndex = 1;
            fCalc = 0.01f;
        }
        else if (name.Contains("Ham"))
        {
            nIndex = 2;
            fCalc = 0.0125f;
        }
        else if (name.Contains("Tomato"))
        {
            nIndex = 3;
            fCalc = 0.0125f;
        }
        else
        {
            nIndex = -1;
        }

        if (nIndex != -1)
        {
            // The height grows before the copy is placed. For example, bread from the start value
            // gives 0.015 + 0.01 = 0.025, and ham after that gives 0.0375.
            fBase += fCalc;

            Dish_Free_Coll dfc = gameObject.GetComponent<Dish_Free_Coll>();

            Dish_Free df = dfc.GetParent();

            GameObject obj = Instantiate(objMaterial[nIndex], df.transMaterial);



            Transform trans = obj.transform;
            obj.transform.localPosition = new Vector3(trans.localPosition.x, trans.localPosition.y, fBase);
            obj.SetActive(true);


            // Copies are keyed by instance ID, so each one is recorded once. The sandwich
            // dictionary gets the copy only when the dish has a nonzero bread id.
            if (!dfc.in_dish_object.ContainsKey(obj.GetInstanceID()))
            {
                dfc.in_dish_object.Add(obj.GetInstanceID(), obj);
            }
            
            if((df.nIdBread != 0))
            {
                if (!dfc.in_dish_sandwich.ContainsKey(obj.GetInstanceID()))
                {
                    dfc.in_dish_sandwich.Add(obj.GetInstanceID(), obj);
                    
                }
            }

            dfc.DynamicScale();
        }
    }
}
