/*
 * Keeps a list of the dishes in play and switches the highlight effect on or off for plain dishes,
 * meaning those with no steak and a bread id of 0.
 */
using System.Collections.Generic;
using UnityEngine;

public class DishManager :MonoBehaviour
{

    public List<GameObject> lst_Dish = new List<GameObject>();

    public void AddDish(GameObject obj)
    {
        Debug.Log("DishManager obj name : "+ obj.name);
        lst_Dish.Add(obj);
    }

    public void DelDish(GameObject obj)
    {
        lst_Dish.Remove(obj);
    }

    public void ShowEffect(bool state)
    {
        Debug.Log("lst_Dish Count : " +lst_Dish.Count.ToString());

        // Destroyed entries compare equal to null, so they are removed here. Stepping i back makes
        // the loop check the entry that moves into slot i instead of skipping it.
        for(int i = 0;i< lst_Dish.Count;i++)
        {
            if(lst_Dish[i] != null)
            {
                Dish_Free df = lst_Dish[i].GetComponent<Dish_Free>();
                if(df!= null)
                {
                    if (df.isSteak == false && df.nIdBread == 0)
                    {
                        Debug.Log("here effect state : " + state.ToString());
                        df.SetDishEffect(state);
                    }
                }
            }else
            {
                DelDish(lst_Dish[i]);
                i--;
            }
        }
    }
}
