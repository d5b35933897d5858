/*
 * Gives pause-menu input and its frame. While isUpdate is set and the pad is connected, the
 * settings handler takes all input whenever that flag is raised. Otherwise, Start or B resumes, Up
 * and Down move the four-entry frame, and A runs the entry under it.
 */
using UnityEngine;

public class MOGAPause : MOGABase
{


    protected override void Update()
    {
        base.Update();

        if (!m_isUpdate)
            return;

        mogaGamePad.Update();

        if (!mogaGamePad.GetConnection())
            return;

        // Hands the frame to the settings screen and returns, so no pause-menu key is checked
        // while settings are open.
        if (PlayUI.isGamePadSettingUpdate == true)
        {
            Config.GetInstance().GamePadSettingUpdate();
            return;
        }

        // Does not return, so the keys below are still checked in the same frame.
        if (mogaGamePad.GetKey(MOGAKeyCode.Start) == true || mogaGamePad.GetKey(MOGAKeyCode.B))
        {
            playUI.PauseCallBackResume();
        }

        if (mogaGamePad.GetKey(MOGAKeyCode.Up))
        {
            playUI.mogaPauseUI.MoveFrame(MOGAMove.Up);
        }


        if (mogaGamePad.GetKey(MOGAKeyCode.Down))
        {
            playUI.mogaPauseUI.MoveFrame(MOGAMove.Down);
        }


        if (mogaGamePad.GetKey(MOGAKeyCode.A))
        {
            // Index 0 resumes, 1 restarts, 2 opens settings and 3 returns to the menu.
            if (playUI.mogaPauseUI.frameCount == 0)
            {
                playUI.PauseCallBackResume();
            }
            else if (playUI.mogaPauseUI.frameCount == 1)
            {
                playUI.PauseCallBackRestart();
            }

            else if (playUI.mogaPauseUI.frameCount == 2)
            {

                playUI.PauseCallBackSettings();
            }
            else if (playUI.mogaPauseUI.frameCount == 3)
            {
                playUI.PauseCallBackMenu();
            }
        }
    }
}



/// <summary>
/// 暂停菜单:继续、重打、设置、回到菜单
/// </summary>
public class MOGAPauseUI : MOGABaseUI
{
    public KWPopupPanel pausePanel;

    protected override void InitData()
    {
        base.InitData();

        this.m_frameCount = 0;
        maxButtonNum = 4;
        framePoss = new Vector2[maxButtonNum];
        frameSizes = new Vector2[maxButtonNum];
    }

    public override void GenerateFrame()
    {
        base.GenerateFrame();
        pausePanel.AddWidget(_framePanel, 3);
    }


    public override void RefreshFrame()
    {
        base.RefreshFrame();
    }

    public override void MoveFrame(MOGAMove mogaMove)
    {
        base.MoveFrame(mogaMove);
        if (mogaMove == MOGAMove.Up)
        {
            // Wraps vertically: Up from 0 gives 3, and Down from 3 gives 0.
            if (--m_frameCount < 0)
            {
                m_frameCount += maxButtonNum;
            }
        }
        else if (mogaMove == MOGAMove.Down)
        {

            if (++m_frameCount > maxButtonNum - 1)
            {
                m_frameCount -= maxButtonNum;
            }

        }
        RefreshFrame();

    }

}
