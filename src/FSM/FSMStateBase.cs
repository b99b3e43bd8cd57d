/*
 * Base for FSM states. Each public method forwards to a protected abstract hook, so subclasses
 * implement only the hooks while FSMStateManager calls Init, Enter, Exit and Destroy. Enter and
 * Exit pass a callback that the subclass should invoke when it finishes.
 */
namespace FSM
{
    public interface IFSMStateParam
    {

    }

    public abstract class FSMStateBase
    {
        protected abstract int OnGetState();

        protected abstract void OnInit(IFSMStateParam param);

        protected abstract void OnEnter(System.Action callBack);

        protected abstract void OnUpdate();

        protected abstract void OnExit(System.Action callBack);

        protected abstract void OnDestroy();


        public IFSMStateParam StateParam { get; private set; }

        public int GetGameState()
        {
            return OnGetState();
        }
        public void Init(IFSMStateParam param)
        {
            // StateParam is stored before OnInit runs, so the hook can already read it.
            StateParam = param;
            OnInit(param);
        }
        public void Enter(System.Action callBack)
        {
            OnEnter(callBack);
        }
        public void Update()
        {
            OnUpdate();
        }
        public void Exit(System.Action callBack)
        {
            OnExit(callBack);
        }
        public void Destroy()
        {
            OnDestroy();
        }
    }
}
