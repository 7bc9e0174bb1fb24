/*
 * Contract for single-instance components: each keeps the first instance and destroys later
 * duplicates.
 */
using UnityEngine;

namespace Assets.Source.Utilities
{
    public interface ISingleton
    {
        void singleton();
    }
}
