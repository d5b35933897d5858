/*
 * Draws a selection frame from four corner sprites and moves it between menu buttons, plus a
 * MonoBehaviour base that feeds gamepad input to menus. Subclasses allocate framePoss and
 * frameSizes, one entry per button. They also fill those arrays before GenerateFrame is called.
 * MoveFrame overrides change m_frameCount, and RefreshFrame places the corners and the panel for
 * that index. MOGABase gets the shared pad in Awake and forwards focus and quit events to it.
 */
using UnityEngine;

public class MOGABaseUI  
{


    /// <summary>
    /// Static, so the corner texture loads once and is shared by every menu.
    /// </summary>
    protected static bool _isLoadCommonImage=false;


    #region 公用图片

    /// <summary>
    /// 角落
    /// </summary>
    protected static Texture _imgCorner;

    #endregion

    public Vector2[] frameSizes;
    public Vector2[] framePoss;

    protected int maxButtonNum;

    protected KWPanel _framePanel;

    protected KWSprite[] _sprCorners;

    /// <summary>
    /// Sign of each corner's offset from the frame centre, in the same order as the corners' 0, 90,
    /// 180 and 270 degree rotations.
    /// </summary>
    protected Vector2[] _frameDirs;

    protected int _lastFrameCount;


    protected int m_frameCount; 

    public int frameCount
    {
        get
        {
            return m_frameCount;
        }
    }

    public MOGABaseUI()
    {
        // Runs the subclass override, so the per-menu arrays exist before the subclass constructor
        // body runs.
        InitData();
    }



    protected virtual void InitData()
    {
        _frameDirs = new Vector2[4];
        _frameDirs[0] = new Vector2(-1, -1);
        _frameDirs[1] = new Vector2(1, -1);
        _frameDirs[2] = new Vector2(1, 1);
        _frameDirs[3] = new Vector2(-1, 1);
    }

    protected static void LoadCommonImage()
    {
        if (_isLoadCommonImage)
        {
            return;
        }

        _isLoadCommonImage = true;
        _imgCorner = (Texture2D)Resources.Load("Image960/GamePad/cornerSmall", typeof(Texture2D));  
    }

    /// <summary>
    /// 生成方框
    /// </summary>
    public virtual void GenerateFrame()
    {
        LoadCommonImage();

        _framePanel = new KWPanel();
        _sprCorners = new KWSprite[4];

        for (int i = 0; i < 4; ++i)
        {
            _sprCorners[i] = new KWSprite(_imgCorner);
            _sprCorners[i].MakeCenterAsAnchor();
            _sprCorners[i].ContainerRotate(90 * i);
            _framePanel.AddWidget(_sprCorners[i], 1);
        }

        RefreshFrame();
    }

    /// <summary>
    /// 更新框
    /// </summary>
    public virtual void RefreshFrame()
    {

        for (int i = 0; i < 4; ++i)
        {
            // Puts each corner at half the size from the centre: a size of (200, 80) gives (-100,
            // -40), (100, -40), (100, 40) and (-100, 40).
            _sprCorners[i].localPosition = new Vector2(_frameDirs[i].x * frameSizes[m_frameCount].x / 2, _frameDirs[i].y * frameSizes[m_frameCount].y / 2);
        }
        // m_frameCount indexes both arrays, so it must stay below their length.
        _framePanel.localPosition = framePoss[m_frameCount];
    }

    /// <summary>
    /// 在外部调用按键移动的时候调用
    /// </summary>
    /// <param name="mogaMove"></param>
    public virtual void MoveFrame(MOGAMove mogaMove)
    {
    }

}


public class MOGABase : MonoBehaviour
{
     public PlayUI playUI;

    protected MOGAGamePad mogaGamePad;

    protected bool m_isUpdate;
    public bool isUpdate
    {
        get
        {
            return m_isUpdate;
        }
        set
        {
            m_isUpdate = value;
        }
    }

    protected virtual void Awake()
    {
        // Every subclass shares the one pad instance, so any of them that calls Update refreshes
        // the input for all of them.
        mogaGamePad = MOGAGamePad.Instance;
    }

    void OnApplicationFocus(bool focus)
    {
        mogaGamePad.OnApplicationFocus(focus);
    }

    void OnApplicationQuit()
    {
        mogaGamePad.OnDestroy();
    }

    // Update is called once per frame
  protected  virtual void Update()
    {
      
    }
}
