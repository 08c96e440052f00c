/*
 * Loads the plug-in as the loader would, by calling its private Awake and OnDestroy through
 * reflection. It then checks what GetStatus returns for entries built on the spot, both while the
 * plug-in is loaded and after it is unloaded. The second test writes a settings file before
 * loading and deletes it afterwards.
 */
using System.IO;
using System.Reflection;
using LocalLogbookUnlock;
using RoR2.UI.LogBook;
using Xunit;
using static RoR2.UI.LogBook.EntryStatus;

// One class: the patch is process-wide, and xunit runs a class's tests one at a time.
public class PluginTests
{
    /// <summary>
    /// Settings must match BaseUnityPlugin's "BepInEx/config/" + GUID + ".cfg", resolved against
    /// the working directory.
    /// </summary>
    private const string Monster = "LOGBOOK_CATEGORY_MONSTER", Settings = "BepInEx/config/local.logbook.unlock.cfg";

    private static void Call(Plugin plugin, string method) =>
        typeof(Plugin).GetMethod(method, BindingFlags.NonPublic | BindingFlags.Instance).Invoke(plugin, null);

    private static EntryStatus Status(string token, EntryStatus status, bool page = true) => new Entry
    {
        category = token == null ? null : new CategoryDef { nameToken = token },
        status = status,
        pageBuilderMethod = page ? () => { } : null,
    }.GetStatus(null);

    [Fact]
    public void LoadRevealsHiddenEntriesUntilUnload()
    {
        var plugin = new Plugin();
        Call(plugin, "Awake");
        Assert.Equal(Available, Status(Monster, Locked));
        Assert.Equal(Available, Status("LOGBOOK_CATEGORY_DRONE", Unencountered));
        // Entries with no category or no page builder keep their game status, as do a token that
        // differs only in case and the status None.
        Assert.Equal(Locked, Status(null, Locked));
        Assert.Equal(Locked, Status(Monster, Locked, page: false));
        Assert.Equal(Unencountered, Status("LOGBOOK_CATEGORY_monster", Unencountered));
        Assert.Equal(None, Status(Monster, None));
        Call(plugin, "OnDestroy");
        // The same entry reports its own status again after OnDestroy.
        Assert.Equal(Locked, Status(Monster, Locked));
    }

    [Fact]
    public void SettingOffKeepsTheGameStatus()
    {
        Directory.CreateDirectory("BepInEx/config");
        // The config stub reads this "Enabled = false" line when the plug-in binds its setting.
        File.WriteAllText(Settings, "[General]\nEnabled = false\n");
        var plugin = new Plugin();
        try
        {
            Call(plugin, "Awake");
            Assert.Equal(Locked, Status(Monster, Locked));
        }
        finally
        {
            // Unloading and deleting the file run even if an assert fails, so neither the patch
            // nor the setting reaches the other test.
            Call(plugin, "OnDestroy");
            File.Delete(Settings);
        }
    }
}
