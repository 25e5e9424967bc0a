/*
 * Lets GameObject comparer delegates be used where a UnityScript Array Comparison over untyped
 * objects is expected. Adapt wraps the given delegate in a new adapter and returns that adapter's
 * Invoke as the Comparison. On each call, Invoke converts any argument that is not already a
 * GameObject with RuntimeServices.Coerce, casts both, and forwards them to the wrapped delegate.
 * The two classes differ only in which delegate type they wrap and in the int cast of the result.
 */
using System;
using Boo.Lang.Runtime;
using UnityEngine;
using Comparison = UnityScript.Lang.Array.Comparison;

namespace CompilerGenerated
{
    [Serializable]
    internal sealed class GameObjectComparisonAdapter
    {
        /// <summary>
        /// The delegate that receives every comparison. It is set once by the constructor and never
        /// replaced.
        /// </summary>
        protected GameObjectComparer target;
        
        public GameObjectComparisonAdapter(GameObjectComparer from)
        {
            target = from;
        }
        
        public int Invoke(object lhs, object rhs)
        {
            object left = lhs;
            // Arguments that are already GameObjects skip the coercion step; only other values go
            // through the runtime conversion.
            if (!(lhs is GameObject))
            {
                left = RuntimeServices.Coerce(left, typeof(GameObject));
            }
            object right = rhs;
            if (!(rhs is GameObject))
            {
                right = RuntimeServices.Coerce(right, typeof(GameObject));
            }
            return target.Invoke((GameObject)left, (GameObject)right);
        }
        
        public static Comparison Adapt(GameObjectComparer from)
        {
            return new Comparison(new GameObjectComparisonAdapter(from).Invoke);
        }
    }

    [Serializable]
    internal sealed class GameObjectIntComparisonAdapter
    {
        protected GameObjectOrderer target;
        
        public GameObjectIntComparisonAdapter(GameObjectOrderer from)
        {
            target = from;
        }
        
        public int Invoke(object lhs, object rhs)
        {
            object left = lhs;
            if (!(lhs is GameObject))
            {
                left = RuntimeServices.Coerce(left, typeof(GameObject));
            }
            object right = rhs;
            if (!(rhs is GameObject))
            {
                right = RuntimeServices.Coerce(right, typeof(GameObject));
            }
            // The orderer's result is cast to int to match the Comparison return type.
            return (int) target.Invoke((GameObject)left, (GameObject)right);
        }
        
        public static Comparison Adapt(GameObjectOrderer from)
        {
            return new Comparison(new GameObjectIntComparisonAdapter(from).Invoke);
        }
    }
}
