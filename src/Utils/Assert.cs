/*
 * Calls to AssertTrue, argument evaluation included, are removed from any build where UNITY_EDITOR
 * is undefined.
 */
using System.Diagnostics;
using UnityEngine;

namespace peldador.Utils
{
    public static class Assert
    {
        [Conditional("UNITY_EDITOR")]
        public static void AssertTrue(bool condition, string msg)
        {
        }
    }
}
