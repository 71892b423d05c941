// Stand-in for ProCamera2D: a camera that follows its targets, each weighted by its influence.
using System.Collections.Generic;
using UnityEngine;

namespace Com.LuisPedroFonseca.ProCamera2D
{
    public class CameraTarget
    {
        public Transform TargetTransform;
        public float TargetInfluenceH;
        public float TargetInfluenceV;
        public Vector2 TargetOffset;
    }

    public class ProCamera2D : MonoBehaviour
    {
        public static ProCamera2D Instance;

        public List<CameraTarget> CameraTargets = new List<CameraTarget>();

        void Awake()
        {
            Instance = this;
        }

        /// <summary>
        /// The duration is ignored here, whereas ProCamera2D eases the new target's influence in
        /// over it.
        /// </summary>
        public void AddCameraTarget(Transform target, float targetInfluenceH = 1f, float targetInfluenceV = 1f, float duration = 0f, Vector2 targetOffset = default(Vector2))
        {
            CameraTargets.Add(new CameraTarget { TargetTransform = target, TargetInfluenceH = targetInfluenceH, TargetInfluenceV = targetInfluenceV, TargetOffset = targetOffset });
        }

        /// <summary>
        /// Removal happens at once here, ignoring the duration over which ProCamera2D eases a
        /// target out.
        /// </summary>
        public void RemoveCameraTarget(Transform target, float duration = 0f)
        {
            CameraTargets.RemoveAll(cameraTarget => cameraTarget.TargetTransform == target);
        }

        /// <summary>
        /// Moves x and y to the influence-weighted centre of the targets plus their offsets.
        /// </summary>
        void LateUpdate()
        {
            float x = 0f, y = 0f, weightH = 0f, weightV = 0f;
            foreach (CameraTarget target in CameraTargets)
            {
                if (target.TargetTransform)
                {
                    x += (target.TargetTransform.position.x + target.TargetOffset.x) * target.TargetInfluenceH;
                    y += (target.TargetTransform.position.y + target.TargetOffset.y) * target.TargetInfluenceV;
                    weightH += target.TargetInfluenceH;
                    weightV += target.TargetInfluenceV;
                }
            }
            if (weightH > 0f && weightV > 0f)
            {
                transform.position = new Vector3(x / weightH, y / weightV, transform.position.z);
            }
        }
    }
}
