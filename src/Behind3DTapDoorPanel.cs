/*
 * Builds one invisible, full-height tap button per gate in Start and shows or hides the panel by
 * alpha alone. Show and Hide leave the button colliders as they are. EnableDefaultTapButtons and
 * DisableDefaultTapButtons walk the array that Start fills, so they need Start to have run.
 */
using UnityEngine;

public class Behind3DTapDoorPanel : MonoBehaviour
{
    protected static Behind3DTapDoorPanel instance = null;
    public static Behind3DTapDoorPanel Instance { get { return instance; } }

    UIPanel _panel;
    Behind3DTapDoorBtn[] _arrTapBtn;

    //---------------------------------------------------------------------------------------
    // method

    void Awake()
    {
        if (instance != null && instance != this)
        {
            Destroy(gameObject);
            return;
        }
        instance = this;
    }

    void OnApplicationQuit()
    {
        instance = null;
    }

    void Start()
    {
        _panel = GetComponent<UIPanel>();
        _panel.alpha = 0f;

        GameObject gameObject = base.gameObject;
        _arrTapBtn = new Behind3DTapDoorBtn[DMPlayManager.GateCount];

        Transform trans;
        // Screen.width / GateCount is integer division, so with 1000 pixels and 3 gates each strip
        // is 333 wide and the strips cover 999 pixels.
        float defaultWidth = Screen.width / DMPlayManager.GateCount;
        // The first strip's centre sits half a strip in from the left edge; with 1080 pixels and 3
        // gates the strips sit at -360, 0 and 360.
        float defaultPosX = -(Screen.width - defaultWidth) * 0.5f;
        UIWidget widget;
        Behind3DTapDoorBtn btn;
        GameObject btnPref = Resources.Load("Prefab/UI/Behind3DTapDoorBtn") as GameObject;
        for (int i = 0; i < DMPlayManager.GateCount; i++)
        {
            trans = NGUITools.AddChild(gameObject, btnPref).transform;

            widget = trans.GetComponent<UIWidget>();
            widget.width = (int)defaultWidth;
            widget.height = Screen.height;

            btn = widget.GetComponent<Behind3DTapDoorBtn>();
            btn.gateIndex = i;
            _arrTapBtn[i] = btn;

            trans.localPosition = new Vector3(defaultPosX, 0f, 0);
            defaultPosX += defaultWidth;
        }
    }

    public void Show()
    {
        _panel.alpha = 1f;
    }

    public void EnableDefaultTapButtons()
    {
        for (int i = 0; i < _arrTapBtn.Length; i++)
        {
            _arrTapBtn[i].Enable();
        }
    }

    public void DisableDefaultTapButtons()
    {
        for (int i = 0; i < _arrTapBtn.Length; i++)
        {
            _arrTapBtn[i].Disable();
        }
    }

    public void Hide()
    {
        _panel.alpha = 0f;
    }
}
