#if UNITY_EDITOR
using UnityEditor;
#endif
using UnityEngine;

namespace UnitySampleAssets.CrossPlatformInput
{
    [ExecuteInEditMode]
    public class MobileControlRig : MonoBehaviour
    {
#if UNITY_EDITOR
        /// <summary>
        /// Update runs on build-target changes and every editor tick; OnDisable unhooks both so no
        /// handler outlives the component.
        /// </summary>
        private void OnEnable()
        {
            // This part is executed when in edit mode
            EditorUserBuildSettings.activeBuildTargetChanged += Update;
            EditorApplication.update += Update;
        }

        private void OnDisable()
        {
            EditorUserBuildSettings.activeBuildTargetChanged -= Update;
            EditorApplication.update -= Update;
        }
#endif

        private void Update()
        {
            CheckEnableControlRig();
        }

        void CheckEnableControlRig()
        {
            // Always passes false, so every child of the rig is kept inactive.
            EnableControlRig(false);
        }

        void EnableControlRig(bool enabled)
        {
            foreach (Transform t in transform)
            {
                t.gameObject.SetActive(enabled);
            }
        }
    }
}
