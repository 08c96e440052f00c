/*
 * Makes logbook entries viewable by rewriting the status the game computes for each entry. On
 * startup the plugin binds an on/off setting and attaches a postfix to the entry status method.
 * Each time that method returns, the postfix passes the policy check the entry's category token,
 * whether the result was locked or unencountered, and whether the entry has a page builder. When
 * the check approves, the result becomes available. If patching fails, the plugin removes its
 * patches and logs an error.
 */
using System;
using BepInEx;
using BepInEx.Configuration;
using HarmonyLib;
using R2API.Utils;
using RoR2;
using RoR2.UI.LogBook;
using UnityEngine;

namespace LocalLogbookUnlock
{
    [BepInPlugin(Guid, "Logbook Unlock", "1.0.0")]
    [BepInDependency("com.bepis.r2api")]
    [NetworkCompatibility(CompatibilityLevel.NoNeedForSync, VersionStrictness.DifferentModVersionsAreOk)]
    public sealed class Plugin : BaseUnityPlugin
    {
        public const string Guid = "local.logbook.unlock";
        /// <summary>
        /// Static so the static postfix can read the setting; cleared on destroy only if it still
        /// refers to this plugin.
        /// </summary>
        private static Plugin instance;
        private ConfigEntry<bool> enabledSetting;
        private Harmony harmony;

        private void Awake()
        {
            instance = this;
            enabledSetting = Config.Bind("General", "Enabled", true, "允许查看现有物品、怪物、场景、幸存者和无人机日志，不修改存档解锁。修改后请重新打开图鉴页面。");
            harmony = new Harmony(Guid);
            try
            {
                var target = AccessTools.Method(typeof(Entry), nameof(Entry.GetStatus), new[] { typeof(UserProfile) });
                // AccessTools.Method returns null rather than throwing when no overload matches,
                // so this routes a missing target into the catch below.
                if (target == null) throw new MissingMethodException("RoR2.UI.LogBook.Entry.GetStatus(UserProfile)");
                // Priority.Last runs this postfix after other postfixes, so it sees and overrides
                // their result.
                harmony.Patch(target, postfix: new HarmonyMethod(typeof(Plugin), nameof(StatusPostfix)) { priority = Priority.Last });
                Logger.LogInfo("Logbook Unlock ready. View existing log entries only; achievements, gameplay unlocks and DLC ownership unchanged.");
            }
            catch (Exception exc)
            {
                harmony.UnpatchSelf();
                Logger.LogError("Logbook Unlock disabled: " + exc);
            }
        }

        private static void StatusPostfix(Entry __instance, ref EntryStatus __result)
        {
            if (instance == null || __instance == null) return;
            string category = __instance.category == null ? null : __instance.category.nameToken;
            // Only hidden statuses are candidates; every other status passes through unchanged.
            bool hiddenStatus = __result == EntryStatus.Locked || __result == EntryStatus.Unencountered;
            if (UnlockPolicy.ShouldReveal(instance.enabledSetting.Value, category, hiddenStatus, __instance.pageBuilderMethod != null))
                __result = EntryStatus.Available;
        }

        private void OnDestroy()
        {
            if (harmony != null) harmony.UnpatchSelf();
            if (instance == this) instance = null;
        }
    }

    public static class UnlockPolicy
    {
        private static readonly System.Collections.Generic.HashSet<string> Categories = new System.Collections.Generic.HashSet<string>(StringComparer.Ordinal)
        {
            "LOGBOOK_CATEGORY_ITEMANDEQUIPMENT", "LOGBOOK_CATEGORY_MONSTER", "LOGBOOK_CATEGORY_STAGE", "LOGBOOK_CATEGORY_SURVIVOR", "LOGBOOK_CATEGORY_DRONE",
        };
        public static bool ShouldReveal(bool enabled, string category, bool lockedOrUnencountered, bool hasPage)
        {
            // Example: enabled, page present, Locked, category "LOGBOOK_CATEGORY_STAGE" gives
            // true; a null or unlisted category or a missing page builder gives false. Ordinal
            // matching means case must match exactly.
            return enabled && hasPage && lockedOrUnencountered && category != null && Categories.Contains(category);
        }
    }
}
