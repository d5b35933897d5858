/*
 * Frame for the four bottom buttons of the main menu, attached to bottomPanel. Left and Right wrap
 * across indices 0 to 3.
 */
using UnityEngine;

/// <summary>
/// 主菜单的菜单： 开始游戏、关卡选择、其他游戏
/// </summary>
public class MOGAMainMenuUI : MOGABaseUI
{

    public KWPanel bottomPanel;


    protected override void InitData()
    {
        base.InitData();
        // Starts on the second button rather than the first.
        this.m_frameCount = 1;
        maxButtonNum = 4;
        framePoss = new Vector2[maxButtonNum];
        frameSizes = new Vector2[maxButtonNum];

    }

    public override void GenerateFrame()
    {
        base.GenerateFrame();
        bottomPanel.AddWidget(_framePanel, 3);
    }

    public override void RefreshFrame()
    {
        base.RefreshFrame();
    }

    public override void MoveFrame(MOGAMove mogaMove)
    {
        base.MoveFrame(mogaMove);
        if (mogaMove == MOGAMove.Left)
        {
            if (--m_frameCount < 0)
            {
                // Example: Left from 0 gives -1 + 4 = 3; Right from 3 gives 4 - 4 = 0.
                m_frameCount += maxButtonNum;
            }
        }
        else if (mogaMove == MOGAMove.Right)
        {

            if (++m_frameCount > maxButtonNum - 1)
            {
                m_frameCount -= maxButtonNum;
            }

        }
        RefreshFrame();
    }


}
