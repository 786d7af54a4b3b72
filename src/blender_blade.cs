/*
 * Spins a blender blade while it is switched on and turns the fruit the trigger has counted into
 * juice. Switch_On needs at least three fruits; it mixes them, shows the cover and marks the dial
 * as mixing. Then, depending on the game mode, it shows a juice object, spawns a juice emitter, or
 * only resets the count. Switch_Off stops the spin and, only if a mix raised the cover, fills the
 * cup with juice colored by index or theme and makes the cup throwable. Update rotates the blade
 * about its up axis each frame while it is on.
 */
using UnityEngine;

public class blender_blade : MonoBehaviour
{
    /// <summary>
    /// Blocks a repeated Switch_On and drives the rotation in Update.
    /// </summary>
    bool switch_on = false;

    /// <summary>
    /// In degrees per second, scaled by frame time in Update.
    /// </summary>
    public float rotate_speed;

    public GameObject tomato_juice;
    public GameObject pineapple_juice;

    public GameObject cover;

    public blender_cup cup;
    public blender_switch dial;

    public Transform juice_trans;

    public blender_trigger_new trigger;

    // Start is called before the first frame update
    void Start()
    {
        // Turns off physics contacts between layer 10 and layers 11 and 12 scene-wide, not just
        // for this object.
        Physics.IgnoreLayerCollision(10, 11);
        Physics.IgnoreLayerCollision(10, 12);
    }

    public void Switch_On()
    {
        // A second Switch_On before Switch_Off does nothing.
        if (!switch_on)
        {
            switch_on = true;

            if (VRConfig.gamemode == 1)
            {
                // With fewer than three fruits the blade spins without mixing and the cover stays
                // hidden, which later makes Switch_Off return early.
                if (trigger.Get_fruit_count() >= 3)
                {
                    trigger.Mix_Fruit();

                    cover.SetActive(true);

                    dial.is_mixing = true;

                    // Mode 1 clears the fruit count right away.
                    trigger.Set_fruit_count(0);
                }
            }

            else
            {
                if (trigger.Get_fruit_count() >= 3)
                {
                    trigger.Mix_Fruit();

                    cover.SetActive(true);

                    dial.is_mixing = true;

                    // Modes 0 and 2 show a prebuilt juice object chosen by theme and leave the
                    // count for Switch_Off to clear. Any other mode spawns an emitter prefab and
                    // clears the count here.
                    if (VRConfig.gamemode == 0 || VRConfig.gamemode == 2)
                    {
                        if (GameMgr.GetInstance().nCurThemaNo == (int)ThemaInfo.Cook_Tomato_Juice)
                        {
                            tomato_juice.SetActive(true);
                        }

                        else if (GameMgr.GetInstance().nCurThemaNo == (int)ThemaInfo.Cook_Pineapple_Juice)
                        {
                            pineapple_juice.SetActive(true);
                        }
                    }
                    else
                    {
                        if (GameMgr.GetInstance().nCurThemaNo == (int)ThemaInfo.Cook_Tomato_Juice)
                        {
                            GameObject temp_juice = Instantiate(Resources.Load<GameObject>("Thema/t_juice_emitter"));
                            // The emitter is parented under the object named blender and then
                            // moved to juice_trans.
                            temp_juice.transform.SetParent(GameObject.Find("blender").transform);
                            temp_juice.transform.SetPositionAndRotation(juice_trans.position, juice_trans.rotation);
                        }

                        else if (GameMgr.GetInstance().nCurThemaNo == (int)ThemaInfo.Cook_Pineapple_Juice)
                        {
                            GameObject temp_juice = Instantiate(Resources.Load<GameObject>("Thema/p_juice_emitter"));
                            temp_juice.transform.SetParent(GameObject.Find("blender").transform);
                            temp_juice.transform.SetPositionAndRotation(juice_trans.position, juice_trans.rotation);
                        }

                        trigger.Set_fruit_count(0);
                    }
                }
            }
        }
    }

    public void Switch_Off()
    {
        switch_on = false;

        // The cover shows only while fruit is mixed: without a mix there is no juice.
        if (!cover.activeSelf) return;

        // Mode 1 colors the water from the trigger's nColorIdx: 0 gives red, and 1 or any other
        // value gives yellow.
        if (VRConfig.gamemode == 1)
        {
            cover.SetActive(false);

            cup.TurnOn_Throwable();

            Renderer water = cup.objWater.GetComponent<Renderer>();
            switch (trigger.nColorIdx)
            {
                case 0:
                    water.material.SetColor("_Color", Color.red);
                    break;
                case 1:
                default:
                    water.material.SetColor("_Color", Color.yellow);
                    break;
            }

            cup.ShowWater();
        }

        else if (VRConfig.gamemode == 0)
        {
            // In mode 0 the cover is lifted only at step 4; at other steps it stays up, but the
            // block below still fills the cup.
            if (GameMgr.GetInstance().nCurStepNo == 4)
            {
                cover.SetActive(false);

                cup.TurnOn_Throwable();
            }
        }

        else if (VRConfig.gamemode == 2)
        {
            cover.SetActive(false);
            cup.TurnOn_Throwable();
        }

        // Modes 0 and 2 hide both juice objects and choose the water color by theme: red for the
        // tomato theme, yellow for every other theme.
        if (VRConfig.gamemode == 0 || VRConfig.gamemode == 2)
        {
            tomato_juice.SetActive(false);
            pineapple_juice.SetActive(false);

            cup.SetEffect(true);

            if (GameMgr.GetInstance().nCurThemaNo == (int)ThemaInfo.Cook_Tomato_Juice)
            {
                cup.objWater.GetComponent<Renderer>().material.SetColor("_Color", Color.red);
            }
            else
            {
                cup.objWater.GetComponent<Renderer>().material.SetColor("_Color", Color.yellow);
            }

            cup.ShowWater();
            trigger.Set_fruit_count(0);
        }
    }

    private void OnCollisionEnter(Collision collision)
    {
        if (collision.gameObject.tag == "Prop")
        {

        }
    }

    // Update is called once per frame
    void Update()
    {
        if (switch_on)
        {
            // Spins the blade about its local up axis at rotate_speed scaled by frame time.
            transform.Rotate(Vector3.up, rotate_speed * Time.deltaTime);
        }
    }
}
