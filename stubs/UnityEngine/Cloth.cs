// Stand-in for UnityEngine's Cloth: a component that can be switched on and off; no simulation.
namespace UnityEngine
{
    public sealed class Cloth : Component
    {
        public bool enabled { get; set; } = true;

        public CapsuleCollider[] capsuleColliders { get; set; } = new CapsuleCollider[0];
    }
}
