/*
 * Places this object at a target's position plus an offset measured along this object's own axes,
 * reapplying it each frame from whichever Unity callback updateMode selects during play, and from
 * OnRenderObject in the editor when not playing.
 */
using UnityEngine;

namespace UnityStandardAssets.Utility
{
    [ExecuteInEditMode]
    public class FollowTarget : MonoBehaviour
    {
        public enum UpdateMode
        {
            FixedUpdate,
            Update,
            LateUpdate
        }
        
        public Transform target;
        public Vector3 offset;
        public bool executeInEditMode = true;
        /// <summary>
        /// LateUpdate runs after every Update call, so by then the target has already moved this
        /// frame.
        /// </summary>
        public UpdateMode updateMode = UpdateMode.LateUpdate;

        private void OnRenderObject()
        {
            if (executeInEditMode && !Application.isPlaying)
            {
                Updating();
            }
        }

        private void LateUpdate()
        {
            if (updateMode == UpdateMode.LateUpdate && Application.isPlaying)
            {
                Updating();
            }
        }

        private void Update()
        {
            if (updateMode == UpdateMode.Update && Application.isPlaying)
            {
                Updating();
            }
        }


        private void FixedUpdate()
        {
            if (updateMode == UpdateMode.FixedUpdate && Application.isPlaying)
            {
                Updating();
            }
        }


        private void Updating()
        {
            // TransformVector applies this object's rotation and scale to offset, so an offset of
            // (0,2,0) on an object scaled 2 lands 4 units along its up axis.
            transform.position = target.position + transform.TransformVector(offset);
        }
    }
}
