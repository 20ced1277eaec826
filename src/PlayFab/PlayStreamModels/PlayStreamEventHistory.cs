/*
 * Plain serializable data holders for PlayStream event records: a name and id pair, and an event's
 * parent event and trigger ids.
 */
namespace PlayFab.PlayStreamModels
{
    [System.Serializable]
    public class NameId
    {
        public string Id;
        public string Name;
    }

    [System.Serializable]
    public class PlayStreamEventHistory
    {
        public string ParentEventId;
        public string ParentTriggerId;
        public bool TriggeredEvents;
    }
}
