namespace Common.Managers.States {
    /// <summary>
    /// Base of the data that a state is started with.
    /// </summary>
    public class StartParameter {
    }
}
