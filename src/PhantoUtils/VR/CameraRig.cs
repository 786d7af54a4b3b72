using UnityEngine;

namespace PhantoUtils.VR
{
    /// <summary>
    /// The headset's camera rig; CenterEyeAnchor is the eye camera the UI turns towards.
    /// </summary>
    public class CameraRig : SingletonMonoBehaviour<CameraRig>
    {
        [SerializeField]
        private Transform centerEyeAnchor;

        public Transform CenterEyeAnchor => centerEyeAnchor;
    }
}
