// Small working replacement of Standard Assets' FirstPersonController: walks with W/A/S/D along the camera's view.
using System;
using UnityEngine;

namespace UnityStandardAssets.Characters.FirstPerson
{
    [RequireComponent(typeof(CharacterController))]
    public class FirstPersonController : MonoBehaviour
    {
        public bool m_IsWalking = true;
        public bool NoEnergy;
        [SerializeField] float m_WalkSpeed = 5;
        [SerializeField] float m_RunSpeed = 8;
        public bool m_UseHeadBob;
        public MouseLook m_MouseLook = new MouseLook();

        public void SpeedDebuff(float walkSpeed, float runSpeed)
        {
            m_WalkSpeed = walkSpeed;
            m_RunSpeed = runSpeed;
        }

        /// <summary>
        /// Only W/A/S/D and Left Shift are read: no gravity, jumping, head bob or mouse turning,
        /// all of which the Standard Assets controller does.
        /// </summary>
        void Update()
        {
            m_IsWalking = !(Input.GetKey(KeyCode.LeftShift) && !NoEnergy);
            float forward = (Input.GetKey(KeyCode.W) ? 1 : 0) - (Input.GetKey(KeyCode.S) ? 1 : 0);
            float right = (Input.GetKey(KeyCode.D) ? 1 : 0) - (Input.GetKey(KeyCode.A) ? 1 : 0);
            if (forward == 0 && right == 0) return;
            Transform view = Camera.main != null ? Camera.main.transform : transform;
            Vector3 f = new Vector3(view.forward.x, 0, view.forward.z).normalized;
            Vector3 r = new Vector3(view.right.x, 0, view.right.z).normalized;
            Vector3 move = (f * forward + r * right).normalized;
            float speed = m_IsWalking ? m_WalkSpeed : m_RunSpeed;
            GetComponent<CharacterController>().Move(move * speed * Time.deltaTime);
        }
    }

    [Serializable]
    public class MouseLook
    {
        public float XSensitivity = 2f;
        public float YSensitivity = 2f;
    }
}
