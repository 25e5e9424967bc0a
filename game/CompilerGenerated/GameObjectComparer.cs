using UnityEngine;

namespace CompilerGenerated
{
    /// <summary>
    /// Compares two GameObjects for UnityScript Array sorting.
    /// </summary>
    public delegate int GameObjectComparer(GameObject lhs, GameObject rhs);
}
