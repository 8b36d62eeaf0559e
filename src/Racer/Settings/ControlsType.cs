namespace Racer.Settings {
    /// <summary>
    /// The value is the mobile control layout number that IRDSPlayerControls takes.
    /// </summary>
    public enum ControlsType
    {
        Buttons,
        Tilt
    }
}
