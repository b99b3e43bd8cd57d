/*
 * Base class for UI panels. Init stores the parameter, plays the optional open sound and calls
 * OnInit; Open registers listeners and then calls OnOpen. Close calls OnClose, removes the
 * listeners and destroys the panel. It does this at once if there is no Animator or close clip;
 * otherwise it plays the clip and destroys the panel after a 333 ms timer. Subclasses override the
 * On hooks, and CanClose returns true here.
 */
using UnityEngine;

public class UIPanelBase : MonoBehaviour
{
    public EUILayer layer;

    protected UIParam param;

    //动态界面显示的参数
    public void Init(UIParam param)
    {
        this.param = param;

        if (!string.IsNullOrEmpty(opeanSound))
            Game.Trunk.SoundMgr.PlaySound(opeanSound);

        OnInit(param);
    }

    //界面打开时调用一次
    public void Open()
    {
        AddListener();
        OnOpen();
    }

    protected virtual bool CanClose()
    {
        return true;
    }

    //界面关闭时调用
    public void Close()
    {
        OnClose();
        RemoveListener();
        Animator animator = transform.GetComponent<Animator>();
        if (animator == null)
        {
            Destroy(gameObject);
            return;
        }
        if (string.IsNullOrEmpty(closeAni))
        {
            Destroy(gameObject);
            return;
        }
        animator.Play(closeAni, 0, 0);
        int closeTimer = -1;
        // The lambda captures closeTimer, so the callback clears its own handle after destroying
        // the object.
        closeTimer = Game.Trunk.TimerMgr.DoOnce(333, () =>
        {
            Destroy(gameObject);
            Game.Trunk.TimerMgr.ClearTimer(closeTimer);
        });
    }

    public void AddListener()
    {
        OnAddListener();
    }

    public void RemoveListener()
    {
        OnRemoveListener();
    }

    protected virtual void OnInit(UIParam param)
    { }
    protected virtual void OnOpen()
    { }
    protected virtual void OnClose()
    { }

    protected virtual void OnAddListener() { }
    protected virtual void OnRemoveListener() { }
    public string closeAni = "uiclose";
    public string opeanSound;
}

public class UIParam
{
}
