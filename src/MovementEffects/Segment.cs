namespace MovementEffects
{
    /// <summary>
    /// A collection of different methods to specify where within the Unity main thread a coroutine should be run.
    /// </summary>
    public enum Segment
    {
        /// <summary>Execute in the Update(), before Unity objects get updated.</summary>
        Update = 0,

        /// <summary>Execute in the FixedUpdate(), during the FixedUpdate() cycle.</summary>
        FixedUpdate = 1,

        /// <summary>Execute in the LateUpdate(), after Unity objects have updated.</summary>
        LateUpdate = 2,

        /// <summary>
        /// Execute prior to an Update() call, less frequently than (though never more
        /// frequently than) Segment.Update using <see cref="Timing.WatchedFramerate"/>.
        /// </summary>
        SlowUpdate = 3
    }
}
