#:project ../src/LogbookUnlock.csproj
#:property PublishAot=false
// Does the loader's and the game's part: loads the plug-in, prints the status of one entry for
// each argument CATEGORY_TOKEN:Status[:nopage], then unloads it.
using System.Reflection;
using LocalLogbookUnlock;
using RoR2.UI.LogBook;

var plugin = new Plugin();
void Call(string method) => typeof(Plugin).GetMethod(method, BindingFlags.NonPublic | BindingFlags.Instance)!.Invoke(plugin, null);
Call("Awake");
foreach (var arg in args)
{
    var parts = arg.Split(':');
    var entry = new Entry
    {
        category = new CategoryDef { nameToken = parts[0] },
        status = Enum.Parse<EntryStatus>(parts[1]),
        pageBuilderMethod = arg.EndsWith(":nopage") ? null : () => { },
    };
    Console.WriteLine($"{arg} -> {entry.GetStatus(null)}");
}
Call("OnDestroy");
