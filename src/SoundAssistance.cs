/*
 * Plays a pick-up sound chosen by prop type: Pinch for Props, ObjectGet for Material.
 */
using UnityEngine;

public class SoundAssistance : MonoBehaviour
{
    public PropType type;

    public void OnPickSound()
    {
        switch (type)
        {
            case PropType.Props:
                GameMgr.GetInstance().PlayOntShotSound(SoundEffect.Pinch);
                break;
            case PropType.Material:
                GameMgr.GetInstance().PlayOntShotSound(SoundEffect.ObjectGet);
                break;
        }

    }
    public enum PropType
    {
        Props,Material
    }
}
