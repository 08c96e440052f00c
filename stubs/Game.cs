// Stand-in for the engine's MonoBehaviour and the game's logbook entry as plain data; the game
// itself is not rebuilt.
using System;
using System.Runtime.CompilerServices;

namespace UnityEngine { public class MonoBehaviour { } }

namespace RoR2 { public sealed class UserProfile { } }

namespace RoR2.UI.LogBook
{
    public enum EntryStatus { None, Locked, Unencountered, Available }

    public sealed class CategoryDef { public string nameToken; }

    public sealed class Entry
    {
        public CategoryDef category;
        public Action pageBuilderMethod;
        public EntryStatus status;

        // Never inlined, so that a patch reaches every caller.
        [MethodImpl(MethodImplOptions.NoInlining)]
        public EntryStatus GetStatus(UserProfile userProfile) => status;
    }
}
