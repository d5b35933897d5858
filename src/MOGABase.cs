/*
 * Wraps an Android gamepad controller as one lazily created, lock-guarded instance that callers
 * poll once per frame. Update copies the connection state, pad version, four axes and thirteen
 * button actions from the controller into fields. The Get* queries then read only that snapshot,
 * so Update must run first in each frame. GetKey keeps a per-button latch so a held button fires
 * once. Focus changes pause or resume the controller, and OnDestroy exits it. A MonoBehaviour must
 * forward both of these calls, because this class does not receive them from Unity.
 */
using UnityEngine;

public enum MOGAMove
{
    Up,
    Down,
    Left,
    Right
}

public sealed class MOGAGamePad
{
    public MOGAController mController;


    private bool mFocused;
    public int connection;
    public int padVersion;
    public float axisX;
    public float axisY;
    public float axisZ;
    public float axisRZ;
    /// <summary>
    /// Holds the last polled action for each of 13 buttons, indexed by the MOGAKeyCode value cast
    /// to int, so any key passed to the Get* methods must cast to 0 through 12.
    /// </summary>
    int[] buttons;
    /// <summary>
    /// Latch per button that GetKey uses so a held button reports true once until a release is
    /// seen.
    /// </summary>
    bool[] isDowns;


    private MOGAGamePad()
    {
        // Builds the controller from Unity's current Android activity through AndroidJavaClass,
        // which only reaches Java inside an Android player.
        AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
        AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity");
        AndroidJavaObject jstub = MOGAController.getInstance(jo);
        mController = new MOGAController(jstub);
        mController.init();

        if (mFocused)
            resumeController();

        InitData();
    }


    private static MOGAGamePad instance = null;
    private static readonly object padlock = new object();

    public static MOGAGamePad Instance
    {
        get
        {
            // The lock makes sure only one instance is created, even if two threads read Instance
            // for the first time together.
            lock (padlock)
            {
                if (instance == null)
                {
                    instance = new MOGAGamePad();
                }
                return instance;
            }
        }
    }




    void InitData()
    {
        buttons = new int[13];
        isDowns = new bool[13];
    }


    void ResetData()
    {
        // Each call overwrites the whole snapshot, so the queries below always see the most recent
        // poll.
        connection = mController.getState(1);
        padVersion = mController.getState(4);
        axisX = mController.getAxisValue(0);
        axisY = mController.getAxisValue(1);
        axisZ = mController.getAxisValue(11);
        axisRZ = mController.getAxisValue(14);

        buttons[0] = mController.getKeyCode(108);
        buttons[1] = mController.getKeyCode(19);
        buttons[2] = mController.getKeyCode(20);
        buttons[3] = mController.getKeyCode(21);
        buttons[4] = mController.getKeyCode(22);
        buttons[5] = mController.getKeyCode(96);
        buttons[6] = mController.getKeyCode(97);
        buttons[7] = mController.getKeyCode(99);
        buttons[8] = mController.getKeyCode(100);
        buttons[9] = mController.getKeyCode(102);
        buttons[10] = mController.getKeyCode(104);
        buttons[11] = mController.getKeyCode(103);
        buttons[12] = mController.getKeyCode(105);
    }


    public void Update()
    {
        ResetData();
    }



    public bool GetConnection()
    {
        if (connection == 1)
        {
            return true;
        }
        return false;
    }

    public int GetPadVersion()
    {
        // Maps the raw state value 0 to 1 and 1 to 2; any other value gives -1.
        if (padVersion == 0)
        {
            return 1;

        }
        else if (padVersion == 1)
        {
            return 2;

        }

        return -1;
    }

    public bool GetKey(MOGAKeyCode mogaKeyCode)
    {
        int iTemp = (int)mogaKeyCode;

        // Fires on the press edge: a button held across three polls gives true, false, false, and
        // ACTION_UP clears the latch so the next press fires again.
        if (buttons[iTemp] == MOGAController.ACTION_DOWN)
        {
            if (!isDowns[iTemp])
            {
                isDowns[iTemp] = true;
                return true;
            }
        }
        else if (buttons[iTemp] == MOGAController.ACTION_UP)
        {
            isDowns[iTemp] = false;
        }

        return false;
    }

    public bool GetKeyDown(MOGAKeyCode mogaKeyCode)
    {
        int iTemp = (int)mogaKeyCode;

        // Level-based, unlike GetKey: this is true on every poll while the button's action stays
        // ACTION_DOWN.
        if (buttons[iTemp] == MOGAController.ACTION_DOWN)
        {
            return true;
        }

        return false;
    }


    public bool GetKeyUp(MOGAKeyCode mogaKeyCode)
    {
        int iTemp = (int)mogaKeyCode;

        if (buttons[iTemp] == MOGAController.ACTION_UP)
        {
            return true;
        }

        return false;
    }




    /// <summary>
    /// This class is not a MonoBehaviour, so Unity never calls this or OnDestroy by itself;
    /// MOGABase hands them on.
    /// </summary>
    public void OnApplicationFocus(bool focus)
    {
        mFocused = focus;
        if (mFocused)
        {
            resumeController();
        }
        else
        {
            pauseController();
        }
    }

    public void OnDestroy()
    {
        if (mController == null)
            return;
        mController.exit();
        // With the reference cleared, later OnDestroy, pause and resume calls do nothing.
        mController = null;
    }

    private void resumeController()
    {
        if (mController != null)
            mController.onResume();
    }

    private void pauseController()
    {
        if (mController != null)
            mController.onPause();
    }



}
