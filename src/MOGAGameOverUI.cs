/*
 * Frame for a two-button popup in which Left and Right wrap around. The frame starts on index 0
 * and is attached to the popup panel at depth 3.
 */
using UnityEngine;

/// <summary>
/// 继续游戏的菜单：回到主菜单、重打本关
/// </summary>
public class MOGAGameOverUI : MOGABaseUI
{

    public KWPopupPanel goPanel;

    protected override void InitData()
    {
        base.InitData();
        this.m_frameCount = 0;
        maxButtonNum = 2;
        framePoss = new Vector2[maxButtonNum];
        frameSizes = new Vector2[maxButtonNum];

    }

    public override void GenerateFrame()
    {
        base.GenerateFrame();
        goPanel.AddWidget(_framePanel, 3);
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
            // Wraps by adding the button count: 0 moves Left to -1 and then to 1.
            if (--m_frameCount < 0)
            {
                m_frameCount += maxButtonNum;
            }
        }
        else if (mogaMove == MOGAMove.Right)
        {

            // Moving Right from 1 gives 2, which exceeds maxButtonNum - 1, so it wraps back to 0.
            if (++m_frameCount > maxButtonNum - 1)
            {
                m_frameCount -= maxButtonNum;
            }

        }
        RefreshFrame();
    }


}
