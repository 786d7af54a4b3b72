/*
 * Spawns a fresh bread from Resources at spawn_trans, under the object named "Bread".
 */
using UnityEngine;

public class SandwichManager : ThemaMgr
{
	private GameObject new_prop;
	[SerializeField]
	private Transform spawn_trans;

	public void Respawn()
	{
		new_prop = Object.Instantiate(Resources.Load<GameObject>("Thema/bread"), spawn_trans.position, spawn_trans.rotation);
		new_prop.transform.SetParent(GameObject.Find("Bread").transform);
		// Renaming drops the "(Clone)" suffix, so the object is named exactly "bread", which
		// make_sandwich matches by name.
		new_prop.name = "bread";
	}
}
