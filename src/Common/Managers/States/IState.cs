namespace Common.Managers.States {
    /// <summary>
    /// What StateMachineManager calls on a state.
    /// </summary>
    public interface IState {
        void StartState(StartParameter parameter);
        void FreezeState();
        void UnfreezeState();
        void FinishState();
    }
}
