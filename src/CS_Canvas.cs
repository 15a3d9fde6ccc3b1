/*
 * Keeps one UI canvas alive across scenes and rebuilds its screen-specific panels whenever a scene
 * loads. Awake builds the menu once and subscribes to sceneLoaded. OnSceneLoaded then chooses the
 * menu's button set and, by scene name, creates the title or score display under the canvas; the
 * loading scene removes them through ClearUI. SwitchRenderModeToSSC toggles between overlay and
 * camera-space rendering outside the play scene, and pSSC_on remembers the current mode.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
public class CS_Canvas : MonoBehaviour
{
    public GameObject Pf_GUI_Menu;
    public GameObject Pf_GUI_Title;
    public GameObject Pf_GUI_Display;
    [HideInInspector]
    public CS_GUI_Menu pGUI_Menu;
    [HideInInspector]
    public CS_GUI_Title pGUI_Title;
    [HideInInspector]
    public CS_GUI_Display pGUI_Display;

    private float yokoScale;
    /// <summary>
    /// True while the canvas is in ScreenSpaceCamera mode, so repeated calls with the same value do
    /// nothing.
    /// </summary>
    private bool pSSC_on;
    private CS_ValueHolder gValueHolder;

    void Awake()
    {
        // The sceneLoaded subscription and the menu both depend on this object surviving scene
        // changes.
        DontDestroyOnLoad(transform.gameObject);
        SceneManager.sceneLoaded += OnSceneLoaded;
        //メニューボタンはレベルをまたいでも残るからここで初期化してっちゃう
        GameObject obj_GUI_Menu = Instantiate(Pf_GUI_Menu, new Vector3(0, 0, 0), Quaternion.identity);
        obj_GUI_Menu.transform.SetParent(transform);
        obj_GUI_Menu.transform.localPosition = new Vector3(0, 0, 0);
        obj_GUI_Menu.transform.localScale = new Vector3(1, 1, 1);
        pGUI_Menu = obj_GUI_Menu.GetComponent<CS_GUI_Menu>();
        pSSC_on = false;
    }
    // Use this for initialization
    void Start ()
    {
        GameObject vHObj = GameObject.FindWithTag("ValueHolder");
        if(vHObj == null)
        {
            print("WARNING:CANVAS CANNOT find ValueHolder!!!!!");
        }
        gValueHolder = vHObj.GetComponent<CS_ValueHolder>();
        // yokoScale is set to 1 here and used as the x scale of each new panel.
        yokoScale = 1;
    }
	
	// Update is called once per frame
	void Update ()
    {
    }

    //UI全部消してまうで>>>レベルロード画面のとき
    public void ClearUI()
    {
        // The menu itself stays and only its buttons switch to the clear layout. Each panel is
        // removed through its own DeleteMe and its reference is dropped, so later checks see null.
        pGUI_Menu.SetButtons("clear");
        if (pGUI_Title != null)
        {
            pGUI_Title.DeleteMe();
            pGUI_Title = null;
        }
        if (pGUI_Display != null)
        {
            pGUI_Display.DeleteMe();
            pGUI_Display = null;
        }
    }


    //シーンがロードされたら各キャンバスにつくタグマネージャを初期化するやで(メニューは1回しかつくらんけどな)
    void OnSceneLoaded(Scene theScene, LoadSceneMode theMode)
    {
        GameObject obj;
        string name = theScene.name;
        print("レベルが呼ばれた。シーン名は" + name);
        // Scenes with any other name change nothing.
        switch(name)
        {
            case "SceneLoad":
                ClearUI();
                break;
            case "SceneTitle":
                pGUI_Menu.SetButtons("title");
                //タイトル画面
                obj = Instantiate(Pf_GUI_Title, new Vector3(0, 0, 0), Quaternion.identity);
                obj.transform.SetParent(transform);
                obj.transform.localPosition = new Vector3(0, 0, 0);
                obj.transform.localScale = new Vector3(yokoScale, 1, 1);
                pGUI_Title = obj.GetComponent<CS_GUI_Title>();
                // Moving the menu to sibling index 10 places it after the newly parented panel, so
                // it is drawn on top.
                pGUI_Menu.transform.SetSiblingIndex(10);
                break;
            case "ScenePlay":
                pGUI_Menu.SetButtons("play");
                //得点表示
                obj = Instantiate(Pf_GUI_Display, new Vector3(0, 0, 0), Quaternion.identity);
                obj.transform.SetParent(transform);
                obj.transform.localPosition = new Vector3(0, 0, 0);
                obj.transform.localScale = new Vector3(yokoScale, 1, 1);
                pGUI_Display = obj.GetComponent<CS_GUI_Display>();
                pGUI_Menu.transform.SetSiblingIndex(10);
                break;
        }
    }

    //Canvasのレンダラーモードを状況に応じて切り替える
    public void SwitchRenderModeToSSC(bool theOn)
    {
        // In ScenePlay the call is ignored and the mode stays as it is.
        if (SceneManager.GetActiveScene().name != "ScenePlay")
        {
            if (theOn)
            {
                if (!pSSC_on)
                {
                    pSSC_on = true;
                    GetComponent<Canvas>().renderMode = RenderMode.ScreenSpaceCamera;
                    // Turning the mode on attaches the camera tagged MainCamera, so the canvas
                    // renders through it.
                    GameObject cameraObj = GameObject.FindWithTag("MainCamera");
                    Camera cameraToCanvas = cameraObj.GetComponent<Camera>();
                    GetComponent<Canvas>().worldCamera = cameraToCanvas;
                }
            }
            else if (pSSC_on)
            {
                pSSC_on = false;
                GetComponent<Canvas>().renderMode = RenderMode.ScreenSpaceOverlay;
            }
        }
    }
}
