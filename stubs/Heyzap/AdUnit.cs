// Stand-in for the advert SDK (not the SDK itself): one kind of advert. No network and no real
// advert: nothing is available until Fetch, and Show uses the fetched advert up and reports its
// states to the listener at once, the advert closing as soon as it is shown.
namespace Heyzap
{
    internal sealed class AdUnit
    {
        internal System.Action<string, string> listener;
        bool available;

        internal AdUnit() { UnityEngine.EngineHost.Resetting += () => { available = false; listener = null; }; }

        internal void Fetch() { available = true; }
        internal bool IsAvailable() { return available; }

        internal void Show(params string[] states)
        {
            if (!available) return;
            available = false;
            if (listener == null) return;
            foreach (string state in states) listener(state, "default");
        }
    }
}
