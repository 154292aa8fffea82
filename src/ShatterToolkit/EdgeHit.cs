/*
 * Pairs a float scalar with two Edge values, splitA and splitB.
 */
using UnityEngine;

namespace ShatterToolkit
{
    public struct EdgeHit
    {
        public float scalar;
        public Edge splitA;
        public Edge splitB;
    }
}
