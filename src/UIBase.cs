/*
 * Base class for the UI panels. Unity's Awake, OnEnable, OnDisable, OnDestroy and Update calls are
 * forwarded to virtual V_ hooks that subclasses override, and Init guards V_Init so it runs once.
 * SetVisible wraps activation in pre and post hooks. Pause and focus messages are filtered so that
 * V_HandleAppFoucs runs only after a pause.
 */
using UnityEngine;


public class UIBase : MonoBehaviour
{
    protected bool visible = false;
    protected bool bInit = false;

    protected bool bPause = false;
    protected bool bFoucs = false;

    //ui名，就是prefab名
    protected string uiName = string.Empty;

    virtual protected int UIID
    {
        get { return 0; }
    }

    public string GetUIName()
    {
        return uiName;
    }


    void Awake() {
        Init();
    }

    /// <summary>
    /// Init may be called before Awake; bInit then turns the later call into a no-op.
    /// </summary>
    public void Init() {
        if (bInit)
            return;
        bInit = true;
        V_Init();
    }

    protected virtual void V_Init() {

    }

    void Start ()
    {
	
    }

    void OnEnable()
    {
        visible = true;
        bPause = false;
        bFoucs = false;

        V_OnEnable();
    }

    public void SetVisible(bool bVisible) {
        V_PreVisible(bVisible);
        // The pre hook sees the panel in its old state and the post hook sees it after OnEnable or
        // OnDisable has run.
        gameObject.SetActive(bVisible);
        V_PostVisible(bVisible);
    }

    protected virtual void V_PreVisible(bool bVisible) {
    }

    protected virtual void V_PostVisible(bool bVisible) {
    }

    protected virtual void V_OnEnable() {
    }

    protected virtual void V_OnDisable() {
    }

    void OnDisable()
    {
        visible = false;

        V_OnDisable();
    }

    protected virtual void V_OnDestroy() {
    }

    void OnDestroy()
    {
        V_OnDestroy();
    }
	

	void Update ()
    {
        V_Update();
    }

    protected virtual void V_Update() {
    }

    //Unity在android平台切到后台时会被调用
    void OnApplicationPause()
    {
        // The first pause calls V_HandleAppPause; a repeated pause while still paused only sets
        // the focus flag.
        if (!bPause) {
            V_HandleAppPause();
        }
        else
            bFoucs = true;
        bPause = true;
    }

    //Unity在android从后台切回来时一定是会调用Pause->Focus
    void OnApplicationFocus()
    {
        // Trace: a pause sets bPause. The next focus finds bFoucs false and only sets it. The
        // focus after that calls V_HandleAppFoucs and clears both flags. OnEnable also clears
        // both.
        if (bFoucs) {
            V_HandleAppFoucs();
            bPause = false;
            bFoucs = false;
        }
        if (bPause)
            bFoucs = true;
    }

    public virtual void V_HandleAppPause() {
    }

    public virtual void V_HandleAppFoucs() {
    }

    //当进入游戏界面时触发
    public virtual void Notify_EnterGame() {
        V_Notify_EnterGame();
    }

    public virtual void V_Notify_EnterGame() {
    }

    //当场景切换加载完成时
    public void Notify_LoadSceneFinish(string levelName) {
        V_Notify_LoadSceneFinish(levelName);
    }

    protected virtual void V_Notify_LoadSceneFinish(string levelName) {
    }

    public void SetUIBaseName(string name) {
        uiName = name;
    }
}
