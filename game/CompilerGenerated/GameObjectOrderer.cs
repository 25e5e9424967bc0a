using UnityEngine;

namespace CompilerGenerated
{
    /// <summary>
    /// Orders two GameObjects by a float, which its adapter casts to int.
    /// </summary>
    public delegate float GameObjectOrderer(GameObject lhs, GameObject rhs);
}
