/*
 * While the cup's water object is active, casts two rays against layer 9 each frame. The particle
 * turns on only when one ray hits an object whose name contains "floor_base". With the water
 * inactive, the particle keeps its last state.
 */
using UnityEngine;

public class RayCast_Cup : MonoBehaviour
{
    // Raycast Hit
    private RaycastHit hit; //맞은 물체의 정보를 담을 객체

    // Raycast TransDirection Hit
    private RaycastHit hit2;

    [SerializeField] private GameObject objParticle;

    [SerializeField] private blender_cup cup;

    Vector3 vecRay = new Vector3(1, 0, 0); //방향 수정 가능

    private void Update()
    {
        // The cup's local x axis in world space; the factor 4 does not limit the ray, since the
        // cast distance is infinite.
        Vector3 forward2 = transform.TransformDirection(vecRay) * 4;
        if (cup.objWater.activeSelf)
        {
            // Mask 512, bit 9 only.
            int layerMask = (1 << 9);

            bool isHit = Physics.Raycast(transform.position, transform.forward, out hit, Mathf.Infinity, layerMask);
            bool isHit2 = Physics.Raycast(transform.position, forward2, out hit2, Mathf.Infinity, layerMask);
            
            if (isHit)
            {
                if (hit.transform.name.Contains("floor_base"))
                {
                    objParticle.SetActive(true);
                    return;
                }
            }
            if (isHit2)
            {
              
                if (hit2.transform.name.Contains("floor_base"))
                {
                    objParticle.SetActive(true);
                    return;
                }
            }
            objParticle.SetActive(false);
        }
    }
}
