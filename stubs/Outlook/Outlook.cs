// Stands in for Microsoft Outlook's interop assembly (Microsoft.Office.Interop.Outlook): Outlook is a host program
// that can't be had here and Mono has no COM. It holds only the types and members clsOutlook calls. This Outlook
// has no message stores, so there is no folder to pick: PickFolder returns null, as Outlook's picker does when
// it is cancelled, and Version is empty.
using System.Collections;

namespace Microsoft.Office.Interop.Outlook
{
    public enum OlItemType
    {
        olContactItem,
    }

    public interface ContactItem
    {
    }

    public interface Items : IEnumerable
    {
        int Count { get; }
    }

    public interface MAPIFolder
    {
        OlItemType DefaultItemType { get; }
        string StoreID { get; }
        Items Items { get; }
    }

    public class NameSpace
    {
        public MAPIFolder PickFolder()
        {
            return null;
        }
    }

    public class Application
    {
        public string Version { get; } = string.Empty;

        public NameSpace GetNamespace(string type)
        {
            return new NameSpace();
        }
    }
}
