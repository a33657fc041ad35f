namespace SydaTia.Game
{
    /// <summary>
    /// Int names of EventID events, used by the world's listeners. Each equals the EventID the
    /// senders send, so the world hears them.
    /// </summary>
    public static class EventId
    {
        public const int OnSpawnShip = (int)EventID.OnSpawnShipInWorld;
        public const int RemoveShipEvent = (int)EventID.OnRemoveShipFromWorld;
        public const int OnRotateShip = (int)EventID.OnRotateToTargetPos;
        /// <summary>
        /// The new world is in place after a world unlock, so the background is tinted for it.
        /// </summary>
        public const int InitFinishWhenSceneShow = (int)EventID.OnWorldInstantiated;
    }
}
