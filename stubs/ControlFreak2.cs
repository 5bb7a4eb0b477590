// Stand-in for the ControlFreak2 touch-input package, which no registry serves: a key reads as held
// while the host keeps it in heldKeys.
using System.Collections.Generic;
using UnityEngine;

namespace ControlFreak2
{
    public static class CF2Input
    {
        public static readonly HashSet<KeyCode> heldKeys = new HashSet<KeyCode>();

        public static bool GetKey(KeyCode key) => heldKeys.Contains(key);
    }
}
