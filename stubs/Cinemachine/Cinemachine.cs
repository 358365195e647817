// Stand-in for Cinemachine (virtual cameras for Unity): no camera moves; priorities and the brain's blend keep what is set on them.
using UnityEngine;

namespace Cinemachine
{
    public class CinemachineVirtualCamera : Behaviour
    {
        public int Priority = 10;
        public Transform Follow;
        public Transform LookAt;
    }

    public struct CinemachineBlendDefinition
    {
        public float m_Time;
    }

    public class CinemachineBrain : Behaviour
    {
        public CinemachineBlendDefinition m_DefaultBlend = new CinemachineBlendDefinition { m_Time = 2 };
    }
}
