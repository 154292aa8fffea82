/*
 * Names the two hull implementations, FastHull and LegacyHull.
 */
using UnityEngine;

namespace ShatterToolkit
{
    public enum HullType
    {
        FastHull,
        LegacyHull
    }
}
